/*
 * A work team, synced upstream as a Team item under its own OutId.
 */
namespace VelraTro.Security.Model.Labor
{
    /// <summary>
    /// 班组
    /// </summary>
    public class Team : ISyncItem
    {
        public long Id { get; set; }

        public long SyncId { get; set; }

        public string OutId { get; set; }

        public string ProviderName { get; set; }

        /// <summary>
        /// Computed and fixed to Team, so input cannot change it.
        /// </summary>
        public SyncItemType ItemType => SyncItemType.Team;

        public string Name { get; set; }
    }
}
