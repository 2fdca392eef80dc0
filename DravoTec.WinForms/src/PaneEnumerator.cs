/*
 * Walks the panes of a collection, giving each pane's inner bounds as the current item and
 * skipping panes whose proportion is 0. The enumerator returns itself as its own enumerable, so a
 * loop shares its position; Reset is needed before it can be walked again.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms
{
	internal sealed partial class GalleryPaintMark
	{
		private class PaneEnumerator : IEnumerator, IEnumerable
		{	
			private PaneCollection m_panes;
			private int m_nCount;
			private Rectangle m_rClient;
			private ScaleInfoBase m_scale;
			private int m_nIndex;
			private Pane m_currentPane;

			public PaneEnumerator (PaneCollection panes, ScaleInfoBase scaleInfo)
			{
				m_panes = panes;
				// A null collection counts as empty.
				m_nCount = panes == null ? 0 : panes.Count;
				// Until the first MoveNext, Current gives the chart rectangle.
				m_rClient = (Rectangle) scaleInfo.m_rcChart;
				m_scale = scaleInfo;
				Reset ();
			}
			
			#region IEnumerator Members

			public IEnumerator GetEnumerator ()
			{
				return this;
			}

			object IEnumerator.Current
			{
				get
				{
					return m_rClient;
				}
			}

			public bool MoveNext ()
			{
				while (++m_nIndex < m_nCount)
				{
					if (m_nCount <= 0)
						return true;

					m_currentPane = m_panes [m_nIndex];
					m_rClient = m_currentPane.GetInnerBounds (m_scale);

					if (m_currentPane.Proportion == 0)
						continue;

					return true;
				}
				
				return false;
			}

			public void Reset ()
			{
				// With no panes the index starts at -2, so the first increment reaches -1, which
				// fails the count test at once.
				m_nIndex = m_nCount > 0 ? -1 : -2;
			}

			public Pane CurrentPane
			{
				get
				{
					return m_currentPane;
				}
			}

			public int CurrentIndex
			{
				get
				{
					return m_nIndex;
				}
			}

			#endregion
		}
	}
}
