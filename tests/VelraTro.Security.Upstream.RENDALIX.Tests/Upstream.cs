/*
 * Fakes the upstream over HTTP for tests. A GET request always gets the same generated 200x300
 * JPEG. Any other request is parsed as a JSON object, recorded in Posts with its message, and
 * answered by Answer, or else by a success reply carrying a fresh id. Both named clients get this
 * one instance as their handler, so their posts share one list and one id counter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VelraTro.Security.Upstream.RENDALIX.Tests
{
    /// <summary>
    /// The primary handler of the "RENDALIX" and "Image" clients: keeps each API request and answers
    /// as the upstream does, with a new id, or as Answer says; image requests get a 200x300 JPEG.
    /// </summary>
    internal class Upstream : HttpMessageHandler
    {
        /// <summary>
        /// Every post shares this counter, and Interlocked keeps the ids distinct under concurrent
        /// calls, so the first default reply carries "id1".
        /// </summary>
        private int _lastId;

        public List<(HttpRequestMessage Request, JObject Body)> Posts { get; } = new List<(HttpRequestMessage, JObject)>();

        /// <summary>
        /// When this returns null, the default success reply is sent instead.
        /// </summary>
        public Func<JObject, HttpResponseMessage> Answer { get; set; }

        public static byte[] Photo { get; } = CreatePhoto();

        public static HttpResponseMessage Reply(bool success, string msg, string data = null)
        {
            return new HttpResponseMessage(HttpStatusCode.OK)
            {
                Content = new StringContent(JsonConvert.SerializeObject(new { code = success ? "0" : "1", success, msg, data })),
            };
        }

        /// <summary>Registers this handler under both clients, after the provider's registration.</summary>
        public void Register(IServiceCollection services)
        {
            services.AddHttpClient("RENDALIX").ConfigurePrimaryHttpMessageHandler(() => this);
            services.AddHttpClient("Image").ConfigurePrimaryHttpMessageHandler(() => this);
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (request.Method == HttpMethod.Get)
            {
                return new HttpResponseMessage(HttpStatusCode.OK) { Content = new ByteArrayContent(Photo) };
            }

            // JObject.Parse throws when the body is not a JSON object.
            var body = JObject.Parse(await request.Content.ReadAsStringAsync(cancellationToken));
            Posts.Add((request, body));
            // With Answer unset, the third post is answered with code "0" and data "id3".
            return Answer?.Invoke(body) ?? Reply(true, "成功", $"id{Interlocked.Increment(ref _lastId)}");
        }

        private static byte[] CreatePhoto()
        {
            using var bitmap = new Bitmap(200, 300);
            using var stream = new MemoryStream();
            bitmap.Save(stream, ImageFormat.Jpeg);
            return stream.ToArray();
        }
    }
}
