using System;
using System.Resources;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Reads the designer layout of a form from its resource set: b selects the control whose
    /// properties follow ("$this" is the form itself), c reads one of its properties (the entry
    /// "control.Property", null when absent), gs the same as a string, and d is the selected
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

        public void b(string name)
        {
            this.name = name;
        }

        public object c(string property)
        {
            return resources.GetObject(name + "." + property);
        }

        public string gs(string property)
        {
            return c(property) as string;
        }

        public string d
        {
            get
            {
                return name == "$this" ? type.Name : name;
            }
        }
    }
}
