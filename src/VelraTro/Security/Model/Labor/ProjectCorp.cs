/*
 * One participating corp of a project, synced upstream as a Corp item, with OutId holding the id
 * the upstream gave it.
 */
namespace VelraTro.Security.Model.Labor
{
    /// <summary>
    /// 参建单位
    /// </summary>
    public class ProjectCorp : ISyncItem
    {
        public long Id { get; set; }

        public long SyncId { get; set; }

        public string OutId { get; set; }

        public string ProviderName { get; set; }

        /// <summary>
        /// Computed and fixed to Corp, so input cannot set it.
        /// </summary>
        public SyncItemType ItemType => SyncItemType.Corp;

        public string CorpName { get; set; }

        /// <summary>统一社会信用代码</summary>
        public string CorpCode { get; set; }

        /// <summary>单位类型: 9=总包</summary>
        public long CorpType { get; set; }
    }
}
