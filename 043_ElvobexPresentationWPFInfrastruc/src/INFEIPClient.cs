/*
 * Declares a client contract with two parameterless methods, Initialize and SampleCommand, both
 * returning nothing.
 */
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.Events;
using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public interface INFEIPClient
    {
        void Initialize();
        void SampleCommand();
    }

}
