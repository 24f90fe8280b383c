namespace VelraTro.Security.Model
{
    /// <summary>
    /// 门状态
    /// </summary>
    public enum LifterDoorState
    {
        Close,
        Open,
    }
}
