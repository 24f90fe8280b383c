/*
 * The park gate calls a provider offers: binding a channel, pushing one vehicle passage and
 * updating a gate's status.
 */
using System.Threading;
using System.Threading.Tasks;
using VelraTro.Security.Model;

namespace VelraTro.Security.Upstream
{
    /// <summary>
    /// 园区上游服务
    /// </summary>
    public interface IUpstreamParkService
    {
        Task<bool> BindDeviceAsync(BindDeviceRequest request, AuthInfo auth, CancellationToken cancellationToken = default);

        /// <summary>
        /// Returns a full UpstreamResult rather than a bool, so the caller sees the code and
        /// message for the passage.
        /// </summary>
        Task<UpstreamResult> PushVehicleAsync(PushVehicleItemRequest request, AuthInfo auth, CancellationToken cancellationToken = default);

        Task<bool> UpdateStatusAsync(PushParkStatusRequest request, AuthInfo auth, CancellationToken cancellationToken = default);
    }
}
