/*
 * Forwards parking-gate events to an upstream platform over MQTT. Each vehicle passage record is
 * mapped into a PublishRequest envelope and published on a per-device realtime topic. Each channel
 * status change is published on a per-device status topic. The device's OutId both names the topic
 * and fills the envelope's FromId. Two private lookups turn the plate colour code into a name
 * prefix and a license type. Every publish builds its broker settings fresh from the AuthInfo
 * passed in, and channel binding reports success without any call.
 */
using VelraTro.Security.Model;
using VelraTro.Security.Upstream.RENDALIX.Request;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Logging;
using MQTTnet;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace VelraTro.Security.Upstream.RENDALIX
{
    /// <summary>
    /// 园区服务
    /// </summary>
    [Description("博智林智慧工地")]
    [Provider(Constant.ProviderName)]
    public class ParkService : IUpstreamParkService
    {
        /// <summary>
        /// Shared MQTT client; it keeps no per-call settings, because each publish passes a new
        /// MQTTConfig built from the caller's AuthInfo.
        /// </summary>
        private readonly IMQTTClient _client;

        private readonly ILogger _logger;

        private readonly IWebHostEnvironment _env;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="client"></param>
        /// <param name="logger"></param>
        /// <param name="env"></param>
        public ParkService(IMQTTClient client, ILogger<ParkService> logger, IWebHostEnvironment env)
        {
            this._logger = logger;
            this._env = env;
            this._client = client;
        }

        #region 设备绑定

        /// <summary>
        /// 通道绑定
        /// </summary>
        /// <param name="request">绑定请求数据</param>
        /// <param name="auth">上游鉴权</param>
        /// <param name="cancellationToken">撤消操作时发出信号。</param>
        /// <returns></returns>
        public Task<bool> BindDeviceAsync(BindDeviceRequest request, AuthInfo auth, CancellationToken cancellationToken = default)
        {
            // Completes synchronously with true without reading its arguments or touching the
            // broker, so binding never fails for this provider.
            return Task.FromResult(true);
        }

        #endregion

        #region 同步车辆数据

        /// <summary>
        /// 同步车辆数据
        /// </summary>
        /// <param name="request">车辆数据</param>
        /// <param name="auth">上游鉴权</param>
        /// <param name="cancellationToken">撤消操作时发出信号。</param>
        /// <returns></returns>
        public async Task<UpstreamResult> PushVehicleAsync(PushVehicleItemRequest request, AuthInfo auth, CancellationToken cancellationToken = default)
        {
            _logger.LogError($"车辆实时请求数据：{JsonConvert.SerializeObject(request)}");
            // The lift time stamps both the envelope and the data point, and the passage status in
            // the data point is fixed at 2.
            var message = new PublishRequest<PublishVehicleItemRequest>
            {
                FromId = request.OutId,
                Time = request.LiftTime,
                DataPoint = new PublishVehicleItemRequest
                {
                    Channel = request.Channel,
                    Time = request.LiftTime,
                    Status = 2,
                    License = $"{GetColorName(request.Color)}{request.License}",
                    LicenseType = GetLicenseType(request.Color),
                    Color = $"{GetColorName(request.Color)}色车牌",
                    Direction = request.InOrOut == 1 ? 1 : 0,
                    Way = request.LiftType,
                    BigImage = request.VehicleBodyName?.ImageAbsoluteUri(),
                    SmallImage = request.VehicleHeadName?.ImageAbsoluteUri(),
                    FullImage = request.VehicleBodyName?.ImageAbsoluteUri(),
                },
            };

            // Topic is dev/vehicle/{OutId}/rtdata; the boolean returned by the publish is the only
            // failure signal.
            var result = await _client.PublishAsync(new MQTTConfig(auth), $"dev/vehicle/{request.OutId}/rtdata", message, null, cancellationToken);

            // Code is "00000" even when publishing fails, so callers must read IsSuccessful and
            // Message for the outcome.
            return new UpstreamResult
            {
                Code = "00000",
                ItemId = request.Id,
                ItemType = SyncItemType.VehicleData,
                IsSuccessful = result,
                Message = result ? "请求成功" : "请求失败",
            };
        }

        #endregion

        #region 状态推送

        /// <summary>
        /// 状态推送
        /// </summary>
        /// <param name="request">状态推送</param>
        /// <param name="auth">上游鉴权</param>
        /// <param name="cancellationToken">撤消操作时发出信号。</param>
        /// <returns></returns>
        public async Task<bool> UpdateStatusAsync(PushParkStatusRequest request, AuthInfo auth, CancellationToken cancellationToken = default)
        {
            var message = new PublishRequest<PublishVehicleStatusRequest>
            {
                FromId = request.OutId,
                Time = request.UpdateTime,
                DataPoint = new PublishVehicleStatusRequest
                {
                    Channel = request.Channel,
                    Time = request.UpdateTime,
                    Name = request.Channel,
                    Mode = 2,
                    Status = request.Status == 1 ? 2 : 1
                }
            };

            // Published on dev/vehicle/{OutId}/status; the broker result is returned as is,
            // without an UpstreamResult.
            return await _client.PublishAsync(new MQTTConfig(auth), $"dev/vehicle/{request.OutId}/status", message, null, cancellationToken);
        }

        #endregion

        #region private

        #region GetColorName
        /// <summary>
        /// 车牌颜色名称
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        private string GetColorName(int color)
        {
            // Codes 1 to 5 map to one character each. Any other code gives an empty string, which
            // PushVehicleAsync concatenates without checks.
            switch (color)
            {
                case 1:
                    return "蓝";
                case 2:
                    return "黄";
                case 3:
                    return "白";
                case 4:
                    return "黑";
                case 5:
                    return "绿";
                default:
                    return string.Empty;
            }
        }
        #endregion

        #region GetLicenseType
        /// <summary>
        /// GetLicenseType
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        private int GetLicenseType(int color)
        {
            // Only colours 1, 2 and 4 have a license type (1, 3 and 2). Codes 3, 5 and unknown
            // ones yield 0, so white and green plates get a colour name but type 0.
            switch (color)
            {
                case 1:
                    return 1;
                case 2:
                    return 3;
                case 4:
                    return 2;
                default:
                    return 0;
            }
        }

        #endregion

        #endregion
    }
}
