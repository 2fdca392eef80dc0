using System;
using System.Reflection;

namespace DravoTec.WinForms.Internal
{
	public class CreateSerializedObjectEventArgs : EventArgs 
	{
        /// <summary>
		/// Initializes a new instance of the CreateSerializedObjectEventArgs class.
		/// </summary>
        /// <param name="type">Serialized Object Type</param>
        /// <param name="mainAssembly">Serialized Object MainAssembly</param>
        public CreateSerializedObjectEventArgs(Type type, Assembly mainAssembly)
        {
            _type           = type;
            _mainAssembly   = mainAssembly;
        }
        /// <summary>
        /// Gets the type to initialize
        /// </summary>
        public Type Type
        {
            get
            {
                return _type;
            }
        }
        /// <summary>
        /// The MainAssembly to be used/set
        /// </summary>
        public Assembly MainAssembly
        {
            get
            {
                return _mainAssembly;
            }
        }
        /// <summary>
        /// Gets/sets the object instance
        /// </summary>
        public object Object
        {
            get
            {
                return _object;
            }
            set
            {
                _object = value;
            }
        }

        // DATA MEMBERS
        //
        private Type        _type;
        private Assembly    _mainAssembly;
        private object      _object;
    }
}
