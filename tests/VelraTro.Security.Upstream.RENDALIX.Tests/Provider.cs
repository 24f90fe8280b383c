using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using VelraTro.CAP;

namespace VelraTro.Security.Upstream.RENDALIX.Tests
{
    /// <summary>Builds the provider as the host does: a web host builder, the registration, the host's event bus and image server.</summary>
    internal static class Provider
    {
        /// <summary>Runs every test at UTC+8, the sites' zone, so that a local time is not a UTC time.</summary>
        [ModuleInitializer]
        internal static void UseSiteTimeZone()
        {
            Environment.SetEnvironmentVariable("TZ", "Asia/Shanghai");
            TimeZoneInfo.ClearCachedData();
        }

        public static IServiceProvider Build(CapRecorder cap = null, Action<IServiceCollection> configure = null)
        {
            var builder = WebApplication.CreateBuilder();
            builder.Services.AddRENDALIXUpstream();
            builder.Services.AddSingleton<ICapPublisher>(cap ?? new CapRecorder());
            configure?.Invoke(builder.Services);
            StringExtensions.ImageServerBaseUri = new Uri("https://localhost/images/");
            return builder.Build().Services;
        }
    }

    /// <summary>The host's event bus, keeping what is published.</summary>
    internal class CapRecorder : ICapPublisher
    {
        public List<(string Name, object Content)> Events { get; } = new List<(string, object)>();

        public Task PublishAsync<T>(string name, T contentObj, CancellationToken cancellationToken = default)
        {
            Events.Add((name, contentObj));
            return Task.CompletedTask;
        }
    }
}
