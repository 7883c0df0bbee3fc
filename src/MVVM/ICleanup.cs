/*
 * Declares a single parameterless Cleanup method that implementing types provide.
 */
namespace ZaldeVia.MVVM
{
    public interface ICleanup
    {
        void Cleanup();
    }
}
