/*
 * Pushes hoist readings and trips through the lifter service to the shared Broker and checks the
 * JSON data points on each hoist's topic. Each test uses its own hoist ids, so topics never
 * overlap between tests sharing the broker.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using VelraTro.Security.Model;
using VelraTro.Security.Upstream.Abstractions;
using Xunit;

namespace VelraTro.Security.Upstream.RENDALIX.Tests
{
    public class LifterServiceTests : IClassFixture<Broker>
    {
        private readonly Broker _broker;
        private readonly IUpstreamLifterService _service;

        public LifterServiceTests(Broker broker)
        {
            _broker = broker;
            // Each test instance builds its own provider; only the broker is shared.
            _service = Provider.Build().GetRequiredService<IUpstreamLifterService>();
        }

        [Fact]
        public async Task HoistReadingCarriesDoorStatesAndAlarms()
        {
            var time = new DateTime(2024, 5, 1, 8, 0, 0);
            var alarmed = await _broker.ReceiveAsync("dev/elevator/H1/rtdata", () => _service.PushRealtimeAsync(
                new PushLiferItemRequest { OutId = "H1", Channel = "1", Time = time, DoorState = LifterDoorState.Open, Floor = 12, SpeedAlarm = true, WeightAlarm = true }, _broker.Auth));
            var quiet = await _broker.ReceiveAsync("dev/elevator/H2/rtdata", () => _service.PushRealtimeAsync(
                new PushLiferItemRequest { OutId = "H2", Channel = "1", Time = time, DoorState = LifterDoorState.Close }, _broker.Auth));

            // With the tests' zone at UTC+8, local 08:00 on 2024-05-01 goes out as 00:00 UTC, with
            // milliseconds and a Z suffix.
            Assert.Equal(("H1", "2024-05-01T00:00:00.000Z"), ((string)alarmed["from_id"], (string)alarmed["time"]));
            // Door Open gives point 15 the value 1 and Close gives 0. With both alarms set, point
            // 18 is 2 and point 26 is "12,32"; with none they are 1 and "00". Point 24 carries the
            // floor.
            Assert.Equal((1, 2, 12, "12,32"), ((int)Broker.Point(alarmed, 15), (int)Broker.Point(alarmed, 18), (int)Broker.Point(alarmed, 24), (string)Broker.Point(alarmed, 26)));
            Assert.Equal((0, 1, "00"), ((int)Broker.Point(quiet, 15), (int)Broker.Point(quiet, 18), (string)Broker.Point(quiet, 26)));
        }

        [Fact]
        public async Task HoistReadingFailsWhenNoBrokerListens()
        {
            // A free port has no listener, so the push cannot connect; the service reports this as
            // false instead of throwing.
            var auth = new AuthInfo { EndPoint = $"mqtt://127.0.0.1:{Broker.FreePort()}" };

            Assert.False(await _service.PushRealtimeAsync(new PushLiferItemRequest { OutId = "H9", Channel = "1" }, auth));
        }

        [Fact]
        public async Task HoistTripGivesDirectionAndTravelledHeight()
        {
            var up = await _broker.ReceiveAsync("dev/elevator/H3/record", () => _service.PushWorkAsync(
                new PushLiferWorkRequest { OutId = "H3", StartHeight = 3, EndHeight = 42, StartFloor = 1, EndFloor = 14 }, _broker.Auth));
            var down = await _broker.ReceiveAsync("dev/elevator/H4/record", () => _service.PushWorkAsync(
                new PushLiferWorkRequest { OutId = "H4", StartHeight = 42, EndHeight = 3 }, _broker.Auth));

            // The travelled height is 42 − 3 = 39 in both directions. Point 37 is 1 going up and 2
            // going down, and points 46 and 51 carry the start and end floors.
            Assert.Equal((39f, 1, 1, 14), ((float)Broker.Point(up, 36), (int)Broker.Point(up, 37), (int)Broker.Point(up, 46), (int)Broker.Point(up, 51)));
            Assert.Equal((39f, 2), ((float)Broker.Point(down, 36), (int)Broker.Point(down, 37)));
        }
    }
}
