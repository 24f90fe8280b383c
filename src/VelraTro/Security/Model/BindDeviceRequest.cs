namespace VelraTro.Security.Model
{
    /// <summary>
    /// 通道绑定
    /// </summary>
    public class BindDeviceRequest
    {
        public string Channel { get; set; }

        /// <summary>1=进 2=出</summary>
        public int InOrOut { get; set; }
    }
}
