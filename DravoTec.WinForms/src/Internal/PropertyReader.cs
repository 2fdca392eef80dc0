using System;
using System.Resources;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Reads the designer layout of a form from its resource set: Select selects the control whose
    /// properties follow ("$this" is the form itself), GetObject reads one of its properties (the entry
    /// "control.Property", null when absent), GetString the same as a string, and ControlName is the selected
    /// control's name (the form type's name for "$this").
    /// </summary>
    public class PropertyReader
    {
        private ResourceSet resources;
        private Type type;
        private string name;

        public PropertyReader(ResourceSet resources, Type type)
        {
            this.resources = resources;
            this.type = type;
            this.name = "$this";
        }

        public void Select(string name)
        {
            this.name = name;
        }

        public object GetObject(string property)
        {
            return resources.GetObject(name + "." + property);
        }

        public string GetString(string property)
        {
            return GetObject(property) as string;
        }

        public string ControlName
        {
            get
            {
                return name == "$this" ? type.Name : name;
            }
        }
    }
}
