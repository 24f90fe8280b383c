/*
 * Registers the upstream provider's services in the DI container. It adds a named HTTP client with
 * a Polly retry policy, a second plain named client, and the MQTT factory and client as
 * singletons. It adds the lifter, park and real-name services as transients, and sets a
 * process-wide AutoMapper instance. Because the MQTT client is a singleton, the transient services
 * all share one client object.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using MQTTnet;
using VelraTro;
using AutoMapper;
using VelraTro.AutoMapper;
using VelraTro.Security.Abstractions;
using VelraTro.Security.Model;
using VelraTro.Security.Upstream;
using VelraTro.Security.Upstream.Abstractions;
using VelraTro.Security.Upstream.RENDALIX;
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

        /// <summary>Registers the RENDALIX upstream provider's services.</summary>
        public static IServiceCollection AddRENDALIXUpstream(this IServiceCollection services)
        {
            // Retries on HttpRequestException or any status in the list above, up to three times,
            // with waits that grow linearly: 200 ms, 400 ms, then 600 ms. That gives at most four
            // attempts and 1.2 s of waiting.
            services.AddHttpClient(Constant.ProviderName)
                    .AddPolicyHandler(Policy.Handle<HttpRequestException>()
                                            .OrResult<HttpResponseMessage>(r => httpStatusCodesWorthRetrying.Contains(r.StatusCode))
                                            .WaitAndRetryAsync(3, retry => TimeSpan.FromMilliseconds(200 * retry)));
            services.AddHttpClient("Image");

            services.AddSingleton<MqttClientFactory>();
            services.AddSingleton<IMQTTClient, MQTTClient>();

            // The mapper is assigned to a static, so each call of this method replaces it for the
            // whole process.
            ConvertHelper.Mapper = new MapperConfiguration(cfg => cfg.AddProfile<AutoMapperConfigure>()).CreateMapper();

            services.AddTransient<IUpstreamLifterService, LifterService>();
            services.AddTransient<IUpstreamParkService, ParkService>();
            services.AddTransient<IUpstreamRealNameService, RealNameService>();
            return services;
        }
    }
}
