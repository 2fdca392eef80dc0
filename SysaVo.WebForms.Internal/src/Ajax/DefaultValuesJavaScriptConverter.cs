/*
 * Custom JavaScriptSerializer converter that turns an object's public instance fields and
 * properties into a dictionary. It leaves out members marked ScriptIgnore and members whose value
 * equals their DefaultValue attribute, so the JSON carries only values that differ from their
 * defaults.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.Script.Serialization;

namespace SysaVo.WebForms.Internal.Ajax
{
  public class DefaultValuesJavaScriptConverter : JavaScriptConverter
  {
    /// <summary>
    /// Writing only: turning JSON back into these types throws.
    /// </summary>
    public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
    {
      throw new NotSupportedException();
    }

    public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
    {
      if (obj == null)
        return null;

      Type type = obj.GetType();
      Dictionary<string, object> dictionary = new Dictionary<string, object>();
      foreach(System.Reflection.FieldInfo fi in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
      {
        if (fi.IsDefined(typeof(ScriptIgnoreAttribute), true))
          continue;

        Serialize(dictionary, fi, fi.GetValue(obj));
      }
      foreach(System.Reflection.PropertyInfo pi in type.GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.GetProperty))
      {
        if (pi.IsDefined(typeof(ScriptIgnoreAttribute), true))
          continue;

        Serialize(dictionary, pi, pi.GetValue(obj, null));
      }

      return dictionary;
    }

    /// <summary>
    /// Compares with object.Equals, so boxed values match by value. For MenuInfo, columnCount 1 and
    /// showText true are skipped, but items holding a new empty array differs from the default of
    /// null and is written.
    /// </summary>
    static void Serialize(Dictionary<string, object> dict, System.Reflection.MemberInfo mi, object miValue)
    {
      bool add = true;
      object[] attributes = mi.GetCustomAttributes(typeof(DefaultValueAttribute), true);
      if (attributes != null && attributes.Length > 0)
      {
        {
          if (object.Equals(((DefaultValueAttribute)attributes[0]).Value, miValue))
            add = false;
        }
      }

      if (add)
        dict.Add(mi.Name, miValue);
    }

    public override IEnumerable<Type> SupportedTypes
    {
      // Only these four types are passed to this converter once it is registered with a
      // serializer.
      get { return new Type[] { typeof(CommandList), typeof(CommandItem), typeof(MenuInfo), typeof(CustomItemTemplate) }; }
    }
  }
}
