/*
 * Runs an MQTTnet broker on a loopback port so tests can read what the code under test publishes.
 * As a class fixture, it starts in InitializeAsync before the class's first test and stops in
 * DisposeAsync after its last. Every test of the class shares the one broker and so needs its own
 * topics. ReceiveAsync subscribes a separate reader before running the publishing code, and Point
 * picks one value from the JSON it got. DropAsync cuts connections from the server side.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using MQTTnet;
using MQTTnet.Server;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VelraTro.Security.Model;
using Xunit;

namespace VelraTro.Security.Upstream.RENDALIX.Tests
{
    /// <summary>An in-process MQTT broker on a free loopback port, and a second client that reads what it relays.</summary>
    public sealed class Broker : IAsyncLifetime
    {
        private MqttServer _server;

        /// <summary>
        /// Set once per instance, so Auth and the server options always agree on the port.
        /// </summary>
        public int Port { get; } = FreePort();

        /// <summary>
        /// A new object on each read, so a test that changes it does not change what other tests
        /// get.
        /// </summary>
        public AuthInfo Auth => new AuthInfo { EndPoint = $"mqtt://127.0.0.1:{Port}", AppKey = "rendalix", AppSecret = "secret" };

        public static int FreePort()
        {
            // Port 0 lets the OS pick an unused port. The listener is stopped at once so the
            // caller can bind it. Tests also use the result as an address where nothing listens.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public Task InitializeAsync()
        {
            var options = new MqttServerOptionsBuilder().WithDefaultEndpoint()
                                                        .WithDefaultEndpointBoundIPAddress(IPAddress.Loopback)
                                                        .WithDefaultEndpointPort(Port)
                                                        .Build();
            _server = new MqttServerFactory().CreateMqttServer(options);
            return _server.StartAsync();
        }

        public async Task DisposeAsync()
        {
            await _server.StopAsync();
            _server.Dispose();
        }

        /// <summary>Drops, from the broker's side, the connection of each client whose id starts so.</summary>
        public async Task DropAsync(string clientIdPrefix)
        {
            foreach (var client in (await _server.GetClientsAsync()).Where(c => c.Id.StartsWith(clientIdPrefix)))
            {
                await client.DisconnectAsync();
            }
        }

        /// <summary>Subscribes a second client to the topic, runs the publish and returns the first message it gets.</summary>
        public async Task<JObject> ReceiveAsync(string topic, Func<Task> publish)
        {
            using var reader = new MqttClientFactory().CreateMqttClient();
            // RunContinuationsAsynchronously keeps the awaiting test from resuming inside the
            // client's message handler. TrySetResult lets only the first message count and ignores
            // later ones.
            var received = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            reader.ApplicationMessageReceivedAsync += e =>
            {
                received.TrySetResult(e.ApplicationMessage.ConvertPayloadToString());
                return Task.CompletedTask;
            };
            await reader.ConnectAsync(new MqttClientOptionsBuilder().WithTcpServer("127.0.0.1", Port).Build());
            // The subscription is in place before publish runs, since a message sent earlier would
            // not reach this reader.
            await reader.SubscribeAsync(new MqttClientSubscribeOptionsBuilder().WithTopicFilter(topic).Build());

            await publish();

            // Throws TimeoutException if nothing arrives within 10 seconds.
            var payload = await received.Task.WaitAsync(TimeSpan.FromSeconds(10));
            // DateParseHandling.None leaves date-like strings as text, so tests compare the exact
            // "time" string that was sent.
            return JsonConvert.DeserializeObject<JObject>(payload, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
        }

        /// <summary>The value of the data point with the given index.</summary>
        public static JToken Point(JObject message, int index)
        {
            // Comparing as strings matches an index sent either as a number or as text. Single
            // throws when the index is missing or repeated.
            return message["datapoint"].Single(p => (string)p["index"] == index.ToString())["value"];
        }
    }
}
