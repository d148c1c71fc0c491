/*
 * Declares settable new-tag dialog state, namely a tag item, an Ok flag, the entered name and a
 * window title, plus Initialize.
 */
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.Events;
using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public interface INFItemsController 
    {
        NFTagItem TagItemForDialog { get; set; }
        bool NewTagOk { get; set; }
        string NewTagName { get; set; }
        string NewTagWindowTitle { get; set; }

        void Initialize();
    }
}
