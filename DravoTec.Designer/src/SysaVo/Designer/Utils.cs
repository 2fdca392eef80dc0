using System;
using System.Reflection;

namespace SysaVo.Designer
{
    /// <summary>
    /// Reflection helpers shared by the designers.
    /// </summary>
    internal static class Utils
    {
        /// <summary>
        /// Reads a property path such as "RandomData.Style" one name at a time, by reflection (a
        /// designer's PreFilterProperties calls it, so not through TypeDescriptor); a null on the
        /// way gives null.
        /// </summary>
        public static object GetProperty(object component, string path)
        {
            object value = component;
            foreach (string name in path.Split('.'))
            {
                if (value == null)
                    return null;
                PropertyInfo property = value.GetType().GetProperty(name);
                if (property == null)
                    return null;
                value = property.GetValue(value, null);
            }
            return value;
        }
    }
}
