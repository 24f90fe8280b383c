/*
 * Drives the real-name service against the Upstream object registered into the provider, which
 * records each HTTP post with its JSON body and replies through a replaceable Answer function. A
 * CapRecorder keeps the sync-result events the service raises. Tests check the order and content
 * of posts, the OutIds written back onto the request objects and the recorded events. They also
 * check which failures return false and which throw FailException. xUnit makes a new instance for
 * each test, so posts and events start empty every time.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using VelraTro.Security.Model;
using VelraTro.Security.Model.Labor;
using VelraTro.Security.Upstream.Abstractions;
using Xunit;

namespace VelraTro.Security.Upstream.RENDALIX.Tests
{
    public class RealNameServiceTests
    {
        private const string JpegPrefix = "data:image/jpeg;base64,";

        /// <summary>
        /// OrgOutId holds a project number and a token separated by a colon; the tests expect
        /// "P001" in the project fields and "tk-1" in the ToKen header.
        /// </summary>
        private readonly AuthInfo _auth = new AuthInfo { EndPoint = "http://localhost:8080", OrgOutId = "P001:tk-1" };
        private readonly Upstream _upstream = new Upstream();
        private readonly CapRecorder _cap = new CapRecorder();
        private readonly IUpstreamRealNameService _service;

        public RealNameServiceTests()
        {
            // Passing _upstream.Register as the configure step lets it add its services before the
            // provider is built, and _cap takes the place of ICapPublisher.
            _service = Provider.Build(_cap, _upstream.Register).GetRequiredService<IUpstreamRealNameService>();
        }

        /// <summary>
        /// SyncId is ten times Id, and the ID number ends in Id padded to four digits, so Worker(1,
        /// …) has SyncId 10 and number 440101199001010001. Each worker gets its own Team object
        /// with equal values.
        /// </summary>
        private static PushPersonnelRequest Worker(long id, int identityType, string position, string photograph = null)
        {
            return new PushPersonnelRequest
            {
                Id = id, SyncId = id * 10, Name = $"worker{id}", IdentityType = identityType, PositionName = position, PhoneNum = "13800000000",
                CorpName = "总包", CorpType = 9, CorpOutId = "corp-9", Status = 2, Mugshot = "m.jpg",
                Team = new Team { Id = 31, SyncId = 310, Name = "钢筋一班" },
                IDCard = new IDCard { IDNum = $"44010119900101{id:0000}", Gender = Gender.Female, Birth = new DateTime(1990, 1, 1), DurationOfValidity = "2015.03.01-2035.03.01", Photograph = photograph },
            };
        }

        private static Size PictureSize(JToken dataUri)
        {
            // The picture must be a JPEG data URI; the prefix is stripped, and the rest is decoded
            // and loaded to read its size.
            Assert.StartsWith(JpegPrefix, (string)dataUri);
            using var image = Image.FromStream(new MemoryStream(Convert.FromBase64String(((string)dataUri).Substring(JpegPrefix.Length))));
            return image.Size;
        }

        [Fact]
        public async Task ProjectPostsTheGeneralContractorFirstAndRecordsEachCorp()
        {
            var sub = new ProjectCorp { Id = 11, SyncId = 110, CorpName = "劳务", CorpType = 6 };
            var general = new ProjectCorp { Id = 10, SyncId = 100, CorpName = "总包", CorpType = 9 };

            // The subcontractor comes first in the array, yet the general contractor is still
            // posted first.
            var result = await _service.PushProjectAsync(new[] { new PushProjectRequest { Corps = new[] { sub, general } } }, _auth);

            Assert.True(result);
            var (request, body) = _upstream.Posts[0];
            Assert.Equal("https://localhost/api/lms-open/upload/org", request.RequestUri.ToString());
            Assert.Equal("tk-1", request.Headers.GetValues("ToKen").Single());
            // Corps go out with org_type "1" and the project number taken from OrgOutId.
            Assert.Equal(("总包", "GENERAL_CONTRACT", "1", "P001"), ((string)body["org_name"], (string)body["company_type"], (string)body["org_type"], (string)body["project_no"]));
            Assert.Equal("LABOR_SUBCONTRACT", (string)_upstream.Posts[1].Body["company_type"]);
            // OutIds from the replies are written back onto the source corps in the order they
            // were posted.
            Assert.Equal(("id1", "id2"), (general.OutId, sub.OutId));
            var events = _cap.Events.Select(e => (e.Name, Content: JObject.FromObject(e.Content))).ToList();
            Assert.All(events, e => Assert.Equal(BaseRealNameService.SyncResultEventName, e.Name));
            // There is one event per corp, and its Result Id is the corp's SyncId (100, 110), not
            // its Id.
            Assert.Equal(new[] { (100L, true, "id1"), (110L, true, "id2") },
                events.Select(e => ((long)e.Content["Result"]["Id"], (bool)e.Content["Result"]["IsSuccessful"], (string)e.Content["OutId"])));
        }

        [Fact]
        public async Task ARefusedCorpStopsTheRest()
        {
            _upstream.Answer = body => Upstream.Reply(false, "单位已存在");
            var general = new ProjectCorp { Id = 10, SyncId = 100, CorpType = 9 };

            // The general contractor's refusal ends the push, so the second corp is never posted.
            var result = await _service.PushProjectAsync(new[] { new PushProjectRequest { Corps = new[] { general, new ProjectCorp { CorpType = 6 } } } }, _auth);

            Assert.False(result);
            Assert.Single(_upstream.Posts);
            // A refused corp keeps a null OutId. Its event carries the upstream message and the
            // corp's Id 10 as ItemId.
            Assert.Null(general.OutId);
            var recorded = JObject.FromObject(Assert.Single(_cap.Events).Content)["Result"];
            Assert.Equal((false, "单位已存在", 10L), ((bool)recorded["IsSuccessful"], (string)recorded["Message"], (long)recorded["ItemId"]));
        }

        [Fact]
        public async Task AnEmptyAnswerFailsTheCorpAndIsRecorded()
        {
            // A 200 reply with no body.
            _upstream.Answer = body => new HttpResponseMessage(HttpStatusCode.OK);

            var result = await _service.PushProjectAsync(new[] { new PushProjectRequest { Corps = new[] { new ProjectCorp { Id = 10, CorpType = 9 } } } }, _auth);

            Assert.False(result);
            var recorded = JObject.FromObject(Assert.Single(_cap.Events).Content)["Result"];
            // An empty reply counts as a failure with code "00001" and is still recorded as an
            // event.
            Assert.Equal((false, "00001", 10L), ((bool)recorded["IsSuccessful"], (string)recorded["Code"], (long)recorded["ItemId"]));
        }

        [Fact]
        public async Task PersonnelPostsTheTeamOnceThenEachWorkerWithPhotos()
        {
            var worker = Worker(1, 2, "钢筋工");
            var manager = Worker(2, 1, "项目经理", photograph: "card.jpg");

            var result = await _service.PushPersonnelAsync(new[] { worker, manager }, _auth);

            Assert.True(result);
            // Both workers carry teams with the same values, yet the team is posted only once,
            // before the two labor posts.
            Assert.Equal(new[] { "org", "labor", "labor" }, _upstream.Posts.Select(p => p.Request.RequestUri.Segments.Last()));
            var team = _upstream.Posts[0].Body;
            // A team goes out as org_type "2", with its corp's OutId as parent_id.
            Assert.Equal(("钢筋一班", "2", "corp-9", "P001"), ((string)team["org_name"], (string)team["org_type"], (string)team["parent_id"], (string)team["project_no"]));
            // Both Team objects receive the single team reply id1, and the workers get id2 and id3
            // in order.
            Assert.Equal(("id1", "id1", "id2", "id3"), (worker.Team.OutId, manager.Team.OutId, worker.OutId, manager.OutId));
            // One event per successful post: the team and the two workers.
            Assert.Equal(3, _cap.Events.Count);

            var first = _upstream.Posts[1].Body;
            Assert.Equal(("L", "GZ_GJG", "440101199001010001", "F", "2015-03-01", "2035-03-01", "P001"),
                ((string)first["memberType"], (string)first["workKindCode"], (string)first["cardNo"], (string)first["sex"], (string)first["validityStart"], (string)first["validityEnd"], (string)first["projectId"]));
            // The avatar arrives as a 200×300 JPEG. With no card photograph, the card avatar is
            // 107×160, and the same picture fills the card front and back fields.
            Assert.Equal(new Size(200, 300), PictureSize(first["avatarBase64"]));
            Assert.Equal(new Size(107, 160), PictureSize(first["cardAvatarBase64"]));
            Assert.Equal(first["cardAvatarBase64"], first["cardFrontBase64"]);
            Assert.Equal(first["cardAvatarBase64"], first["cardEndBase64"]);

            var second = _upstream.Posts[2].Body;
            Assert.Equal(("M", "P_XMJL"), ((string)second["memberType"], (string)second["jobCode"]));
            // With a card photograph set, the card avatar is 200×300 instead.
            Assert.Equal(new Size(200, 300), PictureSize(second["cardAvatarBase64"]));
        }

        [Fact]
        public async Task AWorkerWhoseTeamIsRefusedIsNotSent()
        {
            _upstream.Answer = body => Upstream.Reply(false, "单位不存在");

            // Every post is refused, so the first team post already fails.
            var result = await _service.PushPersonnelAsync(new[] { Worker(1, 2, "木工"), Worker(2, 2, "木工") }, _auth);

            Assert.False(result);
            // The refused team stops both workers, so only the org post is made.
            Assert.Equal("org", Assert.Single(_upstream.Posts).Request.RequestUri.Segments.Last());
        }

        [Fact]
        public async Task DeviceIsBoundOrTheRefusalThrows()
        {
            var device = new BindDeviceRequest { Channel = "FACE-01", InOrOut = 2 };

            Assert.True(await _service.BindDeviceAsync(device, _auth));
            _upstream.Answer = body => Upstream.Reply(false, "设备已绑定");
            // Unlike corp pushes, which return false, a refused binding throws FailException
            // carrying the upstream message.
            var refusal = await Assert.ThrowsAsync<FailException>(() => _service.BindDeviceAsync(device, _auth));

            var body = _upstream.Posts[0].Body;
            // InOrOut 2 goes out as channel type "0", as in MappingTests.
            Assert.Equal(("FACE-01", "0", "P001"), ((string)body["deviceCode"], (string)body["channelType"], (string)body["projectId"]));
            Assert.Equal("设备已绑定", refusal.Message);
        }

        [Fact]
        public async Task AttendanceIsSentWithItsPhotoOrTheRefusalThrows()
        {
            var punch = new AttendanceItem { Sn = "FACE-01", IDNum = "440101199001010001", Time = new DateTime(2024, 5, 1, 7, 58, 31), FileData = Upstream.Photo };

            Assert.True(await _service.PushAttendAsync(punch, _auth));
            _upstream.Answer = body => Upstream.Reply(false, "人员不存在");
            var refusal = await Assert.ThrowsAsync<FailException>(() => _service.PushAttendAsync(punch, _auth));

            var body = _upstream.Posts[0].Body;
            // The attendance time is sent as local yyyy-MM-dd HH:mm:ss, and the photo from
            // FileData as a 200×300 JPEG.
            Assert.Equal(("FACE-01", "440101199001010001", "2024-05-01 07:58:31", "P001"), ((string)body["machin_code"], (string)body["idcard"], (string)body["record_time"], (string)body["project_no"]));
            Assert.Equal(new Size(200, 300), PictureSize(body["image"]));
            Assert.Equal("人员不存在", refusal.Message);
        }

        [Fact]
        public async Task AnOrgOutIdThatIsNotProjectAndTokenSendsNothing()
        {
            // Three colon-separated parts instead of project number and token.
            var auth = new AuthInfo { EndPoint = _auth.EndPoint, OrgOutId = "P001:a:b" };

            Assert.True(await _service.PushProjectAsync(new[] { new PushProjectRequest { Corps = new[] { new ProjectCorp { CorpType = 9 } } } }, auth));
            Assert.True(await _service.BindDeviceAsync(new BindDeviceRequest { Channel = "FACE-01" }, auth));
            // With such an OrgOutId, both calls return true without making any post.
            Assert.Empty(_upstream.Posts);
        }

        [Fact]
        public async Task AnUnavailableUpstreamIsTriedAgain()
        {
            // The first post gets 503 Service Unavailable, and a null from Answer lets the second
            // post succeed.
            _upstream.Answer = body => _upstream.Posts.Count == 1 ? new HttpResponseMessage(HttpStatusCode.ServiceUnavailable) : null;

            Assert.True(await _service.BindDeviceAsync(new BindDeviceRequest { Channel = "FACE-01" }, _auth));
            // The service posted once more after the 503 and reported success.
            Assert.Equal(2, _upstream.Posts.Count);
        }
    }
}
