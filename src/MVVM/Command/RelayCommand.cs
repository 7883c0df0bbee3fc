using System;
using System.Threading;
using System.Windows.Input;
using GalaSoft.MvvmLight.Helpers;
using ZaldeVia.MVVM.Helpers;

namespace ZaldeVia.MVVM.Command
{
    /// <summary>
    /// A command whose sole purpose is to relay its functionality to other
    /// objects by invoking delegates. The default return value for the CanExecute
    /// method is 'true'.
    /// </summary>
    public class RelayCommand : ICommand
    {
        /// <summary>
        /// Delegates are held weakly by default, so an action whose target has been collected is
        /// skipped silently instead of keeping the target alive.
        /// </summary>
        private readonly WeakAction _execute;

        private readonly WeakFunc<bool> _canExecute;

        /// <summary>
        /// nitializes a new instance of the <see cref="RelayCommand" /> class and allows you to set
        /// <see cref="KeepTargetAlive" />.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// <param name="keepTargetAlive">If true, the target of the Action will
        /// be kept as a hard reference, which might cause a memory leak. You should only set this
        /// parameter to true if the action is using closures.</param>
        /// <exception cref="ArgumentNullException">If the execute argument is null.</exception>
        /// <remarks>Use this constructor to ignore the <see cref="INotifyPropertyChanged.PropertyChanged" />
        /// event for the <see cref="CanExecute" /> evaluation.</remarks>
        public RelayCommand(Action execute, bool keepTargetAlive = false)
            : this(execute, null, keepTargetAlive)
        {
        }

        /// <summary>
        /// nitializes a new instance of the <see cref="RelayCommand" /> class and allows you to set
        /// <see cref="KeepTargetAlive" />.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// <param name="canExecute">The execution status logic.</param>
        /// <param name="keepTargetAlive">If true, the target of the Action will
        /// be kept as a hard reference, which might cause a memory leak. You should only set this
        /// parameter to true if the action is using closures.</param>
        /// <exception cref="ArgumentNullException">If the execute argument is null.</exception>
        public RelayCommand(Action execute, Func<bool> canExecute, bool keepTargetAlive = false)
        {
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }

            _execute = new WeakAction(execute, keepTargetAlive);
            if (canExecute != null)
            {
                _canExecute = new WeakFunc<bool>(canExecute, keepTargetAlive);
            }
        }

        /// <summary>
        /// Occurs when changes occur that affect whether the command should execute.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // The handler is added to a local list by a compare-and-swap loop that retries until
            // no other thread has replaced the list in between, and is also passed to
            // CommandManager.RequerySuggested.
            add
            {
                // Without a canExecute delegate the command is always enabled, so subscriptions
                // are ignored.
                if (_canExecute != null)
                {
                    EventHandler handlerOld;
                    EventHandler handlerNew = _requerySuggestedLocal;
                    do
                    {
                        handlerOld = handlerNew;
                        EventHandler handlerNew2 = (EventHandler)Delegate.Combine(handlerOld, value);
                        handlerNew = Interlocked.CompareExchange(ref _requerySuggestedLocal, handlerNew2, handlerOld);
                    }
                    while (handlerNew != handlerOld);
                    CommandManager.RequerySuggested += value;
                }
            }

            remove
            {
                if (_canExecute != null)
                {
                    EventHandler handlerOld;
                    EventHandler handlerNew = _requerySuggestedLocal;
                    do
                    {
                        handlerOld = handlerNew;
                        EventHandler handlerNew2 = (EventHandler)Delegate.Remove(handlerOld, value);
                        handlerNew = Interlocked.CompareExchange(ref _requerySuggestedLocal, handlerNew2, handlerOld);
                    }
                    while (handlerNew != handlerOld);
                    CommandManager.RequerySuggested -= value;
                }
            }
        }

        private EventHandler _requerySuggestedLocal;
        public void RaiseCanExecuteChanged()
        {
            // Asks WPF to requery every command, not only this one.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Defines the method that determines whether the command can execute in its current state
        /// </summary>
        /// <param name="parameter">This parameter will always be ignored.</param>
        /// <returns>true if this command can be executed; otherwise, false.</returns>
        public bool CanExecute(object parameter)
        {
            // A collected non-static canExecute target counts as disabled.
            return _canExecute == null || ((_canExecute.IsStatic || _canExecute.IsAlive) && _canExecute.Execute());
        }

        /// <summary>
        /// Defines the method to be called when the command is invoked.
        /// </summary>
        /// <param name="parameter">This parameter will always be ignored.</param>
        public virtual void Execute(object parameter)
        {
            // Execute checks CanExecute again, so a call from code while disabled does nothing.
            if (CanExecute(parameter)
                && _execute != null
                && (_execute.IsStatic || _execute.IsAlive))
            {
                _execute.Execute();
            }
        }
    }
}
