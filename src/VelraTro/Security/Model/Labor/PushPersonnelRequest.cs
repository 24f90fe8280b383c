/*
 * One person to push to the real-name upstream, synced as a Personnel item, carrying their corp,
 * team and identity card; the team is a sync item of its own with a separate OutId.
 */
using System;

namespace VelraTro.Security.Model.Labor
{
    /// <summary>
    /// 人员
    /// </summary>
    public class PushPersonnelRequest : ISyncItem
    {
        public long Id { get; set; }

        public long SyncId { get; set; }

        public string OutId { get; set; }

        public string ProviderName { get; set; }

        /// <summary>
        /// Computed and fixed to Personnel, so deserialising cannot change it.
        /// </summary>
        public SyncItemType ItemType => SyncItemType.Personnel;

        public string Name { get; set; }

        /// <summary>1=管理人员 2=工人</summary>
        public int IdentityType { get; set; }

        public string PhoneNum { get; set; }

        public string CorpName { get; set; }

        public long CorpType { get; set; }

        /// <summary>The corp's id at the upstream.</summary>
        public string CorpOutId { get; set; }

        /// <summary>
        /// The team travels with the person, and its OutId is kept apart from the person's.
        /// </summary>
        public Team Team { get; set; }

        /// <summary>工种或岗位</summary>
        public string PositionName { get; set; }

        public bool IsTeamLeader { get; set; }

        public IDCard IDCard { get; set; }

        public bool HasWorkInsurance { get; set; }

        /// <summary>1=未进场 2=在场 3=退场</summary>
        public int Status { get; set; }

        /// <summary>
        /// Entry and exit are plain DateTimes with no time zone; an unset one stays
        /// DateTime.MinValue.
        /// </summary>
        public DateTime EntryTime { get; set; }

        public DateTime ExitTime { get; set; }

        /// <summary>照片</summary>
        public string Mugshot { get; set; }
    }
}
