/*
 * Toolbox entry that, when a designer host is given, creates a Statistics component through
 * LinkedExtensionDesigner. With no host it falls back to the standard ToolboxItem behavior.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Runtime.Serialization;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Statistical
{
	/// <summary>
	/// Used to show this component on the toolbox
	/// </summary>
	[Serializable]
	public class StatisticalToolBoxItem : ToolboxItem
	{
		public StatisticalToolBoxItem()
		{
		}


        /// <summary>
        /// Serialization constructor used when a saved toolbox item is restored;
        /// ToolboxItem.Deserialize reads its state back.
        /// </summary>
        private StatisticalToolBoxItem (SerializationInfo info, StreamingContext context) { 
            Deserialize (info, context); 
        }

		/// <param name="host"></param>
		/// <returns></returns>
        protected override IComponent[] CreateComponentsCore (IDesignerHost host)
        {
            if (host == null)
                return base.CreateComponentsCore(host);
            return LinkedExtensionDesigner.CreateComponentsCore(host, typeof(Statistics));
        }
	}
}
