using System;

namespace SysaVo.WebForms.Internal
{
    [CLSCompliant(false)]
    public interface IProductInfo
    {
        //  Provide the Webforms a way to inject the folder where the assemblies reside.
        string AssemblyFolder{ get;  set;}
        //  Provides the  version of the webfoms
        string Version { get; }
        //  Provides the name of the software this product relates to
        string Name { get; }
        //  Provides a key to be used for caching, depends on the current settings and
        //  customizations
        string UniqueKey { get; }
        //  Provides the virtual folder the webforms api expects to find resources.
        string VirtualFolder { get; }
        //  Registry key used for install location, generally SysaVo\\Webforms\\x.x Hive HKLM\SOFTWARE\SysaVo\Webforms\3.0.
        string InstallRegistryKey { get; }
        //  Path where the webforms assemblies are installed, client can use, but should not be relied as is meant for internal use only.
        string InstallPath { get; }
        //  Persist reader from the registry key specified.
        IPersistReader ReadInstallRegistryKey(string value);
        //  Provides the path for the webforms assembly specified. 
        string GetAssemblyPath(string name);
        //  Provides the path for the webforms assembly specified, uri is true will build the path as a uri.
        string GetAssemblyPath(string name, bool uri);

        /// <summary>
        /// Both out values are filled on return.
        /// </summary>
        void ReadUserInfo(out string name, out string company);
    }
}
