// Stand-in for Prism 4 (not served by any registry): base of behaviors that run a command with a
// parameter when their target control asks for it.
using System;
using System.Windows;
using System.Windows.Input;

namespace Microsoft.Practices.Prism.Commands
{
    public class CommandBehaviorBase<T> where T : UIElement
    {
        private readonly WeakReference _TargetObject;

        public CommandBehaviorBase(T targetObject)
        {
            _TargetObject = new WeakReference(targetObject);
        }

        public ICommand Command { get; set; }

        public object CommandParameter { get; set; }

        protected T TargetObject
        {
            get { return _TargetObject.Target as T; }
        }

        protected virtual void ExecuteCommand()
        {
            if (Command != null && Command.CanExecute(CommandParameter))
                Command.Execute(CommandParameter);
        }
    }
}
