/*
 * Carries one series-point query between the highlight code and a resolver. It holds the series
 * and point indexes, whether the point is an in-between position, whether markers are connected,
 * and whether the resolver's real point should be used. Resolvers read these fields, and in
 * CanHighlight they may write their own target series and point back into them.
 * SeriesPointResolver treats -2 in Series or Point as a match-all wildcard.
 */
using System.Windows.Forms;
using System.Drawing;

using System.Security.Permissions;
using System.Security;

namespace DravoTec.WinForms.Internal.Highlight {
    public sealed class SeriesPointInfo {

        int series, point;
        bool inBetween;
        bool connectedMarkers;
        bool forcePoint;

        public SeriesPointInfo() {

        }

        public int Series {
            get {
                return this.series;
            }
            set {
                this.series = value;
            }
        }

        public int Point {
            get {
                return this.point;
            }
            set {
                this.point = value;
            }
        }

        public bool InBetween {
            get {
                return this.inBetween;
            }
            set {
                inBetween = value;
            }
        }

        public bool ConnectedMarkers {
            get {
                return this.connectedMarkers;
            }
            set {
                this.connectedMarkers = value;
            }
        }

        /// <summary>
        /// Specifies if the resolver's real point should be used when calculating the matches.
        /// </summary>
        public bool ForcePoint {
            get {
                return forcePoint;
            }
            set {
                forcePoint = value;
            }
        }
    }
}
