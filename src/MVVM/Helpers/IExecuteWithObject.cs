namespace ZaldeVia.MVVM.Helpers
{
    /// <summary>
    /// Defines a common interface for the <see cref="RelayCommand{T}"/> and
    /// <see cref="RelayCommand{T}"/> classes, so that they can both be
    /// stored in a WeakReference without needing to know the value of
    /// their generic T properties.
    /// </summary>
    public interface IExecuteWithObject
    {
        /// <summary>
        /// Gets the owner of the wrapped <see cref="System.Action{T}"/> or <see cref="System.Action"/>.
        /// </summary>
        object Target { get; }

        /// <summary>
        /// Provides a way to invoke the wrapped <see cref="System.Action"/> from the 
        /// RelayCommandManager class.
        /// </summary>
        /// <param name="parameter">The parameter that needs to be passed
        /// to the wrapped Action. This can be null.</param>
        void ExecuteWithObject(object parameter);

        /// <summary>
        /// Schedules this instance for deletion in the near future. This is done
        /// by the class in the RelayCommandManager that manages its lifetime.
        /// </summary>
        void MarkForDeletion();
    }
}
