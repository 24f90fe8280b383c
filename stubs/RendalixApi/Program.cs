// A stand-in for the RENDALIX open API and for the platform's image server, not the real service.
// It listens on https://localhost:443 with a self-signed localhost certificate made at start and
// written as PEM to --Cert (clients trust it through SSL_CERT_FILE), checks the ToKen header
// against --Token, checks the fields that the provider's requests mark required, keeps what it
// takes in memory, and serves --Images (its own images/ folder when not given) under /images/.
//   dotnet run --project stubs/RendalixApi -- --Token=TOKEN --Cert=/tmp/rendalix.pem
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Logging;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var token = builder.Configuration["Token"];
var certificate = CreateCertificate();
File.WriteAllText(builder.Configuration["Cert"], certificate.ExportCertificatePem());
builder.WebHost.ConfigureKestrel(kestrel => kestrel.ListenLocalhost(443, listen => listen.UseHttps(certificate)));
var app = builder.Build();

app.UseStaticFiles(new StaticFileOptions
{
    FileProvider = new PhysicalFileProvider(Path.GetFullPath(builder.Configuration["Images"] ?? "images", builder.Environment.ContentRootPath)),
    RequestPath = "/images",
});

var orgs = new ConcurrentDictionary<string, JsonObject>();
var workers = new ConcurrentDictionary<string, JsonObject>();
var devices = new ConcurrentDictionary<string, JsonObject>();
var attendances = new ConcurrentDictionary<string, JsonObject>();
var lastId = 0;

app.MapPost("/api/lms-open/upload/org", (HttpRequest request, JsonObject body) =>
    Take(request, body, orgs, (string)body["org_type"] == "2" && !orgs.ContainsKey((string)body["parent_id"] ?? "")
        ? $"parent_id {body["parent_id"]} 不是已登记的单位" : null,
        "project_no", "org_name", "org_type"));

app.MapPost("/api/lms-open/upload/labor", (HttpRequest request, JsonObject body) =>
    Take(request, body, workers, null, "name", "memberType", "phone", "projectId", "companyName", "companyType", "teamName",
        "cardNo", "sex", "clan", "birthday", "issuingAuthority", "validityStart", "validityEnd", "address"));

app.MapPost("/api/lms-open/upload/device", (HttpRequest request, JsonObject body) =>
    Take(request, body, devices, null, "deviceCode", "deviceName", "projectId", "deviceCategory", "deviceSupplyCode", "channelType"));

app.MapPost("/api/lms-open/upload/attendance", (HttpRequest request, JsonObject body) =>
    Take(request, body, attendances, workers.Values.Any(w => (string)w["cardNo"] == (string)body["idcard"])
        ? null : $"idcard {body["idcard"]} 不是已登记的人员",
        "machin_code", "project_no", "idcard", "record_time"));

app.Run();

// Stores the record under a new id when the token, the required fields and the rule all pass.
object Take(HttpRequest request, JsonObject body, ConcurrentDictionary<string, JsonObject> store, string broken, params string[] required)
{
    var missing = required.FirstOrDefault(name => string.IsNullOrWhiteSpace(body[name]?.ToString()));
    var refusal = request.Headers["ToKen"] != token ? "ToKen 无效"
        : missing != null ? $"{missing} 不能为空"
        : broken;
    string id = null;
    if (refusal == null)
    {
        id = Interlocked.Increment(ref lastId).ToString();
        store[id] = body;
    }

    Console.WriteLine($"{request.Path} {(refusal == null ? $"taken as {id}" : $"refused: {refusal}")} {Shorten(body)}");
    return new { code = refusal == null ? "0" : "1", success = refusal == null, msg = refusal ?? "成功", data = id };
}

// The body with long values (pictures) cut short, for the log.
static string Shorten(JsonObject body)
{
    return new JsonObject(body.Select(p => new System.Collections.Generic.KeyValuePair<string, JsonNode>(p.Key,
        p.Value?.ToString().Length > 40 ? $"({p.Value.ToString().Length} chars)" : p.Value?.DeepClone()))).ToJsonString(new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
}

static X509Certificate2 CreateCertificate()
{
    using var key = RSA.Create(2048);
    var request = new CertificateRequest("CN=localhost", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
    var names = new SubjectAlternativeNameBuilder();
    names.AddDnsName("localhost");
    names.AddIpAddress(IPAddress.Loopback);
    request.CertificateExtensions.Add(names.Build());
    request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
    using var created = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
    return X509CertificateLoader.LoadPkcs12(created.Export(X509ContentType.Pfx), null);
}
