using System;

namespace SysaVo.WebForms.Internal
{
	/// <summary>
	/// Hanlder can change the textText and iconURI
	/// </summary>
	public sealed class RenderItemCmdEventArgs : System.EventArgs
	{
		/// <summary>
		/// Every field starts as null or zero; the handler fills in what it wants to change.
		/// </summary>
		private string m_textText;
		private int m_nIndex;
		private int m_nSubIndex;
		private string m_iconURI;
		
		/// <summary>
		/// Constructor for creating a render item args
		/// </summary>
		public RenderItemCmdEventArgs()
		{
		}

		/// <summary>
		/// The inner HTML can be changed
		/// </summary>
		public string InnerHtml {
			// InnerHtml reads and writes the same stored text value.
			get { return this.m_textText; }
			set { this.m_textText = value; }
		}

		/// <summary>
		/// The index of the left right command button
		/// </summary>
		public int Index {
			get { return this.m_nIndex; }
			set { this.m_nIndex = value; }
		}

		/// <summary>
		/// The sub index of the command button
		/// </summary>
		public int SubIndex {
			get { return this.m_nSubIndex; }
			set { this.m_nSubIndex = value; }
		}

		/// <summary>
		/// The image name of the command
		/// </summary>
		public string ImageName {
			get { return this.m_iconURI; }
			set { this.m_iconURI = value; }
		}
	}
}
