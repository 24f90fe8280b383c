/*
 * Holds MQTT connection settings built from auth info: the endpoint becomes the server URI, and
 * the app key and secret become the credentials.
 */
using VelraTro.Security.Model;

namespace VelraTro.Security.Upstream.RENDALIX
{
    public class MQTTConfig
    {
        public int Timeout { get; set; } = 15000;

        public int KeepAlive { get; set; } = 600;

        /// <summary>
        /// Used as the prefix of the MQTT client id; MQTTClient appends a GUID to it.
        /// </summary>
        public string ClientId { get; set; } = "RenneVikMQTTClient";

        public MQTTConfig(AuthInfo auth)
        {
            Server = auth.EndPoint;
            UserName = auth.AppKey;
            Password = auth.AppSecret;
        }

        public string Name { get; set; }

        /// <summary>地址</summary>
        public string Server { get; set; }

        /// <summary>账号</summary>
        public string UserName { get; set; }

        /// <summary>密码</summary>
        public string Password { get; set; }
    }
}
