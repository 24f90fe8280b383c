namespace VelraTro.Security.Model
{
    /// <summary>
    /// The kind of item that is synced upstream.
    /// </summary>
    public enum SyncItemType
    {
        /// <summary>参建单位</summary>
        Corp,

        /// <summary>班组</summary>
        Team,

        /// <summary>人员</summary>
        Personnel,

        /// <summary>车辆数据</summary>
        VehicleData,
    }
}
