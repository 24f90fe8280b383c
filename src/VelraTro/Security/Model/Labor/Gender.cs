namespace VelraTro.Security.Model.Labor
{
    /// <summary>
    /// 性别
    /// </summary>
    public enum Gender
    {
        Male,
        Female,
    }
}
