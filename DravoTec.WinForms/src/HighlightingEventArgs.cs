namespace DravoTec.WinForms {
  using System.ComponentModel;
  using System.Windows.Forms;

  using DravoTec.WinForms.Internal;
  using DravoTec.WinForms.Internal.Highlight;

  /// <summary>
  /// Provides data for the chart highlighting event.
  /// </summary>
  public class HighlightingEventArgs : HitTestEventArgs {
    /// <summary>
    /// Set by whoever handles the event; the constructors leave it null, so readers must allow for
    /// no resolver having been supplied.
    /// </summary>
    private IHighlightResolver resolver;

    /// <summary>
    /// Initializes a new instance of the <see cref="DravoTec.WinForms.HighlightingEventArgs"/> class.
    /// </summary>
    /// <param name="hitElement">The element hit during Hit Testing.</param>
    public HighlightingEventArgs(IHitTestElement hitElement):base(hitElement) {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DravoTec.WinForms.HighlightingEventArgs"/> class.
    /// </summary>
    /// <param name="mouseArgs">Mouse event arguments.</param>
    /// <param name="hitElement">The element hit during Hit Testing.</param>
    public HighlightingEventArgs(MouseEventArgs mouseArgs, IHitTestElement hitElement)
      :base(mouseArgs, null, hitElement) {
    }

    /// <summary>
    /// Gets or sets highlighting resolver.
    /// </summary>
    /// <value>An instance that implements <see cref="DravoTec.WinForms.Internal.Highlight.IHighlightResolver"/>.</value>
    [Browsable(false)]
    public IHighlightResolver Resolver {
      get { 
        return this.resolver; 
      }

      // Plain store with no validation or change notification; a null value is accepted and simply
      // clears the resolver.
      set { 
        this.resolver = value; 
      }
    }
  }
}
