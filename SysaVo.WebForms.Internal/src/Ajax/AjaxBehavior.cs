namespace SysaVo.WebForms.Internal.Ajax
{
	using System;
	using System.Collections.Generic;
	using System.Text;
    using System.Web.UI;

	/// <summary>
	/// Base class for all client side behaviors.
	/// </summary>
	public abstract class AjaxBehavior
	{		
		/// <summary>
		/// Name of the HTML attribute that carries the serialized behaviors of a hot spot.
		/// </summary>
		private const String behaviorAttribute = "eldevex_ebt";
		/// <summary>
		/// Separates one behavior from the next in the attribute value, e.g.
		/// "SysaVo.Ajax.HighlightBehavior#{...}|#|SysaVo.Ajax.ToolTipBehavior#{...}".
		/// </summary>
		private const String separator = "|#|";

		/// <summary>
		/// Separates a behavior's client type name from its JSON data.
		/// </summary>
		private const String contextStrTemplate = "#";

		#region Protected Properties

		/// <summary>
		/// Gets the namespace for the current behavior.
		/// </summary>
		/// <value>The namespace.</value>
		protected virtual String Namespace
		{
			get
			{
				// The {0} placeholder receives the behavior's type name in Render.
				return "SysaVo.Ajax.{0}";
			}
		}

		#endregion

		#region Public Static Methods

		/// <summary>
		/// Renders a placeholder where the behaviors will be stored in and added to the collection of behaviors.
		/// </summary>
		/// <param name="output">The output stream.</param>
		/// <param name="hotSpot">The hot spot the behaviors will be attached to.</param>
		/// <param name="contextMenus">if set to <c>true</c> [context menus].</param>
		/// <param name="showToolTips">if set to <c>true</c> [show tool tips].</param>
		public static void Render(HtmlTextWriter output, IHotSpot hotSpot, Boolean contextMenus, Boolean showToolTips)
		{
			String updates;
			IContextWithUpdates contextUpdates;
			IHotSpotWithBehavior behavior;
			BehaviorAttributes attributes;

			behavior = hotSpot as IHotSpotWithBehavior;
			attributes = null;

			if (behavior != null)
			{
				AjaxBehavior[] ajaxBehaviors = behavior.Behaviors;

				if (ajaxBehaviors != null)
				{
					Render(output, ajaxBehaviors);
				}

				// A hot spot that supplies its own attributes skips the defaults built below,
				// including tooltip and command handling.
				attributes = behavior.BehaviorAttributes;
			}
			
			if (attributes == null)
			{
				attributes = new BehaviorAttributes();
				attributes.Context = hotSpot.ID;
				attributes.CommandId = hotSpot.GetCommandMenu(out updates);
				if (contextMenus)
				{
					contextUpdates = hotSpot as IContextWithUpdates;
					if (contextUpdates != null)
					{
						attributes.CommandUpdates = contextUpdates.CommandUpdates;
					}
				}

				if (showToolTips)
				{
					attributes.ToolTip = hotSpot.Title;
					// A null title becomes an empty tooltip, while the UseDefault marker becomes
					// null so the default format applies; the two are kept distinct.
					if (attributes.ToolTip == null)
					{
						attributes.ToolTip = String.Empty;
					}
					else if (attributes.ToolTip == ToolTipBehavior.UseDefault)
					{
						attributes.ToolTip = null;
					}
				}
			}

			attributes.Render(output);
		}

		/// <summary>
		/// Renders a collection of behaviors into the output stream.
		/// </summary>
		/// <param name="output">The output.</param>
		/// <param name="behaviors">The behaviors.</param>
		public static void Render(HtmlTextWriter output, IEnumerable<AjaxBehavior> behaviors)
		{
			String renderedBehaviors = null;

			if (behaviors != null)
			{
				renderedBehaviors = Render(behaviors);
			}

			// Nothing is written when there are no behaviors, so the attribute is absent rather
			// than empty.
			if (String.IsNullOrEmpty(renderedBehaviors))
			{
				return;
			}

			output.WriteAttribute(behaviorAttribute, renderedBehaviors, true);
		}

		/// <summary>
		/// Renders a collection of behaviors into a string.
		/// </summary>
		/// <param name="behaviors">The behaviors.</param>
		/// <returns></returns>
		public static String Render(IEnumerable<AjaxBehavior> behaviors)
		{
			StringBuilder strBehaviors;
			System.Web.Script.Serialization.JavaScriptSerializer serializer;
			String json;
			Int32 count;

			serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
			
			strBehaviors = new StringBuilder();
			count = 0;
			foreach (AjaxBehavior behavior in behaviors)
			{
				if (behavior != null)
				{
					// Null entries are skipped and do not count, so no leading or doubled
					// separators appear.
					if (count > 0)
					{
						strBehaviors.Append(AjaxBehavior.separator);
					}
					strBehaviors.Append(String.Format(behavior.Namespace, behavior.GetType().Name));
					json = serializer.Serialize(behavior);
					// The "#" and JSON are appended only when the serializer returns text.
					if (!String.IsNullOrEmpty(json))
					{
						strBehaviors.Append(AjaxBehavior.contextStrTemplate);
						strBehaviors.Append(json);
					}
					count++;
				}
			}
			return strBehaviors.ToString();
		}

		#endregion
	}
}
