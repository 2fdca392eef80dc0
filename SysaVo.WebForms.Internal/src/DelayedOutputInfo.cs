/*
 * Carries the inputs for a delayed output: a state id, raw state bytes, a user, a local service,
 * an integer type and a string parameter. All are plain get/set properties with no checks.
 */
using System;

namespace SysaVo.WebForms.Internal
{
	public sealed class DelayedOutputInfo
    {
        public DelayedOutputInfo()
        {

        }

        public string StateId
        {
            get { return _sStateId; } 

            set { _sStateId=value; }
        }

		/// <summary>
		/// The array reference is stored and returned as given, not copied.
		/// </summary>
		public byte[] State
		{
			get { return _byteState; }

			set { _byteState=value; }
		}

		public string User
		{
			get { return _sUser; }

			set { _sUser=value; }
		}

		public IPssService LocalService
		{
			get { return _srvLocal; }

			set { _srvLocal=value; }
		}

        public int Type
        {
            get { return _nType; }

            set { _nType=value; }
        }

        public string Param
        {
            get { return _sParam; }

            set { _sParam=value; }
        }

		public const string MethodName="OutputFromState";
        /// <summary>
        /// Paired with MethodName, this gives a method name and a single DelayedOutputInfo
        /// parameter list in the form Type.GetMethod(string, Type[]) accepts.
        /// </summary>
        public static readonly Type[] MethodSignature
            =new Type[]{typeof(DelayedOutputInfo)};

        private string _sStateId;
		private byte[] _byteState;
		private string _sUser;
		private IPssService _srvLocal;
		private int _nType;
        private string _sParam;
	}
}
