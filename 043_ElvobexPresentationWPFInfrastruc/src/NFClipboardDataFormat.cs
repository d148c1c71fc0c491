using System;
using System.Collections.Generic;
using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// What a copy or cut puts on the clipboard: the source engine, repository and project, and
    /// the ids and types of the copied nodes. Serializable, as the clipboard stores it.
    /// </summary>
    [Serializable]
    public class NFClipboardDataFormat
    {
        public string SourceEnginePostfix { get; set; }

        public Guid SourceRepositoryGuid { get; set; }

        public Guid SourceProjectGuid { get; set; }

        public bool AsLinks { get; set; }

        public bool Cut { get; set; }

        public List<Guid> SourceNodeGuidList { get; } = new List<Guid>();

        public List<NFDomainObjectType> SourceNodeTypeList { get; } = new List<NFDomainObjectType>();
    }
}
