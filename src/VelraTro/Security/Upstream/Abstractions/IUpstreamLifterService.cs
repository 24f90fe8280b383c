/*
 * The two lifter pushes a provider offers, a real-time reading and a finished work record, each
 * sent with the organisation's AuthInfo and answered with success or failure.
 */
using System.Threading;
using System.Threading.Tasks;
using VelraTro.Security.Model;

namespace VelraTro.Security.Upstream.Abstractions
{
    /// <summary>
    /// 人货梯上游服务
    /// </summary>
    public interface IUpstreamLifterService
    {
        Task<bool> PushRealtimeAsync(PushLiferItemRequest request, AuthInfo auth, CancellationToken cancellationToken = default);

        Task<bool> PushWorkAsync(PushLiferWorkRequest request, AuthInfo auth, CancellationToken cancellationToken = default);
    }
}
