/*
 * Declares an ExecuteWithObject call that takes an untyped parameter and returns an untyped
 * result.
 */
namespace ZaldeVia.MVVM.Helpers
{
    public interface IExecuteWithObjectAndResult
    {
        object ExecuteWithObject(object parameter);
    }
}
