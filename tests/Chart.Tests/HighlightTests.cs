using DravoTec.WinForms;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Internal.Highlight;
using Xunit;

namespace Chart.Tests
{
    // Highlight resolvers, used here without a chart (new Chart() is refused on this machine).
    public class HighlightTests
    {
        // A resolver for point 3 in a pane, asked about the wildcard series -2 at point 3: the
        // wildcard is in every pane, so the point decides and the item is highlighted.
        [Fact]
        public void PointResolverWithPane_MatchesTheWildcardSeriesByPoint()
        {
            IHighlightResolver resolver = new SeriesPointResolver(null, -1, 3, new Pane(), false, false);
            SeriesPointInfo info = new SeriesPointInfo();
            info.Series = -2;
            info.Point = 3;

            Assert.Equal(HighlightState.Highlighted, resolver.GetState(HighlightType.SeriesPoint, info));
        }
    }
}
