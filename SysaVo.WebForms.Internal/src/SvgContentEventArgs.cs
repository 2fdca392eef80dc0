/*
 * Event data that pairs an SVG content position with the XmlWriter handlers receive, both set once
 * at construction.
 */
#region Using Directives

using System;

using System.Xml;

#endregion

namespace SysaVo.WebForms.Internal {
	public sealed class SvgContentEventArgs : EventArgs {
	
		SvgContentPosition position;
		System.Xml.XmlWriter writer;
	
		/// <summary>
		/// Internal, so only this assembly can create these arguments, and the private setters keep
		/// both values read-only afterwards.
		/// </summary>
		internal SvgContentEventArgs(SvgContentPosition position, XmlWriter writer) {
			
            this.Position = position;
            this.Writer = writer;
		}
	
		public SvgContentPosition Position {
			get { return position; }
			private set { position = value; }
		}

		public XmlWriter Writer {
			get { return writer; }
			private set { writer = value; }
		}
	}
}
