/*
 * Maps lifter requests into publish messages and sends them over MQTT using the provider's JSON
 * settings. Realtime readings go to dev/elevator/{OutId}/rtdata and work records to
 * dev/elevator/{OutId}/record. For a work record, Height is the absolute climb and Direction is 1
 * when the end height is above the start, otherwise 2. Each publish uses an MQTTConfig built from
 * the caller's auth, so the shared client reuses one connection per credential set. A result of
 * true means the publish succeeded or there was nothing to send; failures are logged by MQTTClient
 * and return false.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;
using VelraTro.AutoMapper;
using VelraTro.CAP;
using VelraTro.Security.Abstractions;
using VelraTro.Security.Model;
using VelraTro.Security.Upstream.RENDALIX.Request;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Constant = VelraTro.Security.Upstream.RENDALIX.Constant;

namespace VelraTro.Security.Upstream.RENDALIX
{
    /// <summary>人货梯服务 - 博智林</summary>
    [Description("博智林智慧工地开放接口")]
    [Provider(Constant.ProviderName)]
    public class LifterService : BaseLifterService
    {
        /// <summary>
        /// Resolved as a singleton, so every transient instance of this service shares the same
        /// connection cache.
        /// </summary>
        private readonly IMQTTClient _client;
        private readonly ILogger _logger;

        public LifterService(IMQTTClient client, ICapPublisher capPublisher, IWebHostEnvironment env, ILoggerFactory loggerFactory)
            : base(capPublisher, env, loggerFactory)
        {
            // 日志记录器
            _logger = loggerFactory.CreateLogger<LifterService>();

            // 客户端
            _client = client;
        }

        /// <summary>人货梯实时</summary>
        /// <param name="request">请求内容</param>
        /// <param name="auth">认证信息</param>
        /// <param name="cancellationToken">取消</param>
        /// <returns></returns>
        public override async Task<bool> PushRealtimeAsync(PushLiferItemRequest request, AuthInfo auth, CancellationToken cancellationToken = default)
        {
            // The whole request is serialized with default settings and logged at error level
            // before anything is published.
            _logger.LogError($"人货梯实时请求数据：{JsonConvert.SerializeObject(request)}");

            // 构造
            {
                // Status is fixed at 2 and BackStatus at 1. The door state sets SwitchStatus and
                // FrontStatus together: Close gives 0 and 1, Open gives 1 and 2, and any other
                // state gives 1 and 1. Only the X tilt is sent, and Time is copied to both the
                // envelope and the data point.
                var message = new PublishRequest<PublishLiferItemRequest>
                {
                    FromId = request.OutId,
                    Time = request.Time,
                    DataPoint = new PublishLiferItemRequest
                    {
                        Channel = request.Channel,
                        Time = request.Time,
                        Status = 2,
                        SwitchStatus = (request.DoorState == LifterDoorState.Close ? (byte)0 : (byte)1),
                        Weight = (float)request.Weight,
                        FrontStatus = (request.DoorState == LifterDoorState.Open ? (byte)2 : (byte)1),
                        BackStatus = 1,
                        Height = (float)request.Height,
                        Speed = (float)request.Speed,
                        Obliguity = (float)request.ObliguityX,
                        Floor = request.Floor,
                        PeopleCount = request.PeopleCount,
                        Alarms = GetAlarms(request)
                    }
                };

                // 发布
                return await _client.PublishAsync(new MQTTConfig(auth), $"dev/elevator/{request.OutId}/rtdata", message, Constant.Settings, cancellationToken);
            }
        }

        /// <summary>人货梯工作记录</summary>
        /// <param name="request">请求内容</param>
        /// <param name="auth">认证信息</param>
        /// <param name="cancellationToken">取消</param>
        /// <returns></returns>
        public override Task<bool> PushWorkAsync(PushLiferWorkRequest request, AuthInfo auth, CancellationToken cancellationToken = default)
        {
            {
                // 构造
                var message = new PublishRequest<PublishLiferWorkRequest>
                {
                    FromId = request.OutId,
                    Time = request.WorkEndTime,
                    DataPoint = new PublishLiferWorkRequest()
                    {
                        Channel = request.Channel,
                        StartTime = request.WorkStartTime,
                        EndTime = request.WorkEndTime,
                        Weight = (float)request.MaxWeight,
                        PeopleCount = request.PeopleCount,
                        StartHeight = (float)request.StartHeight,
                        EndHeight = (float)request.EndHeight,
                        Height = (float)Math.Abs(request.EndHeight - request.StartHeight),
                        Direction = request.StartHeight < request.EndHeight ? 1 : 2,
                        MaxSpeed = (float)request.MaxSpeed,
                        MaxObliguityX = (float)request.MaxObliguityX,
                        MaxObliguityY = (float)request.MaxObliguityY,
                        Status = 1,
                        SwitchStatus = 0,
                        StartFloor = (byte)request.StartFloor,
                        EndFloor = (byte)request.EndFloor
                    }
                };

                // 发布
                return _client.PublishAsync(new MQTTConfig(auth), $"dev/elevator/{request.OutId}/record", message, Constant.Settings, cancellationToken);
            }
        }

        /// <summary>
        /// Joins one code per raised flag, in a fixed order, with commas. With SpeedAlarm and
        /// WeightPreAlarm set the result is "12,31"; with no flag set it is "00".
        /// </summary>
        private string GetAlarms(PushLiferItemRequest request)
        {
            IList<string> output = new List<string>();
            if (request.SpeedPreAlarm)
            {
                output.Add("11");
            }

            if (request.SpeedAlarm)
            {
                output.Add("12");
            }

            if (request.PeopleCountAlarm)
            {
                output.Add("22");
            }

            if (request.WeightPreAlarm)
            {
                output.Add("31");
            }

            if (request.WeightAlarm)
            {
                output.Add("32");
            }

            if (output.HasVal())
            {
                return string.Join(",", output);
            }
            return "00";
        }
    }
}
