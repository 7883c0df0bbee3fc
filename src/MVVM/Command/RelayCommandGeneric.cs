using System;
using System.ComponentModel;
using System.Windows.Input;
using GalaSoft.MvvmLight.Helpers;
using ZaldeVia.MVVM.Helpers;

namespace ZaldeVia.MVVM.Command
{
    /// <summary>
    /// A generic command whose sole purpose is to relay its functionality to other
    /// objects by invoking delegates. The default return value for the CanExecute
    /// method is 'true'.
    /// </summary>
    /// <typeparam name="T">The type of the command parameter.</typeparam>
    public class RelayCommand<T> : ICommand
    {
        private readonly WeakAction<T> _execute;

        private readonly WeakFunc<T, bool> _canExecute;

        /// <summary>
        /// Set only by the object constructor, which leaves both delegates null; such a command is
        /// always enabled and Execute never runs anything.
        /// </summary>
        private object v;

        /// <summary>
        /// Initializes a new instance of the <see cref="RelayCommand{T}" /> class and allows you to set
        /// <see cref="KeepTargetAlive" />.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// <param name="keepTargetAlive">If true, the target of the Action will
        /// be kept as a hard reference, which might cause a memory leak. You should only set this
        /// parameter to true if the action is using closures.</param>
        /// <exception cref="ArgumentNullException">If the execute argument is null.</exception>
        /// <remarks>Use this constructor to ignore the <see cref="INotifyPropertyChanged.PropertyChanged" />
        /// event for the <see cref="CanExecute" /> evaluation.</remarks>
        public RelayCommand(Action<T> execute, bool keepTargetAlive = false)
            : this(execute, null, keepTargetAlive)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelayCommand{T}" /> class and allows you to set
        /// <see cref="KeepTargetAlive" />.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// <param name="canExecute">The execution status logic.</param>
        /// <param name="keepTargetAlive">If true, the target of the Action will
        /// be kept as a hard reference, which might cause a memory leak. You should only set this
        /// parameter to true if the action is using closures.</param>
        /// <exception cref="ArgumentNullException">If the execute argument is null.</exception>
        public RelayCommand(Action<T> execute, Func<T, bool> canExecute, bool keepTargetAlive = false)
        {
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }

            _execute = new WeakAction<T>(execute, keepTargetAlive);
            if (canExecute != null)
            {
                _canExecute = new WeakFunc<T, bool>(canExecute, keepTargetAlive);
            }
        }

        public RelayCommand(object v)
        {
            this.v = v;
        }

        /// <summary>
        /// Occurs when changes occur that affect whether the command should execute.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                if (_canExecute != null)
                {
                    CommandManager.RequerySuggested += value;
                }
            }

            remove
            {
                if (_canExecute != null)
                {
                    CommandManager.RequerySuggested -= value;
                }
            }
        }

        /// <summary>
        /// Forces the CanExecute state to be verified. Calls <see cref="CommandManager.InvalidateRequerySuggested" />,
        /// which will force <see cref="CommandManager.RequerySuggested" /> to raise, which will then
        /// query the <see cref="CanExecute" /> method.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Defines the method that determines whether the command can execute in its current state.
        /// </summary>
        /// <param name="parameter">Data used by the command. If the command does not require data to be passed, this object can be set to null.</param>
        /// <returns>true if this command can be executed; otherwise, false.</returns>
        public bool CanExecute(object parameter)
        {
            if (_canExecute == null)
            {
                return true;
            }

            if (_canExecute.IsStatic || _canExecute.IsAlive)
            {
                // A null parameter for a value-type T is passed on as default(T), so an unset int
                // parameter arrives as 0.
                if (parameter == null
                    && typeof(T).IsValueType)
                {
                    return _canExecute.Execute(default(T));
                }

                // A parameter of any other type disables the command instead of throwing on the
                // cast.
                if (parameter == null
                    || parameter is T)
                {
                    return _canExecute.Execute((T)parameter);
                }
            }

            return false;
        }

        /// <summary>
        /// Defines the method to be called when the command is invoked.
        /// </summary>
        /// <param name="parameter">Data used by the command. If the command does not require data to be passed, this object can be set to null.</param>
        public virtual void Execute(object parameter)
        {
            object tempParameter = parameter;

            // Check if the parameter is not null
            // and if its type is not equal to T.
            Type paramType = typeof(T);

            // Convertible values of the wrong type are converted first, for example the string "5"
            // becomes 5 for RelayCommand<int>. Text that cannot be parsed makes Convert.ChangeType
            // throw.
            if (parameter != null
                && parameter.GetType() != paramType
                && parameter is IConvertible)
            {
                // Nullable<T> is unwrapped because ChangeType cannot target Nullable directly; "5"
                // becomes 5 for int?.
                if (paramType.IsGenericType 
                    && paramType.GetGenericTypeDefinition().Equals(typeof(Nullable<>)))
                {
                    paramType = Nullable.GetUnderlyingType(paramType);
                }

                tempParameter = Convert.ChangeType(
                    parameter,
                    paramType,
                    null);
            }

            if (CanExecute(tempParameter)
                && _execute != null)
            {
                if (_execute.IsStatic
                    || _execute.IsAlive)
                {
                    if (tempParameter == null)
                    {
                        if (typeof(T).IsValueType)
                        {
                            _execute.Execute(default(T));
                        }
                        else
                        {
                            _execute.Execute((T)tempParameter);
                        }
                    }
                    else
                    {
                        _execute.Execute((T)tempParameter);
                    }
                }
            }
        }
    }
}
