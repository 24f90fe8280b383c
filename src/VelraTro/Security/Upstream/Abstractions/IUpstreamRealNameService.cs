/*
 * The real-name calls a provider offers: bulk pushes of projects and personnel, a channel binding
 * and a single attendance record, each sent with the organisation's AuthInfo.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VelraTro.Security.Model;
using VelraTro.Security.Model.Labor;

namespace VelraTro.Security.Upstream.Abstractions
{
    /// <summary>
    /// 实名制上游服务
    /// </summary>
    public interface IUpstreamRealNameService
    {
        /// <summary>
        /// Takes the whole list at once; the example prints the list after the call to show the
        /// OutId the upstream gave each item.
        /// </summary>
        Task<bool> PushProjectAsync(IEnumerable<PushProjectRequest> request, AuthInfo auth, CancellationToken cancellationToken = default);

        Task<bool> PushPersonnelAsync(IEnumerable<PushPersonnelRequest> request, AuthInfo auth, CancellationToken cancellationToken = default);

        Task<bool> BindDeviceAsync(BindDeviceRequest request, AuthInfo auth, CancellationToken cancellationToken = default);

        Task<bool> PushAttendAsync(AttendanceItem item, AuthInfo auth, CancellationToken cancellationToken = default);
    }
}
