namespace VelraTro.Security.Model
{
    /// <summary>
    /// An upstream's answer.
    /// </summary>
    public abstract class ResponseBase
    {
        /// <summary>获取响应判断是否成功。</summary>
        public abstract bool IsSuccessful { get; }
    }
}
