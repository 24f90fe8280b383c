using System.Net;
using System.Net.Http;
using AutoMapper;
using VelraTro.AutoMapper;
using VelraTro.Security.Abstractions;
using VelraTro.Security.Model;
using VelraTro.Security.Upstream.Abstractions;
using Microsoft.Extensions.Http;
using Polly;

namespace Microsoft.Extensions.DependencyInjection
{
    /// <summary>
    ///   <para>Contains static methods for registering services with <see cref="T:Microsoft.Extensions.DependencyInjection.IServiceCollection" />.</para>
    ///   <para>This DI container is used by ASP.NET Core and is available to all applications.</para>
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        /// <summary>是否需要重试</summary>
        private static readonly HttpStatusCode[] httpStatusCodesWorthRetrying =
        {
            HttpStatusCode.NotFound, // 404
            HttpStatusCode.RequestTimeout, // 408
            HttpStatusCode.InternalServerError, // 500
            HttpStatusCode.BadGateway, // 502
            HttpStatusCode.ServiceUnavailable, // 503
            HttpStatusCode.GatewayTimeout // 504
        };
    }
}
