/*
 * Sends vehicle events, gate status and gate bindings through the park service to the shared
 * Broker. It checks the data points published on each gate's topic and the results returned. Gate
 * ids differ between tests so that topics on the shared broker don't mix.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using VelraTro.Security.Model;
using Xunit;

namespace VelraTro.Security.Upstream.RENDALIX.Tests
{
    public class ParkServiceTests : IClassFixture<Broker>
    {
        private readonly Broker _broker;
        private readonly IUpstreamParkService _service;

        public ParkServiceTests(Broker broker)
        {
            _broker = broker;
            _service = Provider.Build().GetRequiredService<IUpstreamParkService>();
        }

        [Fact]
        public async Task VehicleEventCarriesTheColouredLicence()
        {
            UpstreamResult result = null;
            // The async lambda stores the service's result while ReceiveAsync waits for the
            // message, so both can be checked.
            var message = await _broker.ReceiveAsync("dev/vehicle/G1/rtdata", async () => result = await _service.PushVehicleAsync(
                new PushVehicleItemRequest { Id = 501, OutId = "G1", Channel = "1", License = "粤A12345", Color = 2, InOrOut = 1, LiftTime = DateTime.Now }, _broker.Auth));

            // Color 2 prefixes the licence in point 8 with "黄", sets point 9 to 3 and puts the
            // colour's name in point 10. InOrOut goes out as point 11.
            Assert.Equal(("黄粤A12345", 3, "黄色车牌", 1), ((string)Broker.Point(message, 8), (int)Broker.Point(message, 9), (string)Broker.Point(message, 10), (int)Broker.Point(message, 11)));
            // The result carries the request's Id as ItemId, so a caller can match it to the
            // vehicle record.
            Assert.Equal((501L, SyncItemType.VehicleData, true, "请求成功"), (result.ItemId, result.ItemType, result.IsSuccessful, result.Message));
        }

        [Fact]
        public async Task VehicleEventFailsWhenNoBrokerListens()
        {
            var auth = new AuthInfo { EndPoint = $"mqtt://127.0.0.1:{Broker.FreePort()}" };

            // Nothing listens on a free port. The failure comes back as an unsuccessful result
            // that still carries Id 7, not as an exception.
            var result = await _service.PushVehicleAsync(new PushVehicleItemRequest { Id = 7, OutId = "G9", License = "粤A1" }, auth);

            Assert.Equal((7L, false, "请求失败"), (result.ItemId, result.IsSuccessful, result.Message));
        }

        [Fact]
        public async Task GateStatusOneIsSentAsTwoAndAnyOtherAsOne()
        {
            var online = await _broker.ReceiveAsync("dev/vehicle/G2/status", () => _service.UpdateStatusAsync(
                new PushParkStatusRequest { OutId = "G2", Channel = "1", Status = 1 }, _broker.Auth));
            var offline = await _broker.ReceiveAsync("dev/vehicle/G3/status", () => _service.UpdateStatusAsync(
                new PushParkStatusRequest { OutId = "G3", Channel = "1", Status = 0 }, _broker.Auth));

            // Status 1 goes out as 2, and status 0 as 1, in point 7.
            Assert.Equal((2, 1), ((int)Broker.Point(online, 7), (int)Broker.Point(offline, 7)));
        }

        [Fact]
        public async Task BindingAGateAnswersTrue()
        {
            // Only the returned value is checked; no message is awaited on the broker.
            Assert.True(await _service.BindDeviceAsync(new BindDeviceRequest { Channel = "1", InOrOut = 1 }, _broker.Auth));
        }
    }
}
