/*
 * Declares settable select-object dialog data, namely the info passed in, the selected node infos
 * and an Ok flag, plus Initialize.
 */
using System.Collections.Generic;
using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public interface INFInfrastructureController
    {
        NFSelectObjectInfo SelectObjectInfoForDialog { get; set; }
        IList<NFNodeInfo> SelectedObjectsNodeInfos { get; set; }
        bool SelectObjectDialogOk { get; set; }

        void Initialize();
    }
}
