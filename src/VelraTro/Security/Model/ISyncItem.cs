namespace VelraTro.Security.Model
{
    /// <summary>
    /// An item that is synced upstream; OutId holds the id that the upstream gave it.
    /// </summary>
    public interface ISyncItem
    {
        string OutId { get; set; }

        long SyncId { get; }

        long Id { get; }

        SyncItemType ItemType { get; }

        string ProviderName { get; }
    }
}
