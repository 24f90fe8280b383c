using System;
using System.Threading;
using System.Threading.Tasks;

namespace VelraTro.Security.Upstream.RENDALIX
{
    /// <summary>
    /// Connection settings travel with each call instead of being fixed at construction. Publishing
    /// reports its outcome as a bool, so the caller has to check for a false result. SubscribeAsync
    /// takes no cancellation token and hands each message to a synchronous Action. The client is
    /// disposable, and its owner ends its lifetime.
    /// </summary>
    public interface IMQTTClient : IDisposable
    {
        /// <summary>
        /// 发布消息
        /// </summary>
        /// <typeparam name="TBody"></typeparam>
        /// <param name="config">配置</param>
        /// <param name="topicName">主题</param>
        /// <param name="body">消息体</param>
        /// <param name="settings">JsonSerializerSettings</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task<bool> PublishAsync<TBody>(MQTTConfig config, string topicName, TBody body, Newtonsoft.Json.JsonSerializerSettings settings = null,
            CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// 发布消息
        /// </summary>
        /// <param name="config">配置</param>
        /// <param name="topicName">主题</param>
        /// <param name="body">消息体</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task<bool> PublishAsync(MQTTConfig config, string topicName, string body, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// 订阅消息
        /// </summary>
        /// <typeparam name="TBody">消息体</typeparam>
        /// <param name="config">配置</param>
        /// <param name="topicName">主题</param>
        /// <param name="callback">回调</param>
        /// <returns></returns>
        Task SubscribeAsync<TBody>(MQTTConfig config, string topicName, Action<TBody> callback);

        /// <summary>
        /// 取消订阅消息
        /// </summary>
        /// <param name="config">配置</param>
        /// <param name="topicName">主题</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        Task UnsubscribeAsync(MQTTConfig config, string topicName, CancellationToken cancellationToken = default(CancellationToken));
    }
}
