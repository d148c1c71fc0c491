/*
 * Gives callers a way to close this view through one method, without referencing the view's
 * concrete type.
 */
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.Events;
using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public interface INFCreateOpenUserProjectView
    {
        void Close();
    }
}
