// Stand-in for Prism 4 (not served by any registry): ICommand over an execute and an optional
// can-execute delegate, with RaiseCanExecuteChanged for the views bound to it.
using System;
using System.Windows.Input;

namespace Microsoft.Practices.Prism.Commands
{
    public abstract class DelegateCommandBase : ICommand
    {
        private readonly Action<object> _Execute;
        private readonly Func<object, bool> _CanExecute;

        protected DelegateCommandBase(Action<object> executeMethod, Func<object, bool> canExecuteMethod)
        {
            if (executeMethod == null)
                throw new ArgumentNullException(nameof(executeMethod));
            _Execute = executeMethod;
            _CanExecute = canExecuteMethod;
        }

        /// <summary>
        /// A plain event holds every handler strongly, so bound controls stay referenced by the
        /// command; Prism's DelegateCommandBase keeps CanExecuteChanged handlers by weak reference.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        public bool CanExecute(object parameter)
        {
            return _CanExecute == null || _CanExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _Execute(parameter);
        }
    }

    public class DelegateCommand : DelegateCommandBase
    {
        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod = null)
            : base(o => executeMethod(), canExecuteMethod == null ? (Func<object, bool>)null : o => canExecuteMethod())
        {
            if (executeMethod == null)
                throw new ArgumentNullException(nameof(executeMethod));
        }
    }

    public class DelegateCommand<T> : DelegateCommandBase
    {
        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod = null)
            : base(o => executeMethod((T)o), canExecuteMethod == null ? (Func<object, bool>)null : o => canExecuteMethod((T)o))
        {
            if (executeMethod == null)
                throw new ArgumentNullException(nameof(executeMethod));
        }
    }
}
