/*
 * Declares one conversion that takes a value and a parameter and returns an object.
 */
using System;

namespace ZaldeVia.MVVM.Command
{
    public interface IEventArgsConverter
    {
        object Convert(object value, object parameter);
    }
}
