/*
 * Exercises IMQTTClient subscriptions against the shared Broker, publishing with a plain MQTTnet
 * client. Deserialized bodies go into a BlockingCollection, so the test can wait for them with a
 * timeout. One test checks delivery and unsubscription; the other checks that a subscription
 * survives the broker cutting the connection.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using MQTTnet;
using Xunit;

namespace VelraTro.Security.Upstream.RENDALIX.Tests
{
    public class MQTTClientTests : IClassFixture<Broker>
    {
        private readonly Broker _broker;

        public MQTTClientTests(Broker broker)
        {
            _broker = broker;
        }

        /// <summary>
        /// Target type for the JSON bodies; the tests expect the lower-case "name" and "floor" keys
        /// to fill these properties.
        /// </summary>
        public class Reading
        {
            public string Name { get; set; }

            public int Floor { get; set; }
        }

        [Fact]
        public async Task SubscribeHandsEachBodyToTheCallbackUntilUnsubscribed()
        {
            var client = Provider.Build().GetRequiredService<IMQTTClient>();
            var config = new MQTTConfig(_broker.Auth);
            var received = new BlockingCollection<Reading>();
            using var publisher = new MqttClientFactory().CreateMqttClient();
            await publisher.ConnectAsync(new MqttClientOptionsBuilder().WithTcpServer("127.0.0.1", _broker.Port).Build());

            await client.SubscribeAsync<Reading>(config, "site/hoist", received.Add);
            await publisher.PublishStringAsync("site/hoist", "{\"name\":\"H1\",\"floor\":12}");
            // Waits up to 10 seconds, and the first reading is captured before unsubscribing.
            Assert.True(received.TryTake(out var reading, TimeSpan.FromSeconds(10)));
            await client.UnsubscribeAsync(config, "site/hoist");
            await publisher.PublishStringAsync("site/hoist", "{\"name\":\"H2\",\"floor\":3}");

            Assert.Equal(("H1", 12), (reading.Name, reading.Floor));
            // One second with no second item is taken as proof that the unsubscribed topic no
            // longer reaches the callback.
            Assert.False(received.TryTake(out _, TimeSpan.FromSeconds(1)));
        }

        [Fact]
        public async Task ASubscriptionGoesOnAfterTheBrokerDropsTheConnection()
        {
            var client = Provider.Build().GetRequiredService<IMQTTClient>();
            var config = new MQTTConfig(_broker.Auth);
            var received = new BlockingCollection<Reading>();
            using var publisher = new MqttClientFactory().CreateMqttClient();
            await publisher.ConnectAsync(new MqttClientOptionsBuilder().WithTcpServer("127.0.0.1", _broker.Port).Build());
            await client.SubscribeAsync<Reading>(config, "site/gate", received.Add);

            // The service client's id starts with config.ClientId, which DropAsync uses as a
            // prefix to find and disconnect it.
            await _broker.DropAsync(config.ClientId);
            Reading reading = null;
            // Messages published while the client is reconnecting are lost. The body is therefore
            // sent again every 200 ms, up to 50 tries (about 10 seconds), until one is received.
            for (var i = 0; i < 50 && reading == null; i++)
            {
                await publisher.PublishStringAsync("site/gate", "{\"name\":\"G1\"}");
                received.TryTake(out reading, TimeSpan.FromMilliseconds(200));
            }

            // The null-conditional turns a reading that never arrived into a failed assertion
            // instead of a NullReferenceException.
            Assert.Equal("G1", reading?.Name);
        }
    }
}
