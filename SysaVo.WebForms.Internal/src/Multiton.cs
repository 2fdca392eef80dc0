/*
 * Keeps one instance of each derived type per string key, creating it on the first request for
 * that key and returning the same instance on every later request.
 */
namespace SysaVo.WebForms.Internal
{
    using System.Collections.Generic;

    public abstract class Multiton<T> where T: Multiton<T>, new()
    {
        private static object _Lock;
        private static Dictionary<string, T> _Singletons;

        private string _MultitonKey;
        public string MultitonKey
        {
            private set  {  _MultitonKey = value;  }
            get  {  return _MultitonKey;  }
        }

        protected Multiton()
        {
        }

        /// <summary>
        /// Static fields belong to each closed generic type, so every T gets its own lock and its
        /// own map of instances.
        /// </summary>
        static Multiton()
        {
            _Lock = new object();
            _Singletons = new Dictionary<string, T>();
        }

        public static T GetInstance(string key)
        {
            var retVal = default(T);
            // Lookup and insert run under one lock, so two callers asking for a new key cannot
            // both create an instance.
            lock (_Lock)
            {
                if (!_Singletons.TryGetValue(key, out retVal))
                {
                    retVal = new T();
                    retVal.MultitonKey = key;
                    _Singletons.Add(key, retVal);
                }
            }

            return retVal;
        }
    }
}
