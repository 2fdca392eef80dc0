/*
 * Picks and initializes the state and output handler for a product key. Initialize first tries a
 * handler type named under DefaultHandler in the config, built through Multiton's GetInstance by
 * reflection, and otherwise falls back to the file handler or the PSS handler.
 * IsFileBasedWebServer and UsePssInFileBasedWebServer supply the two flags that drive that
 * fallback, the latter reading through GetConfigReader, which follows Redirect entries across XML
 * files under the application root.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.Hosting;

namespace SysaVo.WebForms.Internal {
  /// <summary>
  /// Fills <see cref="SysaVo.WebForms.Internal.IStateAndOutputHandler"/> with the appropriate default values.
  /// </summary>
  public static class StateAndOutputHandlerInitializer {
    /// <summary>
    /// When DefaultHandler is present the argument is replaced by the created object, so an
    /// unresolved name or a type not implementing IStateAndOutputHandler leaves null and sends
    /// control to the default choice below.
    /// </summary>
    [CLSCompliant(false)]
    public static IStateAndOutputHandler Initialize(IPersistReader persConfig, IStateAndOutputHandler stateAndOutputHandler, string productInfoKey, string virtualFolder, bool isFileBasedWebServer, bool usePssInFileBasedWebServer) {
      string v_type = null;
      FileOutputHandler fileHandler;
      PssOutputHandler pssHandler;

      if(persConfig != null && persConfig.Read("DefaultHandler", ref v_type) == true) {
        try {
          stateAndOutputHandler = CreateCustomDefaultHandler(v_type, productInfoKey) as IStateAndOutputHandler;
        } catch (Exception ex) {
          TraceManager.TraceEvent(System.Diagnostics.TraceEventType.Warning, ex,
              "Cannot create default handler '{0}' as specified in config file. Using default handler", v_type);
        }
      }

      // The file handler is fetched and given the virtual folder on every call, even when the PSS
      // handler is chosen.
      fileHandler = Multiton<FileOutputHandler>.GetInstance(productInfoKey);
      fileHandler.ProductFolder = virtualFolder;

      //если обработчик состояний не задан в явном виде
      if(stateAndOutputHandler == null) {
        // Only a file based server with usePssInFileBasedWebServer false gets the file handler;
        // every other combination gets the PSS handler for the same product key.
        if (isFileBasedWebServer && usePssInFileBasedWebServer == false) {
          //require file system handler for web servers other than IIS
          stateAndOutputHandler = fileHandler;
        } else {
          pssHandler = Multiton<PssOutputHandler>.GetInstance(productInfoKey);
          stateAndOutputHandler = pssHandler;
        }
      }

      if (stateAndOutputHandler != null) stateAndOutputHandler.Initialize(persConfig);

      return stateAndOutputHandler;
    }

    /// <summary>
    /// Reads HostingEnvironment's non-public static ApplicationHost by reflection; no host, or a
    /// host without an IApplicationHost interface, returns true, while a config map path factory
    /// whose type name starts with ISAPI, a null factory, or any exception returns false.
    /// </summary>
    public static bool IsFileBasedWebServer() {
      object applicationHost, configPathFactory;
      Type hostType, iapplicationHost;

      try {
        applicationHost = typeof(HostingEnvironment).InvokeMember(
                                    "ApplicationHost",
                                    System.Reflection.BindingFlags.Static |
                                    System.Reflection.BindingFlags.Public |
                                    System.Reflection.BindingFlags.NonPublic |
                                    System.Reflection.BindingFlags.GetProperty,
                                    null,
                                    null,
                                    null);
      if(applicationHost != null) {
        hostType = applicationHost.GetType();
        iapplicationHost = hostType.GetInterface("IApplicationHost");
        if (iapplicationHost != null) {
          configPathFactory = iapplicationHost.InvokeMember(
            "GetConfigMapPathFactory",
            System.Reflection.BindingFlags.InvokeMethod,
            null,
            applicationHost,
            null);
          if(configPathFactory != null) {
            return configPathFactory.GetType().Name.StartsWith("ISAPI") == false;
          } else return false;
        } else return true;
      } else return true;
      } catch {
      }
      return false;
    }

    /// <summary>
    /// Gives false when no reader is obtained; the reader is disposed before returning.
    /// </summary>
    public static bool UsePssInFileBasedWebServer(string filename) {
      bool tmp = false;
      IPersistReader r = GetConfigReader(null, filename);
      if(r != null) { r.Read("UsePssInFileBasedWebServer", ref tmp); r.Dispose(); }
      return tmp;
    }

    [CLSCompliant(false)]
    public static IPersistReader GetConfigReader(string nodeTag, string fileName) {
      if(string.IsNullOrEmpty(fileName)) return null;

      string appPhysicalDir;
      string fileRedirect = null;
      string fullFileName = null;
      XmlDocumentTextReader r;
      System.IO.Stream s;
      
      appPhysicalDir = HostingEnvironment.ApplicationPhysicalPath;
      if(string.IsNullOrEmpty(appPhysicalDir)) return null;
      fileRedirect = fileName;
      while(true) {
        fullFileName = Path.Combine(appPhysicalDir, fileRedirect);
        if(File.Exists(fullFileName) == false) return null;
        try {
          s = File.Open(fullFileName, FileMode.Open, FileAccess.Read);
          r = new XmlDocumentTextReader(s, System.Globalization.CultureInfo.CurrentCulture);
          r.Start(null, null);

          if(r.Read("Redirect", ref fileRedirect) == false) {
            if(nodeTag == null || r.OpenElement(nodeTag)) {
              return r;
            }
            r.Dispose();
            return null;
          }
          r.Dispose();
          //redirection
        } catch (IOException) {
          return null;
        } catch (System.Xml.XmlException) {
          return null;
        }
      }
    }

    /// <summary>
    /// Closes Multiton over the resolved type and calls its public static GetInstance with
    /// productInfoKey. A null or unresolved name gives null, as do IO, bad image and security
    /// exceptions; others propagate to Initialize, which logs them.
    /// </summary>
    private static object CreateCustomDefaultHandler(string typeString, string productInfoKey) {
      object result = null;
      Type type;

      if (typeString == null) {
        return null;
      }

      try {
        type = Type.GetType(typeString);
        if (type == null) return null;
        type = typeof(Multiton<>).MakeGenericType(type);
        if (type == null) return null;

        result = type.InvokeMember(
              "GetInstance", System.Reflection.BindingFlags.InvokeMethod |
              System.Reflection.BindingFlags.Static |
              System.Reflection.BindingFlags.Public,
              null, null, new object[] { productInfoKey });
      } catch (IOException) {
        result = null;
      } catch (BadImageFormatException) {
        result = null;
      } catch (System.Security.SecurityException) {
        result = null;
      }
      return result;
    }
  }
}
