using System;

namespace Common.Tools
{
    /// <summary>
    /// Один экземпляр на тип T, созданный через его закрытый конструктор при первом обращении.
    /// </summary>
    public static class Singleton<T> where T : class
    {
        private static readonly object locker = new object();
        private static T instance;

        public static T Instance
        {
            get
            {
                lock (locker)
                {
                    if (instance == null)
                        instance = (T)Activator.CreateInstance(typeof(T), true);
                    return instance;
                }
            }
        }
    }
}
