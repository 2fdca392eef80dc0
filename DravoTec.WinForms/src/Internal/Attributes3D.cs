using System;
using System.ComponentModel;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
    /// <summary>
    /// The chart's 3D view: on or off, oblique or rotated, the rotation angles, perspective,
    /// depth and wall thickness. Angles are kept in degrees from 0 to 359.
    /// </summary>
    public class Attributes3D : IPersistable, IRequiresAmbient
    {
        const int DefaultAngleX = 30;
        const int DefaultAngleY = 45;
        const int DefaultDepth = 100;
        const int DefaultBoxThickness = 5;

        IAmbient ambient;
        bool enabled;
        bool rotated;
        bool cluster;
        int angleX;
        int angleY;
        int perspective;
        int depth;
        int boxThickness;
        Shadow shadow;

        public Attributes3D(IAmbient ambient)
        {
            this.ambient = ambient;
            this.angleX = DefaultAngleX;
            this.angleY = DefaultAngleY;
            this.depth = DefaultDepth;
            this.boxThickness = DefaultBoxThickness;
        }

        void IRequiresAmbient.SetAmbient(IAmbient ambient)
        {
            this.ambient = ambient;
        }

        void IPersistable.Serialize(bool saving, IPersistBase persist)
        {
            persist.Serialize("Enabled", ref this.enabled, false);
            persist.Serialize("Rotated", ref this.rotated, false);
            persist.Serialize("Cluster", ref this.cluster, false);
            persist.Serialize("AngleX", ref this.angleX, DefaultAngleX);
            persist.Serialize("AngleY", ref this.angleY, DefaultAngleY);
            persist.Serialize("Perspective", ref this.perspective, 0);
            persist.Serialize("Depth", ref this.depth, DefaultDepth);
            persist.Serialize("BoxThickness", ref this.boxThickness, DefaultBoxThickness);
            this.shadow = (Shadow)persist.Serialize("Shadow", (Enum)this.shadow, (Enum)Shadow.None);
        }

        void Repaint(RepaintFlags flags)
        {
            if (this.ambient != null)
                this.ambient.Repaint(flags);
        }

        static int NormalizeAngle(int angle)
        {
            // -30 becomes 330, 400 becomes 40.
            angle %= 360;
            if (angle < 0)
                angle += 360;
            return angle;
        }

        [DefaultValue(false), NotifyParentProperty(true)]
        public bool Enabled
        {
            get { return this.enabled; }
            set
            {
                this.enabled = value;
                // The global attribute flags follow Enabled and Cluster on the next layout.
                this.Repaint(RepaintFlags.Attribute | RepaintFlags.Size);
            }
        }

        [DefaultValue(false), NotifyParentProperty(true)]
        public bool Rotated
        {
            get { return this.rotated; }
            set
            {
                this.rotated = value;
                this.Repaint(RepaintFlags.Size);
            }
        }

        [DefaultValue(false), NotifyParentProperty(true)]
        public bool Cluster
        {
            get { return this.cluster; }
            set
            {
                this.cluster = value;
                this.Repaint(RepaintFlags.Attribute | RepaintFlags.Size);
            }
        }

        [DefaultValue(DefaultAngleX), NotifyParentProperty(true)]
        public int AngleX
        {
            get { return this.angleX; }
            set
            {
                this.angleX = NormalizeAngle(value);
                this.Repaint(RepaintFlags.Size);
            }
        }

        [DefaultValue(DefaultAngleY), NotifyParentProperty(true)]
        public int AngleY
        {
            get { return this.angleY; }
            set
            {
                this.angleY = NormalizeAngle(value);
                this.Repaint(RepaintFlags.Size);
            }
        }

        /// <summary>
        /// 0 is a parallel projection; 100 draws the far end of the box at half size.
        /// </summary>
        [DefaultValue(0), NotifyParentProperty(true)]
        public int Perspective
        {
            get { return this.perspective; }
            set
            {
                this.perspective = Math.Max(0, Math.Min(value, 100));
                this.Repaint(RepaintFlags.Size);
            }
        }

        /// <summary>
        /// Depth of the 3D box in percent of the width of one mark.
        /// </summary>
        [DefaultValue(DefaultDepth), NotifyParentProperty(true)]
        public int Depth
        {
            get { return this.depth; }
            set
            {
                this.depth = Math.Max(0, value);
                this.Repaint(RepaintFlags.Size);
            }
        }

        /// <summary>
        /// Thickness of the walls and floor, in logical pixels.
        /// </summary>
        [DefaultValue(DefaultBoxThickness), NotifyParentProperty(true)]
        public int BoxThickness
        {
            get { return this.boxThickness; }
            set
            {
                this.boxThickness = Math.Max(0, value);
                this.Repaint(RepaintFlags.Size);
            }
        }

        [DefaultValue(Shadow.None), NotifyParentProperty(true)]
        public Shadow Shadow
        {
            get { return this.shadow; }
            set
            {
                this.shadow = value;
                this.Repaint(RepaintFlags.Size);
            }
        }

        /// <summary>
        /// Angle at which a horizontal round solid shows its silhouette: a quarter turn past the Y
        /// angle, as the oblique view's 112.5 is a quarter turn past its -22.5.
        /// </summary>
        [Browsable(false)]
        public float CombinedAngle
        {
            get { return 90f + this.angleY; }
        }

        /// <summary>
        /// A copy that does not repaint the chart when changed.
        /// </summary>
        internal Attributes3D CopyWithoutAmbient()
        {
            Attributes3D copy = (Attributes3D)this.MemberwiseClone();
            copy.ambient = null;
            return copy;
        }

        /// <summary>
        /// Rotates a point given relative to the view center, with y pointing up and z into the
        /// screen: first about the vertical axis by AngleY (the far side turns right), then about
        /// the horizontal axis by AngleX (the far side turns up, as seen from above).
        /// </summary>
        internal void Rotate(ref Point3D p)
        {
            double ay = this.angleY * Math.PI / 180.0;
            double ax = this.angleX * Math.PI / 180.0;
            double cosY = Math.Cos(ay), sinY = Math.Sin(ay);
            double cosX = Math.Cos(ax), sinX = Math.Sin(ax);
            double x = p.x * cosY + p.z * sinY;
            double z = -p.x * sinY + p.z * cosY;
            double y = p.y * cosX + z * sinX;
            z = -p.y * sinX + z * cosX;
            p.x = (int)Math.Round(x);
            p.y = (int)Math.Round(y);
            p.z = (int)Math.Round(z);
        }
    }
}
