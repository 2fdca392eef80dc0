/*
 * Static design-time helpers: linking extension components to a chart through late-bound property
 * setters with change notifications, rebuilding property descriptors in a designer's property
 * dictionary, loading embedded bitmaps and icons, and invoking an interface method by name. Most
 * members find their targets by name at run time through reflection or TypeDescriptor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Reflection;
using System.Web.UI;
using System.Drawing;
using System.Collections;

namespace DravoTec.Designer
{
    internal static class UtilsDesign
    {
        /// <summary>
        /// assign by invoking method named "Chart" with argument "chart" of the specified chart. if having no "Chart", then invoke "ChartId" with control id
        /// </summary>
        /// <param name="extensions">the extensions the chart is assigned to</param>
        /// <param name="chart">the chart assigned to the extensions</param>
        internal static void AssignChartToExtensions(IComponent[] extensions, object chart)
        {
            foreach (IComponent component in extensions)
            {
                // get changed notification service
                IComponent comp = component;
                IComponentChangeService changeService = null;
                if (comp.Site != null)
                    changeService = (IComponentChangeService)comp.Site.GetService(typeof(IComponentChangeService));


                if (changeService != null)
                    changeService.OnComponentChanging(comp, null);
                try
                {
                    // InvokeMember with SetProperty throws MissingMethodException when no such
                    // property exists, which drives the fallback below. Any other exception
                    // propagates out of the loop.
                    comp.GetType().InvokeMember("Chart", BindingFlags.SetProperty, null, comp, new object[] { chart });
                }
                catch (MissingMethodException)
                {
                    System.Web.UI.Control control = chart as System.Web.UI.Control;
                    if (control != null)
                    {
                        // ***** VS2003 lack of "Chart" property, will input "ChartID" property
                        try
                        {
                            component.GetType().InvokeMember("ChartId", BindingFlags.SetProperty, null, comp, new object[] { control.ID });
                        }
                        catch (MissingMethodException) { }
                    }
                }
                // Drops cached descriptors so the designer sees the new property value.
                TypeDescriptor.Refresh(comp);
                if (changeService != null)
                    changeService.OnComponentChanged(comp, null, null, null);
            }
        }

        #region Replace PropertyHelper
        /// <summary>
        /// Rebuilds the descriptor for sName from the designer's own same-named public property and
        /// its declared attributes, then overwrites the dictionary entry.
        /// </summary>
        public static void ReplaceProperty(string sName, object objDesigner, IDictionary properties)
        {
            PropertyHelper(sName, objDesigner, properties, null, PropertyFlags.Replace);
        }

        public static void PropertyHelper(string sName, object objDesigner, IDictionary properties, string sNewName, PropertyFlags flags)
        {
            PropertyHelper(sName, objDesigner, properties, sNewName, flags, null);
        }

        /// <summary>
        /// The designer's type must declare a public property named sNewName (or sName when no new
        /// name is given). With CopyAttributes, the existing descriptor's attributes plus attrExtra
        /// are used; for example, 3 plus 2 gives five, with the extras at indices 3 and 4.
        /// Otherwise the property's declared attributes are used. With Copy, the first
        /// BrowsableAttribute becomes Browsable(true).
        /// </summary>
        public static void PropertyHelper(string sName, object objDesigner, IDictionary properties, string sNewName, PropertyFlags flags, Attribute[] attrExtra)
        {
            // prop is only read when CopyAttributes is set, so properties must contain sName in
            // that case.
            PropertyDescriptor prop = (PropertyDescriptor)properties[sName];
            Attribute[] attrs;
            Type type = objDesigner.GetType();
            // pass null for same name, otherwise pass new name
            if (sNewName == null)
                sNewName = sName;
            PropertyInfo pInfo = type.GetProperty(sNewName);
            // if removing attributes, then just pass what is given
            if ((flags & PropertyFlags.CopyAttributes) != 0)
            {
                int attrExtraLength = attrExtra == null ? 0 : attrExtra.Length;
                System.ComponentModel.AttributeCollection attrColl = prop.Attributes;
                int cnt = attrColl.Count;
                attrs = new Attribute[cnt + attrExtraLength];
                attrColl.CopyTo(attrs, 0);
                if (attrExtraLength != 0)
                    attrExtra.CopyTo(attrs, cnt);
            }
            else // otherwise, just use the original private property attributes since these settings already good to go
            {
                object[] objAttrs = pInfo.GetCustomAttributes(false);
                attrs = new Attribute[objAttrs.Length];
                objAttrs.CopyTo(attrs, 0);
            }

            // when copying, turn browsable to true
            if ((flags & PropertyFlags.Copy) != 0)
            {
                for (int i = 0; i < attrs.Length; i++)
                {
                    BrowsableAttribute browsable = attrs[i] as BrowsableAttribute;
                    if (browsable != null)
                    {
                        attrs[i] = new BrowsableAttribute(true);
                        break;
                    }
                }
            }

            prop = TypeDescriptor.CreateProperty(objDesigner.GetType(), sNewName, pInfo.PropertyType, attrs);
            // Under a new name the new entry is added, and the old one is removed only with
            // Replace; without it both names remain.
            if (sNewName != sName)
            {
                if ((flags & PropertyFlags.Replace) != 0)
                    properties.Remove(sName);
                properties[sNewName] = prop;
            }
            else
                properties[sName] = prop;
        }
        #endregion

        #region Bitmap, Icon Load
        /// <summary>
        /// LoadDesignerBitmap; a way to abstaract Task List Shortcut icon creation when custom designers are used 
        /// </summary>
        public static System.Drawing.Bitmap LoadDesignerBitmap(string name)
        {
            // The name is prefixed with "Res." and resolved as a manifest resource relative to
            // AboutBox's type. For example, "x.bmp" becomes "Res.x.bmp".
            Type T;
            string Prefix;
            GetResourceTypeAndPrefix(out T, out Prefix);
            return new System.Drawing.Bitmap(T, Prefix + name);
        }

        public static System.Drawing.Icon LoadDesignerIcon(string name)
        {
            Type T;
            string Prefix;
            GetResourceTypeAndPrefix(out T, out Prefix);
            return new System.Drawing.Icon(T, Prefix + name);
        }

        private static void GetResourceTypeAndPrefix(out Type typeResources, out string resourcePrefix)
        {
            typeResources = typeof(AboutBox);
            resourcePrefix = "Res.";
        }
        #endregion

        #region InvokeInterfaceMethod
        /// <summary>
        /// Finds the interface case-insensitively on obj's type, then a public method by name, and
        /// invokes it. A null obj, a missing interface or method, ambiguous overloads, or an
        /// exception thrown by the method all yield null, as does a void method.
        /// </summary>
        public static object InvokeInterfaceMethod(object obj, string sInterface, string sMethod, object[] objParams)
        {
            try
            {
                Type typeFoo = obj.GetType();
                Type intf = typeFoo.GetInterface(sInterface, true);

                MethodInfo method = intf.GetMethod(sMethod);
                if (method != null)
                    return method.Invoke(obj, objParams);
                return null;
            }
            catch
            {
                return null;
            }
        }
        #endregion
    }
}
