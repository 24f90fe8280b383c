namespace VelraTro.Security.Model
{
    /// <summary>
    /// The outcome of sending one item upstream.
    /// </summary>
    public class UpstreamResult
    {
        /// <summary>The sync record's id.</summary>
        public long Id { get; set; }

        /// <summary>The item's id.</summary>
        public long ItemId { get; set; }

        public string Code { get; set; }

        public bool IsSuccessful { get; set; }

        public string Message { get; set; }

        public SyncItemType ItemType { get; set; }

        public string ProviderName { get; set; }
    }
}
