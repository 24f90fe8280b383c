namespace VelraTro.Security.Model
{
    /// <summary>
    /// An upstream's address and credentials for one organisation.
    /// </summary>
    public class AuthInfo
    {
        /// <summary>服务地址</summary>
        public string EndPoint { get; set; }

        public string AppKey { get; set; }

        public string AppSecret { get; set; }

        /// <summary>The organisation's id at the upstream.</summary>
        public string OrgOutId { get; set; }
    }
}
