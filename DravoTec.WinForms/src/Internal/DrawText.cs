/*
 * Draws strings through an IGraphicsEx surface, either as plain text or, when the RichText style
 * is set, as a row of fragments parsed from b, u, i, s and font tags, each with its own font and
 * brush. A DrawText holds one StringFormat, one brush, a rotation angle and a flag saying whether
 * rotation turns about the rectangle center. The public DrawString overloads may change the format
 * or brush for one call, delegate to the private core overloads, then put the old value back. Rich
 * text is laid out by the nested RichTextLayout, kept in cachedResult and released after each rich
 * draw; GetTextBounds reuses that cache and FromPoint to place a box around an anchor point.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Xml;
using System.Collections;
using System.Globalization;
using System.Text;

namespace DravoTec.WinForms.Internal
{
	public class DrawText : IDisposable
	{
		/// <summary>
		/// Copies rotation and the rich-text flag and clones the format, so later alignment changes
		/// on one object leave the other's format unchanged; only the brush color differs.
		/// </summary>
		public DrawText( DrawText reference, Color clr )
		{
			rotate = reference.rotate;
			rotateCenter = reference.rotateCenter;
			format = ( StringFormat ) reference.format.Clone();
			brush = new SolidBrush( clr );
			richText = reference.richText;
		}
		public DrawText( Color color, StringAlignment alignment, StringAlignment lineAlignment, DrawTextStyles styles, int angle )
		{
			// The angle is in tenths of a degree and is negated, so 450 gives rotate = -45.
			rotate = - angle / 10.0F;
			richText = ( styles & DrawTextStyles.RichText ) != 0;
			// The typographic format is used only for far alignment with RightAlignBug set and no
			// rotation; every other case gets a default StringFormat.
			if ( alignment != StringAlignment.Far || ( styles & DrawTextStyles.RightAlignBug ) == 0 || rotate != 0 )
				format = new StringFormat ();
			else
			{
				format = new StringFormat( StringFormat.GenericTypographic );
				// Removes FitBlackBox, LineLimit and NoClip from the typographic flags, so NoClip
				// comes only from the NoClipping style below.
				format.FormatFlags &= ~( StringFormatFlags.FitBlackBox | StringFormatFlags.LineLimit | StringFormatFlags.NoClip );
			}
			format.Alignment = alignment;
			format.Trimming = StringTrimming.None;
			if ( ( styles & DrawTextStyles.NoClipping ) != 0 )
				format.FormatFlags |= StringFormatFlags.NoClip;
			// Wrapping is allowed only when WordBreak is set and SingleLine is not.
			if ( ( styles & DrawTextStyles.SingleLine ) != 0 || ( styles & DrawTextStyles.WordBreak ) == 0 )
				format.FormatFlags |= StringFormatFlags.NoWrap;
			format.LineAlignment = lineAlignment;
			brush = new SolidBrush( color );
		}
		/// <summary>
		/// Defaults to a single line with no rotation.
		/// </summary>
		public DrawText( Color color, StringAlignment alignment, StringAlignment lineAlignment ) : this( color, alignment, lineAlignment, DrawTextStyles.SingleLine )
		{
		}
		public DrawText( Color color, StringAlignment alignment, StringAlignment lineAlignment, DrawTextStyles styles ) : this( color, alignment, lineAlignment, styles, 0 )
		{
		}
		public DrawText( Color color, StringAlignment alignment, StringAlignment lineAlignment, DrawTextStyles style, int angle, bool rotateCenter ) :
			this( color, alignment, lineAlignment, style, angle )
		{
			this.rotateCenter = rotateCenter;
		}
		public void Dispose()
		{
			if ( brush != null )
				brush.Dispose();
			if ( format != null )
				format.Dispose();
			if ( cachedResult != null )
				cachedResult.ReleaseFragments();
		}
		/// <summary>
		/// An empty color draws with the current brush; any other color swaps in a temporary brush
		/// for this call only, which is disposed before the saved brush is restored.
		/// </summary>
		public void DrawString( IGraphicsEx gx, Font font, string s, ref Rectangle r, Color clrText )
		{
			if ( !clrText.IsEmpty )
			{
				SolidBrush sb = brush;
				brush = new SolidBrush( clrText );
				DrawString( gx, font, s, ref r );
				brush.Dispose();
				brush = sb;
			}
			else
			{
				DrawString( gx, font, s, ref r );
			}
		}
		/// <summary>
		/// Overrides the vertical alignment for this call only and then restores it.
		/// </summary>
		public void DrawString( IGraphicsEx gx, Font font, string s, ref Rectangle r, StringAlignment newlineAlignment )
		{
			StringAlignment oldalign = format.LineAlignment;
			format.LineAlignment = newlineAlignment;
			DrawString( gx, font, s, ref r );
			format.LineAlignment = oldalign;
		}
		public void DrawString( IGraphicsEx gx, Font font, string s, Point p, StringAlignment newlineAlignment )
		{
			StringAlignment oldalign = format.LineAlignment;
			format.LineAlignment = newlineAlignment;
			DrawString( gx, font, s, p );
			format.LineAlignment = oldalign;
		}
		/// <summary>
		/// Draws at an anchor point. For rich text, FromPoint places the whole run's box around pt
		/// using the format's alignment, then fragments are drawn left to right with Near
		/// alignment, each rotated about pt. Empty text always takes the plain path.
		/// </summary>
		public void DrawString( IGraphicsEx gx, Font font, string text, Point pt )
		{
			if ( !richText || text.Length <= 0 )
				DrawString( gx, font, brush, text, pt );
			else
			{
				Rectangle r;

				PrepareCachedResult( text, font, gx );
				FromPoint( pt, cachedResult.TotalSize, out r );
				StringAlignment oldAlignment = format.Alignment;
				format.Alignment = StringAlignment.Near;
				foreach ( RichTextLayout.TextFragment textFragment in cachedResult )
				{
					r.Width = textFragment.width;
					gx.DrawStringAngle( textFragment.text, textFragment.font, textFragment.brush,
						r, format, rotate, pt );
					r.X += textFragment.width;
				}
				format.Alignment = oldAlignment;

				cachedResult.ReleaseFragments();
				cachedResult = null;
			}
		}
		/// <summary>
		/// Core point draw: the rotating call is used only when rotate is non-zero.
		/// </summary>
		void DrawString( IGraphicsEx gx, Font font, Brush brush, string text, Point pt )
		{
			if ( rotate != 0F )
				gx.DrawStringAngle( text, font, brush, pt, format, rotate );
			else
				gx.DrawString( text, font, brush, pt.X, pt.Y, format );
		}
		/// <summary>
		/// For rich text the run is first given its total measured width and placed inside r by the
		/// saved alignment, e.g. r.X = 10, r.Width = 100, total 40: Center gives X = (10 + 110 -
		/// 40) / 2 = 40, Far gives 110 - 40 = 70. Fragments are then drawn one after another from
		/// that X with Near alignment.
		/// </summary>
		public void DrawString( IGraphicsEx gx, Font font, string text, ref Rectangle r )
		{
			if ( !richText || text.Length <= 0 )
				DrawString( gx, font, brush, text, r );
			else
			{
				Rectangle rClip;
				Point center;
				PrepareCachedResult( text, font, gx );
				rClip = r;
				rClip.Width = cachedResult.TotalSize.Width;

				// Alignment is switched to Near below and restored after drawing.
				StringAlignment oldAlignment = format.Alignment;

				switch ( oldAlignment )
				{
				case StringAlignment.Near:
					break;
				case StringAlignment.Center:
					rClip.X = (r.X + r.Right - rClip.Width) / 2;
					break;
				case StringAlignment.Far:
					rClip.X = r.Right - rClip.Width;
					break;
				}

				format.Alignment = StringAlignment.Near;
				center = Point.Empty;
				// Only when rotating about the center is every fragment turned about r's midpoint;
				// otherwise each fragment goes through the core rectangle overload.
				if ( rotate != 0F && rotateCenter )
					center = new Point( ( r.X + r.Right ) / 2, ( r.Y + r.Bottom ) / 2 );

				foreach ( RichTextLayout.TextFragment textFragment in cachedResult )
				{
					rClip.Width = textFragment.width;
					if ( center.IsEmpty )
						DrawString( gx, textFragment.font, textFragment.brush, textFragment.text, rClip );
					else
						gx.DrawStringAngle( textFragment.text, textFragment.font, textFragment.brush,
							rClip, format, rotate, center );
					rClip.X += textFragment.width;
				}
				format.Alignment = oldAlignment;

				cachedResult.ReleaseFragments();
				cachedResult = null;
			}
		}
		/// <summary>
		/// Core rectangle draw: no rotation, rotation about r's center, or rotation without a given
		/// center, chosen by rotate and rotateCenter.
		/// </summary>
		void DrawString( IGraphicsEx gx, Font font, Brush brush, string text, Rectangle r )
		{
			if ( rotate == 0F )
				gx.DrawString( text, font, brush, r, format );
			else if ( rotateCenter )
			{
				Point pt = new Point( ( r.X + r.Right ) / 2, ( r.Y + r.Bottom ) / 2 );
				gx.DrawStringAngle( text, font, brush, r, format, rotate, pt );
			}
			else
				gx.DrawStringAngle( text, font, brush, r, format, rotate );
		}
		/// <summary>
		/// The layout is rebuilt when the text, font or brush changes.
		/// </summary>
		void PrepareCachedResult( string text, Font font, IGraphicsEx gx )
		{
			// Matches compares the text by value and the font and brush by reference, so assigning
			// a new Color, which replaces the brush, forces a new layout.
			if ( cachedResult == null || !cachedResult.Matches( text, font, brush ) )
			{
				if ( cachedResult != null )
					cachedResult.ReleaseFragments();
				cachedResult = new RichTextLayout( text, brush, font, gx );
			}
		}
		/// <summary>
		/// With rotation, returns the four corners of the unrotated box turned by rotate about pt,
		/// clockwise from top-left, while boundingRectangle holds the unrotated box. Without
		/// rotation it returns null and only boundingRectangle is set. Rich text is measured
		/// through the cached layout, which stays cached here.
		/// </summary>
		public Point[] GetTextBounds(IGraphicsEx gx, Font font, string text, Point pt, out Rectangle boundingRectangle)
		{
			Size textSize;

			if ( rotate != 0F )
			{
				Point[] points;
				Matrix m;

				if ( !richText )
					textSize = gx.MeasureString( text, font ).ToSize();
				else
				{
					PrepareCachedResult( text, font, gx );
					textSize = cachedResult.TotalSize;
				}

				FromPoint( pt, textSize, out boundingRectangle );

				points = new Point[ 4 ];

				points[ 0 ] = new Point( boundingRectangle.Left, boundingRectangle.Top );
				points[ 1 ] = new Point( boundingRectangle.Right, boundingRectangle.Top );
				points[ 2 ] = new Point( boundingRectangle.Right, boundingRectangle.Bottom );
				points[ 3 ] = new Point( boundingRectangle.Left, boundingRectangle.Bottom );

				// Translate, rotate, translate back turns the corners about pt instead of the
				// origin.
				m = new Matrix();
				m.Translate( pt.X, pt.Y );
				m.Rotate( rotate );
				m.Translate( -pt.X, -pt.Y );
				m.TransformPoints( points );
				m.Dispose();
				return points;
			}
			if ( richText )
			{
				PrepareCachedResult( text, font, gx );
				textSize = cachedResult.TotalSize;
				FromPoint( pt, textSize, out boundingRectangle );
				return null;
			}
			SizeF size = gx.MeasureString(text, font);
			textSize = size.ToSize() ;
			FromPoint( pt, textSize, out boundingRectangle );
			return null;
		}
		/// <summary>
		/// Places a box of textSize around pt from both alignments, e.g. Center with width 41 gives
		/// X = pt.X - 21, and Far gives X = pt.X - 41.
		/// </summary>
		void FromPoint( Point pt, Size textSize, out Rectangle r )
		{
			r = new Rectangle( 0, 0, textSize.Width, textSize.Height );
			StringAlignment alignment = format.Alignment;
			StringAlignment lineAlignment = format.LineAlignment;
			switch ( alignment )
			{
			case StringAlignment.Near:
				r.X = pt.X;
				break;
			case StringAlignment.Center:
				r.X = pt.X - (textSize.Width + 1) / 2;
				break;
			case StringAlignment.Far:
				r.X = pt.X - textSize.Width;
				break;
			}
			switch ( lineAlignment )
			{
			case StringAlignment.Near:
				r.Y = pt.Y;
				break;
			case StringAlignment.Center:
				r.Y = pt.Y - (textSize.Height + 1) / 2;
				break;
			case StringAlignment.Far:
				r.Y = pt.Y - textSize.Height;
				break;
			}
		}
		/// <summary>
		/// Sets the color of the label.
		/// </summary>
		public Color Color
		{
			get
			{
				return brush.Color;
			}
			// Setting the same color keeps the current brush, and with it any cached layout; a
			// different color disposes the old brush first.
			set
			{
				if ( brush != null )
				{
					if ( brush.Color == value )
						return;
					brush.Dispose();
				}
				brush = new SolidBrush( value );
			}
		}
		public StringAlignment Alignment
		{
			get
			{
				return format.Alignment;
			}
		}
		public StringAlignment LineAlignment
		{
			get
			{
				return format.LineAlignment;
			}
		}
		public StringFormatFlags FormatFlags
		{
			get
			{
				return format.FormatFlags;
			}
		}
		/// <summary>
		/// Removes each span from '&lt;' to the next '&gt;', e.g. "a&lt;b&gt;c&lt;/b&gt;" gives
		/// "ac". An unclosed '&lt;' drops the rest of the string. Entities are left as they are.
		/// </summary>
		public static string RichTextToPlainText( string text )
		{
			int length = text.Length;
			StringBuilder result = new StringBuilder( length );
			int index = 0;
			while ( index < length )
			{
				char c = text[ index ];
				if ( c == '<' )
				{
					index = text.IndexOf( '>', index + 1 );
					if ( index < 0 )
						break;
				}
				else
					result.Append( c );
				++index;
			}
			return result.ToString();
		}
		public StringTrimming Trimming
		{
			get
			{
				return format.Trimming;
			}
			set
			{
				format.Trimming = value;
			}
		}
		/// <summary>
		/// Rotation in degrees, already negated from the constructor's tenths.
		/// </summary>
		private float rotate;
		private bool rotateCenter;
		private StringFormat format;
		private SolidBrush brush;
		private RichTextLayout cachedResult;
		private bool richText;

		/// <summary>
		/// Wraps the text in one root element and reads it with XmlTextReader. Each text node
		/// becomes a fragment carrying the current font and brush and its measured width; widths
		/// add up to TotalSize.Width and the tallest fragment sets the height. Start tags push the
		/// current state onto a stack and end tags pop it. An XmlException stops parsing without an
		/// error and keeps the fragments built so far.
		/// </summary>
		class RichTextLayout : IEnumerable
		{
			ArrayList textFragments;
			Size textSize;
			readonly string initialText;
			readonly Font initialFont;
			readonly Brush initialBrush;

			public RichTextLayout( string text, Brush brush, Font font, IGraphicsEx gx )
			{
				initialBrush = brush;
				XmlTextReader xtr = new XmlTextReader( new StringReader( "<a>" + text + "</a>" ) );
				Stack styles = new Stack();
				initialFont    = font;
				initialText    = text;
				textFragments = new ArrayList();
				textSize = new Size( 0, 0 );
				CultureInfo cult = CultureInfo.InvariantCulture;
				try
				{
					while ( xtr.Read() )
					{
						xtr.MoveToContent();
						// Text nodes have an empty name, so an empty name marks a run of text
						// rather than a tag.
						string name = xtr.Name.ToLower( cult );
						if ( name.Length == 0 )
						{
							TextFragment frag = new TextFragment();
							frag.text  = xtr.Value;
							frag.font  = font;
							frag.brush = brush;
							Size fragSize = GetMeasureSizes( gx.Graphics, frag.text, font );
							frag.width = fragSize.Width;
							textFragments.Add( frag );
							textSize.Width += frag.width;
							if ( fragSize.Height > textSize.Height )
								textSize.Height = fragSize.Height;
						}
						else if ( !xtr.IsEmptyElement )
						{
							switch ( name )
							{
							case "b":
								DoAttribute( xtr, styles, ref font, FontStyle.Bold );
								break;
							case "u":
								DoAttribute( xtr, styles, ref font, FontStyle.Underline );
								break;
							case "i":
								DoAttribute( xtr, styles, ref font, FontStyle.Italic );
								break;
							case "font":
							{
								if ( xtr.IsStartElement() )
								{
									string attr = xtr.GetAttribute( "color" );
									// The brush is pushed before the font, so the closing tag pops
									// the font first and then the brush.
									styles.Push( brush );
									styles.Push( font );
									if ( attr != null )
									{
										// Only an XmlException from the color conversion is
										// ignored, and in that case the previous brush stays in
										// use.
										try
										{
											Color clr = DravoTec.WinForms.ChartHelpers.StringToColor( attr );
											brush = new SolidBrush( clr );
										}
										catch ( XmlException )
										{}
									}
									string s = xtr.GetAttribute( "face" );
									if ( s != null )
										font = new Font( s, font.SizeInPoints, font.Style );
								}
								else
								{
									font = ( Font ) styles.Pop();
									brush = ( Brush ) styles.Pop();
								}
								break;
							}
							case "s":
								DoAttribute( xtr, styles, ref font, FontStyle.Strikeout );
								break;
							}
						}
					}
				}
				catch ( XmlException )
				{
				}
				xtr.Close();
			}
			/// <summary>
			/// On a start tag, saves the font and derives a new one with the extra style added; on
			/// the end tag, restores the saved font.
			/// </summary>
			static void DoAttribute( XmlTextReader xtr, Stack styles, ref Font font, FontStyle fs )
			{
				if ( xtr.IsStartElement() )
				{
					styles.Push( font );
					font = new Font( font, font.Style | fs );
				}
				else
					font = ( Font ) styles.Pop();
			}
			/// <summary>
			/// Measures the whole string as one character range inside a 1000 x 1000 box and rounds
			/// the far edges up by truncating +1, e.g. Right 37.6 gives width 38. Empty text gives
			/// Size.Empty.
			/// </summary>
			static Size GetMeasureSizes( Graphics gx, string text, Font font )
			{
				if ( text.Length == 0 )
					return Size.Empty;
				StringFormat sf = new StringFormat();
				sf.Trimming = StringTrimming.None;
				RectangleF bounds = new RectangleF( 0f, 0f, 1000f, 1000f );
				CharacterRange[] cr = new CharacterRange[ 1 ];
				cr[ 0 ] = new CharacterRange( 0, text.Length );
				Region[] regions = new Region[ 1 ];
				sf.SetMeasurableCharacterRanges( cr );
				regions = gx.MeasureCharacterRanges( text, font, bounds, sf );
				bounds = regions[ 0 ].GetBounds( gx );
				foreach ( Region rg in regions )
					rg.Dispose();
				sf.Dispose();
				Size result = new Size( (int) ( bounds.Right + 1f ), (int) ( bounds.Bottom + 1f ));
				return result;
			}
			/// <summary>
			/// Disposes only the fonts and brushes this layout created, i.e. those that differ from
			/// the initial font and brush, which belong to the caller. Nulling the list makes a
			/// second call return at once.
			/// </summary>
			public void ReleaseFragments()
			{
				if ( textFragments == null )
					return;
				foreach ( TextFragment tf in textFragments )
				{
					if ( tf.font != initialFont)
						tf.font.Dispose();
					if ( tf.brush != initialBrush )
						tf.brush.Dispose();
				}
				textFragments = null;
			}
			public bool Matches( string text, Font font, Brush brush )
			{
				return initialText == text && initialFont == font && initialBrush == brush;
			}
			public Size TotalSize
			{
				get
				{
					return textSize;
				}
			}
			public string GetSourceText()
			{
				return initialText;
			}
			#region IEnumerable Members

			public IEnumerator GetEnumerator()
			{
				return textFragments.GetEnumerator();
			}

			#endregion
			public class TextFragment
			{
				public string text;
				public Brush brush;
				public Font font;
				public int width;
			}
		};
	}
}
