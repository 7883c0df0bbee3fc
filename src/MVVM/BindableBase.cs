/*
 * Base for objects that raise INotifyPropertyChanged. Derived setters call SetProperty, which
 * writes the backing field and raises PropertyChanged only when the value actually changes, unless
 * isCheck is false. The validating overload passes the new value through a caller-supplied
 * function before storing it.
 */
using System;
using System.ComponentModel;

namespace ZaldeVia.MVVM
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Returns true when the event was raised. With isCheck false, the field is overwritten and
        /// the event raised even for an equal value. Equality uses object.Equals, so reference
        /// types without an Equals override compare by reference.
        /// </summary>
        protected virtual bool SetProperty<T>(ref T storage, T value, string propertyName = null, bool isCheck = true)
        {
            if (isCheck)
            {
                if (Equals(storage, value))
                    return false;
            }
            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }
        /// <summary>
        /// Example with validation clamping to 0..10: storage 5 and value 12 stores 10 and raises
        /// the event. Storage 10 and value 15 leaves storage at 10 but still raises the event and
        /// returns true, because equality is tested on the raw value before validation.
        /// </summary>
        protected virtual bool SetProperty<T>(ref T storage, T value, Func<T, T> validation, string propertyName = null, bool isCheck = true)
        {
            if (Equals(storage, value))
            {
                if (isCheck)
                    return false;
            }
            else
            {
                var validValue = validation(value);
                if (!Equals(storage, validValue))
                    storage = validValue;
            }
            OnPropertyChanged(propertyName);
            return true;
        }
        /// <summary>
        /// A null propertyName is treated by WPF bindings as a change to all properties.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Handlers receive entity as the sender instead of this.
        /// </summary>
        protected void OnPropertyChanged(object entity, string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(entity, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
