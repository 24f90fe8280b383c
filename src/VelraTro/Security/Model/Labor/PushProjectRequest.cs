/*
 * A project given as its list of participating corps, each a sync item with its own OutId.
 */
using System.Collections.Generic;

namespace VelraTro.Security.Model.Labor
{
    /// <summary>
    /// 项目及其参建单位
    /// </summary>
    public class PushProjectRequest
    {
        public IEnumerable<ProjectCorp> Corps { get; set; }
    }
}
