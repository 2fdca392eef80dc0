using System;
using System.Drawing;
using System.ComponentModel;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// Property description given by a key (such as "Axis.Max"); the text is looked up in the
    /// chart's string table, and the key itself is shown when the table has no entry.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class EldevexDescriptionAttribute : DescriptionAttribute
    {
        private bool looked;

        public EldevexDescriptionAttribute(string key) : base(key)
        {
        }

        public override string Description
        {
            get
            {
                if (!looked)
                {
                    looked = true;
                    string text = Chart.GetResourceString(DescriptionValue);
                    if (text != null)
                        DescriptionValue = text;
                }
                return DescriptionValue;
            }
        }
    }
}
