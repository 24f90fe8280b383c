/*
 * Base for real-name providers: a derived class implements the four calls and reports each item's
 * sync outcome through SyncWriteResult, which publishes it on the host's event bus under
 * SyncResultEventName together with the item's upstream OutId. The bus comes in through the
 * constructor, the only place it is set.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Logging;
using VelraTro.CAP;
using VelraTro.Security.Model;
using VelraTro.Security.Model.Labor;
using VelraTro.Security.Upstream.Abstractions;

namespace VelraTro.Security.Upstream
{
    /// <summary>
    /// 实名制服务基类
    /// </summary>
    public abstract class BaseRealNameService : IUpstreamRealNameService
    {
        /// <summary>The event under which each sync result is published.</summary>
        public const string SyncResultEventName = "VelraTro.Security.Upstream.SyncResult";

        /// <summary>
        /// Keeps only the event bus; the environment and logger factory are accepted but not
        /// stored.
        /// </summary>
        protected BaseRealNameService(ICapPublisher capPublisher, IWebHostEnvironment env, ILoggerFactory loggerFactory)
        {
            _capPublisher = capPublisher;
        }

        private readonly ICapPublisher _capPublisher;

        public abstract Task<bool> PushProjectAsync(IEnumerable<PushProjectRequest> request, AuthInfo auth, CancellationToken cancellationToken = default);

        public abstract Task<bool> PushPersonnelAsync(IEnumerable<PushPersonnelRequest> request, AuthInfo auth, CancellationToken cancellationToken = default);

        public abstract Task<bool> BindDeviceAsync(BindDeviceRequest request, AuthInfo auth, CancellationToken cancellationToken = default);

        public abstract Task<bool> PushAttendAsync(AttendanceItem item, AuthInfo auth, CancellationToken cancellationToken = default);

        /// <summary>
        /// Publishes the result of one sync attempt, with the id that the upstream gave the item.
        /// </summary>
        protected Task SyncWriteResult(UpstreamResult result, ISyncItem item)
        {
            // Reads item.OutId when publishing, so the item must not be null and its OutId should
            // already hold the upstream's id; the payload is an anonymous object with Result and
            // OutId.
            return _capPublisher.PublishAsync(SyncResultEventName, new { Result = result, item.OutId });
        }
    }
}
