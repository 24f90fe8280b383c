using System.Threading;
using System.Threading.Tasks;

namespace VelraTro.CAP
{
    /// <summary>
    /// The platform's event bus. The host hands it in.
    /// </summary>
    public interface ICapPublisher
    {
        /// <summary>Publishes an event under the given name.</summary>
        Task PublishAsync<T>(string name, T contentObj, CancellationToken cancellationToken = default);
    }
}
