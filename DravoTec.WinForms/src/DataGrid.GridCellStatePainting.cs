/*
 * Holds the per-paint drawing state the grid reuses for each cell: the graphics, fonts, text
 * colour, pixel insets, optional highlight state and the text drawers. The constructor captures
 * this state once. PaintHighlightedText is then called per cell: it looks up the cell's highlight
 * state, paints the cell background, draws the inset text and restores the shared font and colour
 * for the next cell. primaryText and secondaryText start null and must be assigned before any text
 * is drawn through them. DisposeResources frees the highlight state and the text drawers when
 * painting ends.
 */
using System.Drawing;
using System.ComponentModel;

using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;

namespace DravoTec.WinForms 
{
    /// <include file='Doc/DataGrid.xdoc' path="//Class[@name='DataGrid']/*" />
	public sealed partial class DataGrid : DockableBar, IRequiresAmbient, IPersistable, IUIObject, IScrollBarContainer, IDockableBarMouse, IHitTest, IHighlightSource, HighlightOwner
	{
        private partial struct GridCellState
        {
            public GridCellState( DataGrid grid, GalleryPaintMark paint, IGraphicsEx gx ) {
                this.paint = paint;
                this.graphics = gx;
                this.font = grid.Font;
                this.defaultFont = this.font;
                this.textColor = Color.Empty;
                this.grid = grid;
                this.monochrome = paint.IsStyle( ChartStyles.Monochrome );
                // The vertical (2) and horizontal (1) logical insets are converted to physical
                // pixels, so text padding follows the display scale.
                this.insetY = paint.m_scaleInfo.LogicalToPhysical( 2 );
                this.insetX = paint.m_scaleInfo.LogicalToPhysical( 1 );

                // hm stays None when there are no highlight attributes or no manager, so highlight
                // is null and every cell takes the plain PaintCell path.
                HighlightModes hm = HighlightModes.None;
                if ( grid.highlightAttributes != null && grid.highlightAttributes.HighlightManager != null )
                {
                    hm = grid.highlightAttributes.HighlightManager.Mode;
                }
                if ( ( hm & HighlightModes.On ) != 0 ) {
                    this.highlight = new HighlightPaintState( grid.highlightAttributes.HighlightManager );
                    this.highlight.font = this.font;
                    grid.highlightAttributes.ApplyPaintState( this.highlight );
                } else {
                    this.highlight = null;
                }

                // One SeriesPointInfo is reused for every cell; each call overwrites its Series
                // and Point before querying the manager.
                this.pointInfo = new SeriesPointInfo();
                this.pointInfo.ForcePoint = true;
                this.primaryText = null;
                this.secondaryText = null;

                this.highlightType = HighlightType.SeriesPoint;
            }

            /// <summary>
            /// Returns the cell's highlight state. A highlighted cell is styled from the highlight
            /// settings instead of grid.PaintCell. The bold flag, from whichever path ran, decides
            /// whether the shared font and colour are reset afterwards.
            /// </summary>
            internal HighlightState PaintHighlightedText( bool first,
                                       int serie, int point,
                                       int rowout, int colout,
                                       ref Rectangle rcText, string text,
                                       ref ScrollState scroll,
                                       bool useSecondary, bool resize ) {
                bool bold = false;
                bool dimmed = false;
                HighlightState hs = HighlightState.Normal;

                if ( this.highlight != null )
                {
                    this.pointInfo.Series = serie;
                    this.pointInfo.Point = point;
                    hs = this.highlight.highlightManager.GetState( this.highlightType, this.pointInfo );

                    if ( hs == HighlightState.Highlighted ) {
                        bold = true;
                        DataGrid.PaintStyledCell( this.graphics, rcText, ref this.font, ref this.textColor, this.highlight );
                    } else if ( hs == HighlightState.Dimmed && this.highlight.dimText ) {
                        dimmed = true;
                    }
                }

                if ( hs != HighlightState.Highlighted ) {
                    bold = this.grid.PaintCell( this.graphics, rowout, colout, rcText, ref this.font, ref this.textColor );
                }

                if ( text != null ) {
                    // rcText is a ref parameter and is also passed by ref to DrawString, so the
                    // caller's rectangle is saved here and restored after drawing.
                    Rectangle rcSave = rcText;
                    rcText.Inflate( -this.insetX, -this.insetY );

                    if ( first ) {
                        // The first column's text is shifted by the horizontal scroll offset. For
                        // example, an offset of 5 moves X right by 4 and narrows the width by 5.
                        rcText.X += scroll.pixelOffset - 1;
                        rcText.Width -= scroll.pixelOffset;
                    }

                    if ( useSecondary ) {
                        if ( dimmed ) {
                            // Dimming derives the colour from the text drawer's own colour and
                            // overwrites textColor, which the reset below then clears.
                            this.textColor = this.paint.DimmedColor( this.secondaryText.Color );
                        }
                        this.secondaryText.DrawString( this.graphics, this.font, text, ref rcText, this.textColor );
                    } else {
                        if ( dimmed ) {
                            this.textColor = this.paint.DimmedColor( this.primaryText.Color );
                        }
                        this.primaryText.DrawString( this.graphics, this.font, text, ref rcText, this.textColor );
                    }

                    rcText = rcSave;

                    if ( first ) {
                        if ( scroll.pixelOffset != 0 ) {
                            // The marker is drawn only when the first column is partly scrolled,
                            // using the restored, un-inset rectangle.
                            this.grid.DrawMarkerAt( this.paint, rcText, this.insetX, resize );
                        }
                        this.paint.m_gx.CurrentObject = null;
                    }
                }

                // A bold cell may have changed the font and color, and a dimmed cell the color, so
                // reset both to the defaults before the next cell uses them.
                if ( bold || dimmed ) {
                    this.textColor = Color.Empty;
                    this.font = this.defaultFont;
                }

                return hs;
            }

            private void ReleaseBrushes() {
                if ( this.primaryText != null ) {
                    this.primaryText.Dispose();
                    this.primaryText = null;
                }

                if ( this.secondaryText != null ) {
                    // The primary and secondary drawers can be the same object. That object was
                    // already disposed above, so the secondary is disposed only when it is a
                    // different instance.
                    if ( (object)this.secondaryText != (object)this.primaryText ) {
                        this.secondaryText.Dispose();
                    }
                    this.secondaryText = null;
                }
            }

            public void DisposeResources() {
                // highlight is null when highlighting was off at construction, hence the
                // conditional call.
                this.highlight?.Dispose();
                ReleaseBrushes();
            }
        }
	}
}
