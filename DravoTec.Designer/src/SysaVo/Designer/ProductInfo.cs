/*
 * Wraps, through reflection, an object supplied by another assembly, so designer code can read
 * install paths, a registry key and user details without a compile-time reference to that object's
 * type. InitializeFromComponent has to run first: it finds the type "<component
 * namespace>.Internal.ProductInfoExternal" in the component's assembly, calls its static
 * GetProductInfo and keeps the result and its declared return type in static fields. The other
 * members then forward by name to a public instance member of that object and cast the result to
 * string.
 */
namespace SysaVo.Designer
{
  using System;
  using System.ComponentModel;
  using System.Reflection;

  internal class ProductInfo
  {
    /// <summary>
    /// Creates the shared instance on first access; since the wrapped object sits in static fields,
    /// any ProductInfo forwards to the same object.
    /// </summary>
    public static ProductInfo Instance
    {
      get 
      {
        if (m_this == null)
          m_this = new ProductInfo();

        return m_this;
      }
    }

    public void InitializeFromComponent(Type componentType)
    {
      Type externalInfoType = componentType.Assembly.GetType(componentType.Namespace + ".Internal.ProductInfoExternal");
      System.Reflection.MethodInfo GetProductInfo = externalInfoType.GetMethod("GetProductInfo");
      m_instance = GetProductInfo.Invoke(null, null);
      // Uses the declared return type rather than the object's runtime type, so later lookups bind
      // against members that type declares or inherits.
      m_instanceType = GetProductInfo.ReturnType;
    }

    public string AssemblyFolder
    {
      get 
      {
        return (string)m_instanceType.InvokeMember(
          "AssemblyFolder",
          System.Reflection.BindingFlags.GetProperty | 
          System.Reflection.BindingFlags.Public |
          System.Reflection.BindingFlags.Instance,
          null, m_instance, null);
      }
      set 
      {
        m_instanceType.InvokeMember(
          "AssemblyFolder",
          System.Reflection.BindingFlags.SetProperty|
          System.Reflection.BindingFlags.Public|
          System.Reflection.BindingFlags.Instance,
          null, m_instance, new object[]{value});
      }
    }

    public string InstallRegistryKey
    {
      get 
      {
        return (string)m_instanceType.InvokeMember(
          "InstallRegistryKey",
          System.Reflection.BindingFlags.GetProperty|
          System.Reflection.BindingFlags.Public|
          System.Reflection.BindingFlags.Instance,
          null, m_instance, null);
      }
    }

    /// <summary>
    /// Reflection chooses the target overload from the argument count and types, so this reaches
    /// the two-parameter method and the next member the one-parameter one.
    /// </summary>
    public string GetAssemblyPath(string name, bool uri)
    {
      return (string)m_instanceType.InvokeMember(
        "GetAssemblyPath",
        System.Reflection.BindingFlags.InvokeMethod|
        System.Reflection.BindingFlags.Public|
      System.Reflection.BindingFlags.Instance,
        null, m_instance, new object[]{name, uri});
    }

    public string GetAssemblyPath(string name)
    {
      return (string)m_instanceType.InvokeMember(
        "GetAssemblyPath",
        System.Reflection.BindingFlags.InvokeMethod|
        System.Reflection.BindingFlags.Public|
        System.Reflection.BindingFlags.Instance,
        null, m_instance, new object[]{name});
    }

    public string InstallPath
    {
      get 
      {
        return (string)m_instanceType.InvokeMember(
          "InstallPath",
          System.Reflection.BindingFlags.GetProperty|
          System.Reflection.BindingFlags.Public|
          System.Reflection.BindingFlags.Instance,
          null, m_instance, null);
      }
    }

    public void ReadUserInfo(out string name, out string company)
    {
      // Both slots start null; reflection writes the out-parameter values back into this array
      // after the call, which is why the results are read from it afterwards.
      object[] parameters = new object[2];
      m_instanceType.InvokeMember(
        "ReadUserInfo",
        System.Reflection.BindingFlags.InvokeMethod | 
        System.Reflection.BindingFlags.Public | 
        System.Reflection.BindingFlags.Instance,
        null, m_instance, parameters);
      name = (string)parameters[0];
      company = (string)parameters[1];
    }
    
    private static ProductInfo m_this;
    /// <summary>
    /// Set only by InitializeFromComponent, which must be called before any forwarding member uses
    /// these.
    /// </summary>
    private static object m_instance;
    private static Type m_instanceType;
  }
}
