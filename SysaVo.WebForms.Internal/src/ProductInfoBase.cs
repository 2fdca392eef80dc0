using System;
using Microsoft.Win32;
using System.IO;
using System.Security.Permissions;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace SysaVo.WebForms.Internal
{
    /// <summary>
    /// Base implementation for single instance product object.
    /// </summary>
    /// <remarks>Due to the fact that the class is marked abstract, CA1053 is no longer relevant</remarks>
#pragma warning disable CA1053 // Static holder types should have no default constructor
    [SuppressMessage( "Microsoft.Design", "CA1032", Justification="This warning is disabled for this sample - if you remove the suppression, the generated project will contain code to resolve it." )]
    [CLSCompliant(false)]
    public abstract class ProductInfoBase<T>
        : Singleton<T>,
        IProductInfo
        where T : Singleton<T>, new()
    {
        #region Private Members
        /// <summary>
        /// Cached location of the product installation
        /// </summary>
        private string _InstallPath;
        #endregion

        #region IProductInfo Members

        /// <summary>
        /// Registry key of the product installation.
        /// </summary>
        /// <value>Product install registry location from \HKEY_LOCAL_MACHINE.</value>
        /// <seealso cref="IProductInfo.InstallRegistryKey"/>
        public string InstallRegistryKey
        {
            get
            {
                // The key is built from Name and Version with the invariant culture. For example,
                // Name "Grid" and Version "2.0" give "Software\SysaVo, Inc.\Grid\2.0". Both must
                // be set before this is read.
                return String.Format( CultureInfo.InvariantCulture, @"Software\SysaVo, Inc.\{0}\{1}", Name, Version );
            }
        }


        /// <summary>
        /// Exact location of product installation.
        /// </summary>
        /// <value>The full path to the directory where the product is installed, or an empty string if the information could not be retrieved from the registry.</value>
        /// <seealso cref="IProductInfo.InstallPath"/>
        public string InstallPath
        {
            get
            {
                // Any non-null value is cached, including the empty string stored after a failed
                // read. A key that is missing is therefore not looked up again.
                if ( _InstallPath != null )
                {
                    return _InstallPath;
                }

                IPersistReader reader = ReadInstallRegistryKey( null );

                // When the reader could not be created, the property returns empty without caching
                // it, so a later call tries the registry again.
                if ( reader == null )
                {
                    return string.Empty;
                }

                reader.Read( "PathName", ref _InstallPath );
                reader.Dispose( );

                // A missing "PathName" value leaves the field null. Storing empty here makes the
                // result cacheable and never null.
                if ( _InstallPath == null )
                {
                    _InstallPath = string.Empty;
                }

                return _InstallPath;
            }
        }

        /// <summary>
        /// Exact location of product assemblies
        /// </summary>
        /// <value>The full path to the assembly folder, or <see langword="null"/> to use the bin folder within <see cref="InstallPath"/>.</value>
        /// <seealso cref="IProductInfo.AssemblyFolder"/>
        public string AssemblyFolder
        {
            get;
            set;
        }


        /// <summary>
        /// Exact version of the product this class represents
        /// </summary>
        public string Version
        {
            get;
            protected set;
        }

        /// <summary>
        /// Product name
        /// </summary>
        public string Name
        {
            get;
            protected set;
        }

        /// <summary>
        /// Product identifying string that is used in COM/Design Time support
        /// </summary>
        public string UniqueKey
        {
            get;
            protected set;
        }

        /// <summary>
        /// Product virtual folder - if applicable
        /// </summary>
        public string VirtualFolder
        {
            get;
            protected set;
        }

        #endregion

        #region IProductInfo support methods
        /// <summary>
        /// Generates the product assembly path
        /// </summary>
        /// <param name="name">The assembly simple name</param>
        /// <returns>the concatenation of AssemblyFolder and the assembly simple name in a file format</returns>
        public string GetAssemblyPath( string name )
        {
            // A null AssemblyFolder falls back to InstallPath\bin. An empty AssemblyFolder is not
            // null, so the name is combined with it as a relative path.
            string path = ( AssemblyFolder != null ) ? AssemblyFolder : Path.Combine( InstallPath, "bin" );

            return Path.Combine( path, name );
        }


        /// <summary>
        /// Generates the product assembly path in URI format
        /// </summary>
        /// <param name="name">The assembly simple name</param>
        /// <param name="uri">passing <see langword="true"/> will generate a path usable by .NET configuration</param>
        /// <returns>the concatenation of AssemblyFolder and the assembly simple name</returns>
        /// <remarks>If <paramref name="uri"/> is <see langword="true"/>, the path can be used as the codebase attribute of a bindingRedirect node in a config file</remarks>
        public string GetAssemblyPath( string name, bool uri )
        {
            string result = GetAssemblyPath( name );

            if ( uri == true )
            {
                return "file:///" + result.Replace( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar );
            }
            else
            {
                return result;
            }
        }


        /// <summary>
        /// Reads the information that was entered in the license key during the installation or setup process
        /// </summary>
        /// <param name="company">A reference to the Company field specified in the license key during setup</param>
        /// <param name="name">A reference to the Name field specified in the license key during setup</param>
        public void ReadUserInfo( out string name, out string company )
        {
            IPersistReader reader = ReadInstallRegistryKey( null );

            // Both outputs are set first so they are defined even when the reader is null.
            name = company = null;
            if ( reader == null )
            {
                return;
            }

            reader.Read( "CompanyName", ref company );
            reader.Read( "UserName", ref name );
            reader.Dispose( );
        }

        /// <summary>
        /// Reads the contents a registry folder below the <see cref="InstallRegistryKey">InstallKey</see>
        /// </summary>
        /// <param name="key">The sub key to read</param>
        /// <returns><see cref="IPersistReader"/> to extract individual values from <paramref name="key"/></returns>
        /// <remarks>If <paramref name="key"/> is null, the <see cref="InstallRegistryKey">InstallKey</see> is read</remarks>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Does not cause users any problems, and would seriously slow initialization")]
        public IPersistReader ReadInstallRegistryKey( string key )
        {
            string location;
            IPersistReader result;

            if ( key == null )
            {
                location = InstallRegistryKey;
            }
            else
            {
                // A separator is added only when the sub key does not already start with one, so
                // "Sub" and "\Sub" map to the same location. An empty key throws at key[0].
                location = InstallRegistryKey + ( ( key[0] != '\\' ) ? "\\" : "" ) + key;
            }

            try
            {
                result = new PersistRegistryRead( Microsoft.Win32.Registry.LocalMachine, location );
                // If the key cannot be opened, the code falls back to a PersistInit reader instead
                // of returning null. Callers then read values that were never set, which leaves
                // their ref arguments as they were.
                if ( result == null || !result.Start( null, null ) )
                {
                    result = new PersistInit( PersistableStyle.KeepOldValues );
                }
            }
            catch ( Exception ex )
            {
                // Any failure is traced and turned into null. Callers must check for null before
                // reading.
                TraceManager.TraceEvent( TraceEventType.Error, ex, "Could not initialize {0} configuration", Name );
                result = null;
            }

            return result;
        }
        #endregion
    }

#pragma warning restore CA1053 // Static holder types should have no default constructor
}
