/*
 * Holds one gradient stop: an offset, a color and an opacity. They are filled in from parsed text
 * through ParseValue or from typed values through SetValue, and each name is accepted in a long
 * and a one-letter form. SplitStops turns a stop array into the parallel color and position arrays
 * that a color blend takes.
 */
using System.Drawing;

namespace SysaVo.WebForms.Internal.Vector
{
	internal sealed class ColorStop : XamlObject, IXamlObject
	{
		public ColorStop()
		{
			_color = Color.Empty;
			_opacity = 1;
		}

		public ColorStop(float Offset, Color Color)
		{
			_offset = Offset;
			_color = Color;
			_opacity = 1;
		}

		public float Offset
		{
			get {return _offset;}
		}
		private float _offset = 0;

		public Color Color
		{
			get {return _color;}
		}
		private Color _color;


        /// <summary>
        /// True only after SetValue has stored a color; ParseValue never sets it.
        /// </summary>
        internal bool IsComplete
        {
            get { return _changed; }
        }
		private bool _changed = false;


		/// <summary>
		/// Copies index by index, so Colors[i] and Positions[i] describe the same stop; an empty
		/// input gives two empty arrays.
		/// </summary>
		public static void SplitStops(ColorStop[] Stops, out Color[] Colors, out float[] Positions)
		{
			Colors = new Color[Stops.Length];
			Positions = new float[Stops.Length];
			for (int i = 0; i < Stops.Length; i++)
			{
                ColorStop stop = Stops[i];
				Colors[i] = stop.Color;
				Positions[i] = stop.Offset;
			}
		}

        public override bool ParseValue(string Name, string Value)
        {
			switch (Name)
			{
				case "Offset":
				case "O": 
					_offset = VectorUtils.ParseFloat(Value);
					break;
				case "Color":
				case "C": 
					_color = VectorUtils.ParseColor(Value);
					break;
				case "Opacity":
				case "A": 
					_opacity = VectorUtils.ParseFloat(Value);
					break;
				default:
					return false;
			}
			return true;
        }
        bool IXamlObject.ParseValue(string Name, string Value)
        {
            return ParseValue(Name, Value);
        }
		private float _opacity;

		public override bool SetValue(string Name, object Value)
		{
			switch (Name)
			{
				case "Color":
				case "C": 
					_color = (Color)Value;
                    // An opacity stored earlier replaces the alpha, so 0.5 gives (int)(127.5) =
                    // 127; this only takes effect when Opacity is set before Color.
                    if (_opacity != 1) 
                        _color = Color.FromArgb((int)(_opacity * 255), (byte)_color.R, (byte)_color.G, (byte)_color.B);
					break;
				default:
					return base.SetValue(Name, Value);
			}

			_changed = true;
			return true;
		}
        bool IXamlObject.SetValue(string Name, object Value)
        {
            return SetValue(Name, Value);
        }
	}
}
