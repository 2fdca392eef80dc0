/*
 * Highlights every point that shares one PointAttributes instance. Attribute items are lit when
 * they are that instance, and so are series points whose attributes, looked up through
 * chart.Points, are that instance; the rest are dimmed. Whole series are marked Never, while bare
 * points and all other item types stay normal. CanHighlight accepts attribute items and series
 * points only, and the event args carry the attributes.
 */
#define DEBUG

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Security;
using System.Security.Permissions;

namespace DravoTec.WinForms.Internal.Highlight
{
	/// <summary>
	/// Resolves a Highlight of a point with point attributes.
	/// </summary>
    public sealed class PointAttributesResolver : IHighlightResolver
    {
        PointAttributes pointAttributes;
        Chart chart;

        public PointAttributesResolver(Chart chart, PointAttributes attributes) {
            this.chart = chart;
            this.pointAttributes = attributes;
        }

        public override bool Equals(object obj) {
            PointAttributesResolver par = obj as PointAttributesResolver;
            if (par == null)
                return false;

            // Equality is by reference to the attributes object, so resolvers over distinct but
            // equal-looking attributes differ.
            return Object.ReferenceEquals(pointAttributes, par.pointAttributes);
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        #region IHighlightResolver implementation
        HighlightState IHighlightResolver.GetState(HighlightType highType, object item) {
            PointAttributes npa;
            switch (highType) {
                case HighlightType.Series:
                    return HighlightState.Never;
                case HighlightType.Point:
                    return HighlightState.Normal;
                case HighlightType.Attributes:
                    npa = (PointAttributes)item;
                    return Object.ReferenceEquals(npa, pointAttributes) ? HighlightState.Highlighted : HighlightState.Dimmed;
                default:
                    return HighlightState.Normal;
				// Case order does not matter in C#, so this label placed after default still
				// catches SeriesPoint items.
				case HighlightType.SeriesPoint: {
					SeriesPointInfo spi = (SeriesPointInfo)item;

					// A negative series or point index, such as the -2 wildcard, has no real point
					// to look up, so it stays normal and never reaches GetAttributes.
					if (spi.Series < 0)
						return HighlightState.Normal;
					if (spi.Point < 0)
						return HighlightState.Normal;
					npa = chart.Points.GetAttributes(spi.Series, spi.Point);
					return Object.ReferenceEquals(npa, pointAttributes) ? HighlightState.Highlighted : HighlightState.Dimmed;
				}
            }
        }

        Highlightable IHighlightResolver.CanHighlight(HighlightType highType, object item) {
        	switch (highType)
        	{
                case HighlightType.Attributes:
                    return Highlightable.Yes;
                case HighlightType.SeriesPoint:
                    // Yes and Unknown are combined as flags, so series points get a qualified
                    // answer rather than a plain Yes.
                    return Highlightable.Yes | Highlightable.Unknown;
                default:
                    return Highlightable.No;
        	}
        }

        bool IHighlightResolver.OnKey(bool down, KeyEventArgs e) {
            return false;
        }

        HighlightingEventArgs IHighlightResolver.GetHighlightingEventArgs() {
            return new HighlightingEventArgs(this.pointAttributes);
        }
        #endregion

    }
}
