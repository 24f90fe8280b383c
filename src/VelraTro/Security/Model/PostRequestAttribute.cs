using System;

namespace VelraTro.Security.Model
{
    /// <summary>
    /// The path, under EndPointBaseUri, that a request is posted to, and the content type of its body.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PostRequestAttribute : Attribute
    {
        public PostRequestAttribute(string path, string contentType)
        {
            Path = path;
            ContentType = contentType;
        }

        public string Path { get; }

        public string ContentType { get; }
    }
}
