/*
 * Lazily creates one shared instance of T through T's parameterless constructor on the first read
 * of Instance. Each closed type, such as Singleton<Foo>, keeps its own instance.
 */
namespace ZaldeVia.Library.Toolkit
{
    /// <summary>
    /// 单例模式
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class Singleton<T> where T : class, new()
    {
        static readonly object locker = new object();
        private static T _instance;
        private Singleton()
        { 

        }
        //获取单例
        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (locker)
                    {
                        // The value is checked again inside the lock. A thread that waited while
                        // another built the instance then reuses it instead of making a second.
                        if (_instance == null)
                        {
                            _instance = new T();
                        }
                    }
                }
                return _instance;
            }
        }
    }
}
