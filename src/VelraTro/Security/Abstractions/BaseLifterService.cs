/*
 * Gives lifter providers a common base: a derived class implements both pushes of
 * IUpstreamLifterService and passes the host's event bus, environment and logger factory to this
 * constructor.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Logging;
using VelraTro.CAP;
using VelraTro.Security.Model;
using VelraTro.Security.Upstream.Abstractions;

namespace VelraTro.Security.Abstractions
{
    /// <summary>
    /// 人货梯服务基类
    /// </summary>
    public abstract class BaseLifterService : IUpstreamLifterService
    {
        /// <summary>
        /// Accepts the host's services for derived classes to pass through; it keeps none of them.
        /// </summary>
        protected BaseLifterService(ICapPublisher capPublisher, IWebHostEnvironment env, ILoggerFactory loggerFactory)
        {
        }

        public abstract Task<bool> PushRealtimeAsync(PushLiferItemRequest request, AuthInfo auth, CancellationToken cancellationToken = default);

        public abstract Task<bool> PushWorkAsync(PushLiferWorkRequest request, AuthInfo auth, CancellationToken cancellationToken = default);
    }
}
