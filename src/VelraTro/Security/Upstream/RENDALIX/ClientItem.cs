/*
 * Wraps one MQTT client together with its options, its configuration and a per-topic callback
 * table. MQTTClient creates and caches these items and calls ConnectAsync before use. It routes
 * each received message to the callback stored under that message's topic in Subscribes. After a
 * reconnect, MQTTClient replays the Subscribes keys. IsDisposed lets that reconnect handler stop
 * once the item has been disposed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VelraTro.AutoMapper;
using MQTTnet;

namespace VelraTro.Security.Upstream.RENDALIX
{
    public class ClientItem : IDisposable
    {
        public ClientItem()
        {
            // 订阅消息
            Subscribes = new ConcurrentDictionary<string, Action<string>>();

            IsDisposed = false;
        }

        public MQTTConfig Config { get; set; }

        public MqttClientOptions Options { get; set; }

        public IMqttClient Client { get; set; }

        public ConcurrentDictionary<string, Action<string>> Subscribes { get; set; }

        /// <summary>
        /// False when no client has been assigned yet, which is why MQTTClient connects before
        /// every use.
        /// </summary>
        public bool IsConnected => Client.HasVal() && Client.IsConnected;

        /// <summary>连接</summary>
        /// <param name="cancellationToken">取消</param>
        /// <returns></returns>
        public Task<MqttClientConnectResult> ConnectAsync(CancellationToken cancellationToken = default)
        {
            // Options must already be set; the item never builds them itself.
            return Client.HasVal() ? Client.ConnectAsync(Options, cancellationToken) : throw new ArgumentNullException(nameof(Client));
        }

        /// <summary>监听</summary>
        /// <param name="topicName">主题</param>
        /// <param name="callback">监听回调</param>
        /// <param name="cancellationToken">取消</param>
        /// <returns></returns>
        public Task<MqttClientSubscribeResult> SubscribeAsync(string topicName, Action<string> callback, CancellationToken cancellationToken = default)
        {
            // The check uses the trimmed name, as the topic is stored trimmed.
            string topic = topicName.Trim();
            // A topic holds a single callback: subscribing again to the same trimmed topic throws
            // instead of sending a second subscription.
            if (!Subscribes.ContainsKey(topic))
            {
                var option = new MqttTopicFilterBuilder().WithTopic(topic)
                                                         .Build();

                // The callback is stored before the broker subscription is sent, so a message
                // arriving right after the subscription is acknowledged already finds it.
                Subscribes.GetOrAdd(topic, callback);

                // 监听
                return Client.SubscribeAsync(option, cancellationToken);
            }
            throw new ArgumentNullException(nameof(Client));
        }

        /// <summary>取消监听</summary>
        /// <param name="topicFilters">主题</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<MqttClientUnsubscribeResult> UnsubscribeAsync(IEnumerable<string> topicFilters, CancellationToken cancellationToken = default)
        {
            if (Client.HasVal() && topicFilters.HasVal())
            {
                var option = new MqttClientUnsubscribeOptions
                {
                    TopicFilters = topicFilters.ToList()
                };

                // 返回
                var result = await Client.UnsubscribeAsync(option, cancellationToken);
                // Local callbacks are removed only after the broker call returns, keyed by the
                // exact strings passed in; MQTTClient trims them first.
                foreach (var topic in topicFilters)
                {
                    // TryRemove leaves the table unchanged for a topic it does not hold, so
                    // unknown filters have no effect.
                    Subscribes.TryRemove(topic, out var callback);
                }
                return result;
            }
            throw new ArgumentNullException(nameof(Client));
        }

        public Task<MqttClientPublishResult> PublishAsync(MqttApplicationMessage applicationMessage, CancellationToken cancellationToken = default)
        {
            return Client.HasVal() ? Client.PublishAsync(applicationMessage, cancellationToken) : throw new ArgumentNullException(nameof(Client));
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// IsDisposed is set only when a client exists, and before the disconnect, so the reconnect
        /// handler already sees it when the disconnect event fires.
        /// </summary>
        public void Dispose()
        {
            // 检查
            if (Client.HasVal())
            {
                // 设置释放
                IsDisposed = true;

                // 检查
                if (Client.IsConnected)
                {
                    _ = Client.DisconnectAsync();
                }
                Client.Dispose();
            }
        }
    }
}
