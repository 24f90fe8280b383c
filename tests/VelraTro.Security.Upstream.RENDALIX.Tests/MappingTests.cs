/*
 * Checks the mappings behind ConvertHelper.Convert from the labor model to the upstream request
 * types for corps, personnel and bound devices. Each test converts a hand-built source and
 * compares the mapped fields, so a changed code table or date format shows up here.
 */
using System;
using VelraTro.Security.Model;
using VelraTro.Security.Model.Labor;
using VelraTro.Security.Upstream.RENDALIX.Request;
using Xunit;

namespace VelraTro.Security.Upstream.RENDALIX.Tests
{
    /// <summary>The maps of AutoMapperConfigure, reached through ConvertHelper once the registration has run.</summary>
    public class MappingTests
    {
        /// <summary>
        /// Building a provider runs the registration that sets up the maps. The provider itself is
        /// dropped, since only that side effect is needed, once, before any test.
        /// </summary>
        static MappingTests() => Provider.Build();

        /// <summary>
        /// The defaults give an on-site worker (status 2) with a dotted validity range and a
        /// 1990-01-01 birth date; each test varies one argument at a time.
        /// </summary>
        private static PublishPersonRequest Person(int identityType, string position, int status = 2, string validity = "2015.03.01-2035.03.01", DateTime? birth = null)
        {
            return ConvertHelper.Convert<PublishPersonRequest>(new PushPersonnelRequest
            {
                Name = "张三",
                IdentityType = identityType,
                PositionName = position,
                Status = status,
                EntryTime = new DateTime(2024, 5, 1, 8, 30, 0),
                ExitTime = new DateTime(2024, 9, 1, 17, 0, 0),
                Team = new Team { Name = "钢筋一班" },
                IDCard = new IDCard { IDNum = "440101199001011234", Gender = Gender.Female, Birth = birth ?? new DateTime(1990, 1, 1), DurationOfValidity = validity },
            });
        }

        [Fact]
        public void CorpTypeNineIsTheGeneralContractorAndAnUnknownTypeASubcontractor()
        {
            var general = ConvertHelper.Convert<PublishCorpRequest>(new ProjectCorp { CorpName = "总包", CorpCode = "91440101", CorpType = 9 });
            // CorpType 3 is expected to map to PROFESSIONAL_SUBCONTRACTING, while type 9 gives
            // GENERAL_CONTRACT.
            var unknown = ConvertHelper.Convert<PublishCorpRequest>(new ProjectCorp { CorpType = 3 });

            Assert.Equal(("总包", "91440101", "GENERAL_CONTRACT"), (general.Name, general.Code, general.Type));
            Assert.Equal("PROFESSIONAL_SUBCONTRACTING", unknown.Type);
        }

        [Fact]
        public void WorkersGetAWorkKindAndManagersAJob()
        {
            var worker = Person(2, "钢筋工");
            var manager = Person(1, "项目经理");
            var unknownTitle = Person(1, "厨师");

            // Identity type 2 gives member type "L" and fills the work-kind pair from the title.
            // Type 1 gives "M" and fills the job pair instead; the other pair stays null in each
            // case.
            Assert.Equal(("L", "GZ_GJG", "钢筋工", null, null), (worker.MemberType, worker.WorkKindCode, worker.WorkKindName, worker.JobCode, worker.JobName));
            Assert.Equal(("M", null, null, "P_XMJL", "项目经理"), (manager.MemberType, manager.WorkKindCode, manager.WorkKindName, manager.JobCode, manager.JobName));
            // A title with no known job code gets a null code and the name "其他".
            Assert.Equal((null, "其他"), (unknownTitle.JobCode, unknownTitle.JobName));
            // Gender.Female becomes "F", and the birth date is written as yyyy-MM-dd.
            Assert.Equal(("钢筋一班", "440101199001011234", "F", "1990-01-01"), (worker.TeamName, worker.CardNo, worker.Sex, worker.Birthday));
        }

        [Fact]
        public void ValidityIsSplitAtItsOneHyphen()
        {
            var split = Person(2, "木工");
            var noHyphen = Person(2, "木工", validity: "长期");

            // "2015.03.01-2035.03.01" is split at the hyphen, and each dotted date becomes
            // "2015-03-01" style. With no hyphen, both ends are empty strings, not null.
            Assert.Equal(("2015-03-01", "2035-03-01"), (split.ValidityStart, split.ValidityEnd));
            Assert.Equal(("", ""), (noHyphen.ValidityStart, noHyphen.ValidityEnd));
        }

        [Fact]
        public void AgeGrowsOnTheBirthday()
        {
            // A birth date exactly 30 years before today gives age 30. One day later, the birthday
            // has not yet come, so the age is 29.
            var birthday = DateTime.Today.AddYears(-30);

            Assert.Equal(29, Person(2, "木工", birth: birthday.AddDays(1)).Age);
            Assert.Equal(30, Person(2, "木工", birth: birthday).Age);
        }

        [Fact]
        public void EntryAndExitTimesGoOutOnlyForTheStatesThatHaveThem()
        {
            var notEntered = Person(2, "木工", status: 1);
            var onSite = Person(2, "木工", status: 2);
            var left = Person(2, "木工", status: 3);

            // Status 1 maps to InState 0 with no times, 2 to InState 1 with only InTime, and 3 to
            // InState 2 with both. Times are written as yyyy-MM-dd HH:mm:ss.
            Assert.Equal((0, null, null), (notEntered.InState, notEntered.InTime, notEntered.OutTime));
            Assert.Equal((1, "2024-05-01 08:30:00", null), (onSite.InState, onSite.InTime, onSite.OutTime));
            Assert.Equal((2, "2024-05-01 08:30:00", "2024-09-01 17:00:00"), (left.InState, left.InTime, left.OutTime));
        }

        [Theory]
        [InlineData(1, "1")]
        [InlineData(2, "0")]
        [InlineData(0, "2")]
        public void ChannelTypeFollowsInOrOut(int inOrOut, string channelType)
        {
            var device = ConvertHelper.Convert<PublishDeviceRequest>(new BindDeviceRequest { Channel = "FACE-01", InOrOut = inOrOut });

            // The channel fills both Code and Name, and the category is "face" in every case.
            // InOrOut 1, 2 and 0 give channel types "1", "0" and "2".
            Assert.Equal(("FACE-01", "FACE-01", "face", channelType), (device.Code, device.Name, device.Category, device.ChannelType));
        }
    }
}
