/*
 * Supplies an annotation's hit-test identity and UI callbacks. When an external UI object is set,
 * value and string queries are passed to it; otherwise they are answered from the link, the owner
 * collection and the smart text. A command with ID -1 raises the owner collection's click event.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DravoTec.WinForms.Internal;

namespace DravoTec.WinForms.Annotation
{
	#region AnnotationObject
	/// <summary>
	/// Represents an Annotation object. This abstract class is the base class from which all annotation types derive.
	/// </summary>
	public abstract partial class AnnotationObject : IHitTestElement, IUIObject
	{
		#region IHitTestElement + IUIObject

		HitType IHitTestElement.HitType { get { return HitType.Annotation; } }
		object IHitTestElement.ContextData { get { return null; } }
		object IUIObject.GetValue(UIValue value)
		{
			if(externalUIObject!=null)
				return externalUIObject.GetValue(value);
			else if(value==UIValue.Link)
			{
				// With no stored link but an owner event, a temporary PostBack link is returned
				// and not kept, so LinkInstance stays null.
				if(LinkInstance==null && OwnerCollection.HasEvent)
				{
					var link=new Link();
					link.Init(this,ContainerHost as ILinkHost);
					link.PostBack=true;
					return link;
				}
				return LinkInstance;
			}
			else if(value==UIValue.Hypertext)
				return OwnerCollection;
			return null;
		}
		int IUIObject.GetCommandMenu()
		{
			return -1;
		}
		/// <summary>
		/// The name is the smart text captured during the last PaintObject call that had a link,
		/// external UI object or owner event; before that it is null.
		/// </summary>
		string IUIObject.GetString(UIString value)
		{
			if(externalUIObject!=null)
				return externalUIObject.GetString(value);
			else if(value==UIString.Name)
				return smartText;
			return null;
		}
		bool IUIObject.MouseTrack(int x, int y)
		{
			//we don't support mouse tracking
			return false;
		}
		/// <summary>
		/// Commands with any other ID leave isHandled unchanged.
		/// </summary>
		void IUIObject.OnCommandEvent(object sender,CommandsEventArgs e,ref bool isHandled)
		{
			//we don't have context menu
			if(e.nID==-1)
			{
				this.OwnerCollection.OnClick(new AnnotationEventArgs(this));
				isHandled=true;
				return;
			}
		}
		#endregion
	}
	#endregion
}
