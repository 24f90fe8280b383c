/*
 * Pushes real-name labour data to an upstream HTTP API: companies, teams, workers, attendance
 * records and device bindings. Each operation first runs Get, which parses auth.OrgOutId as
 * project id and token and forces the endpoint to https on port 443; when parsing yields nothing,
 * the call is skipped and reports true. Company, team and worker pushes go through ExecuteAsyc,
 * which sends the request with the token header, stores the returned id in the item's OutId on
 * success and records the outcome via SyncWriteResult. Projects push their type-9 company before
 * the others, and personnel pushes create each missing team once before its workers. The first
 * failure stops the batch.
 */
using VelraTro.CAP;
using VelraTro.Security.Model;
using VelraTro.Security.Model.Labor;
using VelraTro.Security.Upstream.RENDALIX.Request;
using VelraTro.Security.Upstream.RENDALIX.Response;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace VelraTro.Security.Upstream.RENDALIX
{
    /// <summary>
    /// 实名制服务
    /// </summary>
    [Description("博智林智慧工地")]
    [Provider(Constant.ProviderName)]
    public class RealNameService : BaseRealNameService
    {
        /// <summary>
        /// Supplies the named client Constant.ProviderName for API calls and the "Image" client for
        /// photo downloads. Each call creates and disposes its own client.
        /// </summary>
        private readonly IHttpClientFactory _clientFactory;

        private readonly IServiceProvider _service;

        private readonly ILogger _logger;

        private readonly Regex _regex;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="clientFactory">HttpClientFactory</param>
        /// <param name="service">服务提供者</param>
        /// <param name="capPublisher">CAP事件发布接口</param>
        /// <param name="env">托管环境</param>
        /// <param name="loggerFactory">Logger工厂</param>
        public RealNameService(IHttpClientFactory clientFactory, IServiceProvider service, ICapPublisher capPublisher, IWebHostEnvironment env, ILoggerFactory loggerFactory) : base(capPublisher, env, loggerFactory)
        {
            this._clientFactory = clientFactory;
            this._service = service;
            this._logger = loggerFactory.CreateLogger<RealNameService>();

            // Used by Get: one or more word characters, a colon, then a token without colons. For
            // "P01:abc", projectId is "P01" and token is "abc". "P01:a:b" does not match, so the
            // parse yields nothing.
            _regex = new Regex(@"^(?<projectId>\w+):(?<token>[^:]+)$");
        }

        /// <summary>
        /// 推送项目
        /// </summary>
        /// <param name="request"></param>
        /// <param name="auth"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public override async Task<bool> PushProjectAsync(IEnumerable<PushProjectRequest> request, AuthInfo auth, CancellationToken cancellationToken = default)
        {
            // Starts true, so an empty list, a null auth or an auth without OrgOutId reports
            // success without pushing anything.
            var result = true;
            if (auth.HasVal() && auth.OrgOutId.HasVal())
            {
                foreach (var item in request)
                {
                    // The company with CorpType 9 is sent first. A project without one pushes none
                    // of its companies and leaves result unchanged.
                    var corp = item.Corps.FirstOrDefault(c => c.CorpType == 9);
                    if (result && corp.HasVal())
                    {
                        result &= await PushCorpAsync(corp, auth, default);

                        if (result)
                        {
                            // The remaining companies go only after the type-9 company succeeds.
                            // PushCorpAsync returns true for companies that already hold an OutId,
                            // so a rerun resends only the missing ones.
                            foreach (var subCorp in item.Corps)
                            {
                                if (subCorp.CorpType != 9)
                                {
                                    result &= await PushCorpAsync(subCorp, auth, default);

                                    if (!result)
                                    {
                                        // Stops at the first failing company; the check after the
                                        // loop then stops all later projects too.
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    if (!result)
                    {
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 推送项目参建方
        /// </summary>
        /// <param name="request"></param>
        /// <param name="auth"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public override async Task<bool> PushPersonnelAsync(IEnumerable<PushPersonnelRequest> request, AuthInfo auth, CancellationToken cancellationToken = default)
        {
            var result = true;
            if (auth.HasVal() && auth.OrgOutId.HasVal())
            {
                // Per-call cache from local team Id to upstream team id, so several workers of one
                // new team create that team only once in this batch.
                var teams = new ConcurrentDictionary<long, string>();

                foreach (var item in request)
                {
                    var outTeamId = item.Team.OutId;

                    if (outTeamId.IsEmpty())
                    {
                        // The factory waits synchronously on the team push. On success,
                        // ExecuteAsyc has already written the new id into item.Team.OutId, and
                        // that id is cached. On failure, an empty string is cached, so later
                        // workers of that team are not retried and fail.
                        outTeamId = teams.GetOrAdd(item.Team.Id, (key) =>
                        {
                            if (PushTeamAsync(item.Team, item.CorpOutId, auth, default).GetAwaiter().GetResult())
                            {
                                return item.Team.OutId;
                            }

                            return string.Empty;
                        });

                        // Copies the cached id into this worker's team object when it is a
                        // different instance from the one that was pushed.
                        if (string.IsNullOrWhiteSpace(item.Team.OutId))
                        {
                            item.Team.OutId = outTeamId;
                        }
                    }

                    // A worker is pushed only once its team has an upstream id. When Get yields no
                    // project id, PushTeamAsync returns true without setting an id, so this branch
                    // sets result to false and the batch stops.
                    if (item.Team.OutId.HasVal())
                    {
                        result &= await PushPersonAsync(item, auth, default);
                    }
                    else
                    {
                        result = false;
                    }

                    if (!result)
                    {
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 通道绑定
        /// </summary>
        /// <param name="request">绑定请求数据</param>
        /// <param name="auth">上游鉴权</param>
        /// <param name="cancellationToken">撤消操作时发出信号。</param>
        /// <returns></returns>
        public override async Task<bool> BindDeviceAsync(BindDeviceRequest request, AuthInfo auth, CancellationToken cancellationToken = default)
        {
            // Without a parsed project id and token, or with a null request, binding is skipped
            // and reported as success.
            var (projectId, token, endPoint) = this.Get(auth);
            if (projectId.HasVal() && token.HasVal() && request.HasVal())
            {
                var item = ConvertHelper.Convert<PublishDeviceRequest>(request);

                item.EndPointBaseUri = endPoint;
                item.ProjectId = projectId;

                UpstreamResult result = null;
                try
                {
                    using var client = _clientFactory.CreateClient(Constant.ProviderName);
                    // The upstream API reads the token from a header named "ToKen". The header is
                    // added each time because every call gets a fresh client.
                    client.DefaultRequestHeaders.Add("ToKen", token);
                    var res = await client.ExecuteAsyc<BaseResponse<object>>(item);

                    if (res.HasVal())
                    {
                        result = new UpstreamResult
                        {
                            Code = res.Code,
                            IsSuccessful = res.IsSuccessful,
                            Message = res.Message,
                        };
                    }
                }
                catch (Exception ex)
                {
                    // Transport or parse errors become a failed result carrying code "00001" and
                    // the exception message.
                    result = new UpstreamResult
                    {
                        Code = "00001",
                        IsSuccessful = false,
                        Message = ex.Message,
                    };
                }

                // Failures surface as FailException with the upstream or exception message, so a
                // call that completes returns true.
                if (!result.IsSuccessful) throw new FailException(result.Message);

                return result.IsSuccessful;
            }

            return true;
        }

        /// <summary>
        /// 推送考勤记录
        /// </summary>
        /// <param name="item">考勤记录</param>
        /// <param name="auth">上游鉴权</param>
        /// <param name="cancellationToken">撤消操作时发出信号。</param>
        /// <returns></returns>
        public override async Task<bool> PushAttendAsync(AttendanceItem item, AuthInfo auth, CancellationToken cancellationToken = default)
        {
            // Same guard as binding; the converted record then receives the parsed endpoint and
            // project id.
            var (projectId, token, endPoint) = this.Get(auth);
            if (projectId.HasVal() && token.HasVal() && item.HasVal())
            {
                var request = ConvertHelper.Convert<PublishAttendRequest>(item);

                request.EndPointBaseUri = endPoint;
                request.ProjectId = projectId;

                // An in-memory photo wins over a file name and is converted at full size; a file
                // name is downloaded first. With neither, Image keeps whatever the conversion gave
                // it.
                if (item.FileData.HasVal() && item.FileData.Length > 0)
                {
                    request.Image = ConvertToImageBase64String(item.FileData, null);
                }
                else if (item.FileName.HasVal())
                {
                    request.Image = await GetImageBase64StringAsync(item.FileName, null);
                }

                UpstreamResult result = null;
                try
                {
                    using var client = _clientFactory.CreateClient(Constant.ProviderName);
                    client.DefaultRequestHeaders.Add("ToKen", token);
                    var res = await client.ExecuteAsyc<BaseResponse<object>>(request);

                    if (res.HasVal())
                    {
                        result = new UpstreamResult
                        {
                            Code = res.Code,
                            IsSuccessful = res.IsSuccessful,
                            Message = res.Message,
                        };
                    }
                }
                catch (Exception ex)
                {
                    result = new UpstreamResult
                    {
                        Code = "00001",
                        IsSuccessful = false,
                        Message = ex.Message,
                    };
                }

                // As with binding, a rejected or failed upload throws FailException instead of
                // returning false.
                if (!result.IsSuccessful) throw new FailException(result.Message);

                return result.IsSuccessful;
            }

            return true;
        }

        #region private

        #region PushCorpAsync
        /// <summary>
        /// PushCorpAsync
        /// </summary>
        /// <param name="corp"></param>
        /// <param name="auth"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        private Task<bool> PushCorpAsync(ProjectCorp corp, AuthInfo auth, CancellationToken cancellationToken = default)
        {
            var (projectId, token, endPoint) = this.Get(auth);
            // Only companies without an OutId are sent. Companies already synced, or a missing
            // project id or token, resolve to true at once.
            if (projectId.HasVal() && token.HasVal() && corp.HasVal() && corp.OutId.IsEmpty())
            {
                var item = ConvertHelper.Convert<PublishCorpRequest>(corp);

                item.EndPointBaseUri = endPoint;
                item.ProjectId = projectId;

                // ExecuteAsyc stores the returned company id in corp.OutId, and the OutId check
                // above relies on it for later calls.
                return ExecuteAsyc(item, corp, auth);
            }

            return Task.FromResult(true);
        }
        #endregion

        #region PushTeamAsync
        /// <summary>
        /// PushTeamAsync
        /// </summary>
        /// <param name="team"></param>
        /// <param name="outCorpId"></param>
        /// <param name="auth"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        private Task<bool> PushTeamAsync(Team team, string outCorpId, AuthInfo auth, CancellationToken cancellationToken = default)
        {
            var (projectId, token, endPoint) = this.Get(auth);
            if (projectId.HasVal() && token.HasVal() && team.HasVal() && team.OutId.IsEmpty())
            {
                // Built directly rather than converted. It carries the team name, the parsed
                // project id and the upstream id of the worker's company, which the caller passes
                // as CorpOutId.
                var item = new PublishTeamRequest
                {
                    Name = team.Name,
                    ProjectId = projectId,
                    CorpId = outCorpId,
                };

                item.EndPointBaseUri = endPoint;

                return ExecuteAsyc(item, team, auth);
            }

            return Task.FromResult(true);
        }
        #endregion

        #region PushPersonAsync
        /// <summary>
        /// PushPersonAsync
        /// </summary>
        /// <param name="personnel"></param>
        /// <param name="auth"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        private async Task<bool> PushPersonAsync(PushPersonnelRequest personnel, AuthInfo auth, CancellationToken cancellationToken = default)
        {
            var (projectId, token, endPoint) = this.Get(auth);
            if (projectId.HasVal() && token.HasVal() && personnel.HasVal())
            {
                var request = ConvertHelper.Convert<PublishPersonRequest>(personnel);

                request.EndPointBaseUri = endPoint;
                request.ProjectId = projectId;

                // The mugshot at full size becomes the avatar. It is null when the worker has no
                // mugshot or when the download or conversion fails.
                request.AvatarBase64 = await GetImageBase64StringAsync(personnel.Mugshot, null);

                if (personnel.IDCard.HasVal())
                {
                    // 身份证
                    if (personnel.IDCard.Photograph.HasVal())
                    {
                        request.CardAvatarBase64 = await GetImageBase64StringAsync(personnel.IDCard.Photograph, null);
                    }

                    // 身份证正反面
                    if (personnel.IDCard.HasVal() && personnel.IDCard.IDCopies.HasVal())
                    {
                        // The first copy is the front and the last is the back; with a single
                        // copy, both sides get the same image.
                        var img = personnel.IDCard.IDCopies.FirstOrDefault();
                        request.CardFrontBase64 = await GetImageBase64StringAsync(img, null);

                        img = personnel.IDCard.IDCopies.LastOrDefault();
                        request.CardEndBase64 = await GetImageBase64StringAsync(img, null);
                    }
                }

                // 证件照
                if (request.CardAvatarBase64.IsEmpty())
                {
                    // With no ID photo, the mugshot resized to 130 by 160 becomes the card photo.
                    // That image then fills any missing front, back or avatar. If the mugshot is
                    // missing too, all of them stay empty.
                    request.CardAvatarBase64 = await GetImageBase64StringAsync(personnel.Mugshot, new Size { Width = 130, Height = 160 });
                }

                // 正面
                if (request.CardFrontBase64.IsEmpty())
                {
                    request.CardFrontBase64 = request.CardAvatarBase64;
                }

                // 反面
                if (request.CardEndBase64.IsEmpty())
                {
                    request.CardEndBase64 = request.CardAvatarBase64;
                }

                // 照片
                if (request.AvatarBase64.IsEmpty() && request.CardAvatarBase64.HasVal())
                {
                    request.AvatarBase64 = request.CardAvatarBase64;
                }

                // On success, ExecuteAsyc writes the upstream person id into personnel.OutId and
                // records the result either way.
                return await ExecuteAsyc(request, personnel, auth);
            }

            return true;
        }
        #endregion

        #region ExecuteAsyc
        /// <summary>
        /// ExecuteAsyc
        /// </summary>
        /// <param name="request"></param>
        /// <param name="item"></param>
        /// <param name="auth"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        private async Task<bool> ExecuteAsyc(RequestBase request, ISyncItem item, AuthInfo auth, CancellationToken cancellationToken = default)
        {
            // Parses auth again so the token header belongs to the same project as the request
            // built by the caller.
            var (projectId, token, endPoint) = this.Get(auth);
            if (projectId.HasVal() && token.HasVal() && request.HasVal())
            {
                UpstreamResult result = null;
                try
                {
                    using var client = _clientFactory.CreateClient(Constant.ProviderName);
                    client.DefaultRequestHeaders.Add("ToKen", token);
                    var res = await client.ExecuteAsyc<BaseResponse<object>>(request);

                    if (res.HasVal())
                    {
                        // On success, the response data is the new upstream id. It is stored on
                        // the item as text, so later pushes treat the item as synced.
                        if (res.IsSuccessful)
                        {
                            item.OutId = res.Data.ToString();
                        }

                        result = new UpstreamResult
                        {
                            Id = item.SyncId,
                            ItemId = item.Id,
                            Code = res.Code,
                            IsSuccessful = res.IsSuccessful,
                            Message = res.Message,
                            ItemType = item.ItemType,
                            ProviderName = item.ProviderName,
                        };
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are folded into a failed result with code "00001", so an outcome
                    // is still written back below.
                    result = new UpstreamResult
                    {
                        Id = item.SyncId,
                        ItemId = item.Id,
                        Code = "00001",
                        IsSuccessful = false,
                        Message = ex.Message,
                        ItemType = item.ItemType,
                        ProviderName = item.ProviderName,
                    };
                }

                // The outcome is written through SyncWriteResult for both success and failure
                // before the flag is returned.
                await SyncWriteResult(result, item);

                return result.IsSuccessful;
            }

            return true;
        }
        #endregion

        #region Get
        /// <summary>
        /// Get
        /// </summary>
        /// <param name="auth"></param>
        /// <returns></returns>
        private (string projectId, string token, Uri endPoint) Get(AuthInfo auth)
        {
            // When auth, its EndPoint or OrgOutId is missing, or OrgOutId does not match the
            // pattern, both values stay empty.
            // Every public method then skips the upstream call and returns true.
            var projectId = string.Empty;
            var token = string.Empty;

            var baseUri = auth.HasVal() && auth.EndPoint.HasVal() ? new UriBuilder(auth.EndPoint)
            {
                Scheme = "https",
                Port = 443,
            } : null;
            if (baseUri.HasVal() && auth.OrgOutId.HasVal())
            {
                // OrgOutId and both captured parts are trimmed, so spaces around the stored value
                // or around the colon do not break the parse.
                var match = _regex.Match(auth.OrgOutId.Trim());
                if (match.Success)
                {
                    projectId = match.Groups["projectId"].Value.Trim();
                    token = match.Groups["token"].Value.Trim();
                }
            }

            return (projectId, token, baseUri?.Uri);
        }
        #endregion

        #region GetImageBase64StringAsync
        /// <summary>
        /// GetImageBase64StringAsync
        /// </summary>
        /// <param name="path"></param>
        /// <param name="size"></param>
        /// <param name="quality"></param>
        /// <returns></returns>
        private async Task<string> GetImageBase64StringAsync(string path, Size? size = null, int quality = 100)
        {
            // Returns null for an empty path and for any download or image failure. Callers treat
            // null as no image and fall back to other sources.
            if (path.HasVal())
            {
                var fileName = path.ImageAbsoluteUri();
                try
                {
                    return ConvertToImageBase64String(await GetFileBytesAsync(fileName), size, quality);
                }
                catch
                {
                    // ignore
                }
            }

            return null;
        }

        private string ConvertToImageBase64String(byte[] srcBytes, Size? size = null, int quality = 100)
        {
            byte[] bytes = null;

            // Without a size, Size.Empty is passed to Zoom together with true.
            if (!size.HasValue)
            {
                size = Size.Empty;
            }

            using (var img = srcBytes.Zoom(size.Value, true))
            {
                // Every image is re-encoded as JPEG at the given quality, 100 by default, whatever
                // its source format.
                bytes = img.ToBytes(System.Drawing.Imaging.ImageFormat.Jpeg, quality);
            }

            // Yields a data URI with a JPEG media type prefix, or an empty string when encoding
            // produced no bytes.
            return bytes.HasVal() ? "data:image/jpeg;base64," + Convert.ToBase64String(bytes) : string.Empty;
        }

        /// <summary>
        /// 异步获取文件。
        /// </summary>
        /// <param name="url">文件地址。</param>
        /// <param name="cancellationToken">撤消操作时发出信号。</param>
        /// <returns></returns>
        private async Task<byte[]> GetFileBytesAsync(string url, CancellationToken cancellationToken = default)
        {
            // Downloads through the separate "Image" client, which never receives the token header
            // that API calls add.
            using var client = _clientFactory.CreateClient("Image");
            return await client.GetByteArrayAsync(url);
        }
        #endregion

        #endregion
    }
}
