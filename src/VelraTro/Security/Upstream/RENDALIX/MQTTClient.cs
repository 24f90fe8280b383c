/*
 * Publishes and subscribes over MQTT using connections cached per credential set. ConnectAsync
 * hashes the user name, password and server into a key, creates a ClientItem with its options and
 * event handlers on first use, and connects it when it is not connected. Publish, subscribe and
 * unsubscribe all go through ConnectAsync. The cache is static, so every instance shares it, and
 * Dispose releases each cached item. Incoming messages are matched by exact topic against the
 * item's Subscribes table and handed on as strings.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using VelraTro.Json;
using MQTTnet;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace VelraTro.Security.Upstream.RENDALIX
{
    public class MQTTClient : IMQTTClient, IDisposable
    {
        private readonly IHostApplicationLifetime _appLifetime;
        private readonly MqttClientFactory _factory;
        private readonly ILogger _logger;
        /// <summary>
        /// Static, so every instance of the class reads and fills the same cache.
        /// </summary>
        private static readonly ConcurrentDictionary<string, ClientItem> _clients = new ConcurrentDictionary<string, ClientItem>();
        /// <summary>
        /// Read by the disconnect handler so that no reconnect is attempted after Dispose.
        /// </summary>
        private bool _isDispose;

        public MQTTClient(IHostApplicationLifetime appLifetime, MqttClientFactory factory, ILogger<MQTTClient> logger)
        {
            _appLifetime = appLifetime;
            _isDispose = false;
            _logger = logger;
            _factory = factory;
        }

        /// <summary>发布消息</summary>
        /// <typeparam name="TBody">发布消息的类型</typeparam>
        /// <param name="config">配置</param>
        /// <param name="topicName">主题名</param>
        /// <param name="body">消息</param>
        /// <param name="settings">Json的配置信息</param>
        /// <param name="cancellationToken">取消</param>
        /// <returns></returns>
        public Task<bool> PublishAsync<TBody>(MQTTConfig config, string topicName, TBody body, JsonSerializerSettings settings = null, CancellationToken cancellationToken = default)
        {
            if (settings == null)
            {
                // When no settings are given, a cached serializer setting from the JSON helpers is
                // used.
                settings = Json.Constant.CacheSerializerSettings;
            }
            // A null body is skipped and reported as success without connecting.
            return body.HasVal() ? PublishAsync(config, topicName, JsonConvert.SerializeObject(body, settings), cancellationToken) : Task.FromResult(true);
        }

        /// <summary>发布数据</summary>
        /// <param name="config">配置</param>
        /// <param name="topicName">主题名</param>
        /// <param name="body">消息</param>
        /// <param name="cancellationToken">取消</param>
        /// <returns></returns>
        public async Task<bool> PublishAsync(MQTTConfig config, string topicName, string body, CancellationToken cancellationToken = default)
        {
            try
            {
                // An empty topic or body also counts as success, and nothing is sent.
                if (topicName.HasVal() && body.HasVal())
                {
                    var client = await ConnectAsync(config);
                    string topic = topicName.Trim();
                    // Sent with at-most-once delivery and a JSON content type, to the trimmed
                    // topic.
                    var applicationMessage = new MqttApplicationMessageBuilder().WithTopic(topic)
                                                                                .WithPayload(body)
                                                                                .WithQualityOfServiceLevel(MQTTnet.Protocol.MqttQualityOfServiceLevel.AtMostOnce)
                                                                                .WithContentType("application/json")
                                                                                .Build();
                    var mr = await client.PublishAsync(applicationMessage, cancellationToken);
                    return mr.HasVal() && mr.ReasonCode == MqttClientPublishReasonCode.Success;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any failure, including a failed connect or a cancellation, is logged and
                // returned as false, so callers never see the exception.
                _logger.LogError(ex, ex.Message);
            }
            return false;
        }

        /// <summary>
        /// 监听消息
        /// </summary>
        /// <typeparam name="TBody">结果集</typeparam>
        /// <param name="config">参数</param>
        /// <param name="topicName">主题</param>
        /// <param name="callback">监听</param>
        /// <returns></returns>
        public Task SubscribeAsync<TBody>(MQTTConfig config, string topicName, Action<TBody> callback)
        {
            // The string payload is deserialized with default settings; payloads failing the
            // HasVal check are dropped before the callback.
            return SubscribeInternalAsync(config, topicName, (result) =>
            {
                if (result.HasVal())
                {
                    callback(JsonConvert.DeserializeObject<TBody>(result));
                }
            });
        }

        /// <summary>取消监听</summary>
        /// <param name="config">配置</param>
        /// <param name="topicName">主题名</param>
        /// <param name="cancellationToken">取消</param>
        /// <returns></returns>
        public async Task UnsubscribeAsync(MQTTConfig config, string topicName, CancellationToken cancellationToken = default)
        {
            if (topicName.HasVal())
            {
                var client = await ConnectAsync(config);
                string topic = topicName.Trim();
                // The trimmed topic is passed, matching how ClientItem stored it when subscribing.
                await client.UnsubscribeAsync(new[] { topic }, cancellationToken);
            }
        }

        public void Dispose()
        {
            _isDispose = true;
            foreach (var item in _clients)
            {
                if (item.Value.HasVal())
                {
                    item.Value.Dispose();
                }
            }
        }

        private async Task<ClientItem> ConnectAsync(MQTTConfig config)
        {
            // The key is upper-cased before hashing, so credentials differing only in letter case
            // share one cached client.
            var key = $"{config.UserName}:{config.Password}{config.Server}".ToUpper().MD5();
            // Only the first call for a key builds the item; later calls reuse it, even if their
            // config differs in ClientId or other fields.
            var item = _clients.GetOrAdd(key, k =>
            {
                // 创建
                var item = new ClientItem();

                // 解析地址
                var uri = new Uri(config.Server);

                // 创建配置
                item.Config = config;
                // Server must be an absolute URI, since its host and port are read. A fresh GUID
                // suffix gives each cached item its own client id, and the clean session means the
                // broker keeps no subscriptions between connections.
                item.Options = new MqttClientOptionsBuilder().WithTcpServer(uri.Host, uri.Port, AddressFamily.Unspecified)
                                                             .WithCredentials(config.UserName, config.Password)
                                                             .WithClientId($"{config.ClientId}_{Guid.NewGuid():N}")
                                                             .WithCleanSession(true)
                                                             .Build();
                // 创建客户端
                item.Client = _factory.CreateMqttClient();
                item.Client.DisconnectedAsync += async (e) =>
                {
                    // Reconnects a dropped connection, not a failed connect, unless the client or the
                    // item is disposed, and renews the subscriptions that the clean session dropped.
                    if (!_isDispose && !item.IsDisposed && e.ClientWasConnected)
                    {
                        await item.Client.ReconnectAsync();
                        foreach (var topic in item.Subscribes.Keys)
                        {
                            await item.Client.SubscribeAsync(new MqttTopicFilterBuilder().WithTopic(topic).Build());
                        }
                    }
                };
                item.Client.ApplicationMessageReceivedAsync += (e) =>
                {
                    string topic = e.ApplicationMessage.Topic;
                    string payload = e.ApplicationMessage.ConvertPayloadToString();
                    // Lookup is an exact topic match, so a message only reaches a callback
                    // registered under exactly that topic string.
                    if (item.Subscribes.TryGetValue(topic, out var callback) && callback != null)
                    {
                        callback(payload);
                    }
                    return Task.CompletedTask;
                };

                // 返回数据
                return item;
            });

            // 连接
            if (!item.IsConnected)
            {
                // 连接
                await item.ConnectAsync(_appLifetime.ApplicationStopping);
            }

            return item;
        }

        private async Task SubscribeInternalAsync(MQTTConfig config, string topicName, Action<string> callback)
        {
            // 检查
            if (topicName.HasVal())
            {
                // Connects first and then registers the callback, both bound to the
                // application-stopping token, so host shutdown cancels them.
                var item = await ConnectAsync(config);
                await item.SubscribeAsync(topicName, callback, _appLifetime.ApplicationStopping);
            }
        }
    }
}
