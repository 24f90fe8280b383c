// A stand-in for the platform that loads this provider. It does the host's part and no more:
// builds a web host (never run as a server), calls the registration, hands in an event bus that
// prints each event, then runs one job:
//   dotnet run --project example -- JOB INPUT.json
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VelraTro;
using VelraTro.CAP;
using VelraTro.Security.Model;
using VelraTro.Security.Model.Labor;
using VelraTro.Security.Upstream;
using VelraTro.Security.Upstream.Abstractions;
using VelraTro.Security.Upstream.RENDALIX;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.AddConsole(options => options.LogToStandardErrorThreshold = LogLevel.Trace);
builder.Services.AddRENDALIXUpstream();
builder.Services.AddSingleton<ICapPublisher, PrintingCapPublisher>();
StringExtensions.ImageServerBaseUri = new Uri(builder.Configuration["ImageServer"] ?? "https://localhost/images/");
await using var app = builder.Build();

var job = args[0];
var input = JObject.Parse(File.ReadAllText(args[1]));
var auth = input["auth"].ToObject<AuthInfo>();
T Request<T>() => input["request"].ToObject<T>();
var lifter = app.Services.GetRequiredService<IUpstreamLifterService>();
var park = app.Services.GetRequiredService<IUpstreamParkService>();
var realName = app.Services.GetRequiredService<IUpstreamRealNameService>();

try
{
    object result = job switch
    {
        "lifter-realtime" => await lifter.PushRealtimeAsync(Request<PushLiferItemRequest>(), auth),
        "lifter-work" => await lifter.PushWorkAsync(Request<PushLiferWorkRequest>(), auth),
        "park-vehicle" => await park.PushVehicleAsync(Request<PushVehicleItemRequest>(), auth),
        "park-status" => await park.UpdateStatusAsync(Request<PushParkStatusRequest>(), auth),
        "park-bind" => await park.BindDeviceAsync(Request<BindDeviceRequest>(), auth),
        "realname-project" => await PushListAsync(Request<List<PushProjectRequest>>(), realName.PushProjectAsync),
        "realname-personnel" => await PushListAsync(Request<List<PushPersonnelRequest>>(), realName.PushPersonnelAsync),
        "realname-device" => await realName.BindDeviceAsync(Request<BindDeviceRequest>(), auth),
        "realname-attend" => await realName.PushAttendAsync(Request<AttendanceItem>(), auth),
        "subscribe" => await SubscribeAsync(),
        _ => throw new ArgumentException($"unknown job {job}"),
    };
    Console.WriteLine(JsonConvert.SerializeObject(result));
}
catch (FailException ex)
{
    Console.WriteLine(ex.Message);
    return 1;
}
return 0;

// Pushes the list, then prints its records with the OutIds that the upstream gave them.
async Task<bool> PushListAsync<T>(List<T> list, Func<IEnumerable<T>, AuthInfo, CancellationToken, Task<bool>> push)
{
    var result = await push(list, auth, default);
    Console.WriteLine(JsonConvert.SerializeObject(list, Formatting.Indented));
    return result;
}

async Task<bool> SubscribeAsync()
{
    var client = app.Services.GetRequiredService<IMQTTClient>();
    var config = new MQTTConfig(auth);
    var topic = input.Value<string>("topic");
    await client.SubscribeAsync<JToken>(config, topic, body => Console.WriteLine($"{topic} {body.ToString(Formatting.None)}"));
    await Task.Delay(TimeSpan.FromSeconds(input.Value<double>("seconds")));
    await client.UnsubscribeAsync(config, topic);
    return true;
}

/// <summary>The platform's event bus: prints each event's name and JSON.</summary>
internal class PrintingCapPublisher : ICapPublisher
{
    public Task PublishAsync<T>(string name, T contentObj, CancellationToken cancellationToken = default)
    {
        Console.WriteLine($"{name} {JsonConvert.SerializeObject(contentObj)}");
        return Task.CompletedTask;
    }
}
