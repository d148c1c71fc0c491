/*
 * Declares a contract whose only member is a parameterless, result-free Initialize method.
 */
using System.Windows;
using System.Windows.Controls;

namespace Elvobex.Presentation.WPF.Shell.Interface
{
    public interface IHttpMessageProcessor
    {
        void Initialize();
    }
}
