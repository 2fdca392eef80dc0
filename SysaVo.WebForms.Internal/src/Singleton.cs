using System;
using System.Diagnostics.CodeAnalysis;

namespace SysaVo.WebForms.Internal
{
    /// <summary>
    /// Base class for thread-safe singletons
    /// </summary>
#pragma warning disable CA1000 // Do not declare static members on generic types
    public abstract class Singleton<T> where T : Singleton<T>, new()
    {
        #region Constructors
        /// <summary>
        /// An explicit static constructor stops the type from being marked beforefieldinit, so the
        /// static fields are initialised when the type is first used.
        /// </summary>
        static Singleton()
        {}
        #endregion

        #region Public Members
        /// <summary>
        /// Provides a pointer to the single instance of the class
        /// </summary>
        /// <value>A reference to the single instance of the class</value>
        [SuppressMessage("Microsoft.Design", "CA1065", Justification="This warning is irrelevant for class constructors")]
        public static T Instance
        {
            get
            {
                // The first check skips the lock once an instance exists. The volatile field lets
                // the unlocked read see a fully constructed instance.
                if (_Instance == null)
                {
                    lock (_Key)
                    {
                        // This second check is needed because another thread may have created the
                        // instance while this one waited for the lock. Without it, two instances
                        // could be built.
                        if (_Instance == null)
                        {
                            _Instance = new T();
                        }
                    }
                }
                return _Instance;
            }
        }
        #endregion

        #region Protected Members
        /// <summary>
        /// Prevents the initialisation of the singleton
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062", Justification = "This warning is not applicable to protected constructors")]
        protected Singleton()
        {}
        #endregion

        #region Private Members
        /// <summary>
        /// A container for the single instance of the class
        /// </summary>
        private static volatile T _Instance = null;

        /// <summary>
        /// The key used to ensure that no second instance is created
        /// </summary>
        private static Object _Key = new Object();
        #endregion
    }
#pragma warning restore CA1000 // Do not declare static members on generic types
}
