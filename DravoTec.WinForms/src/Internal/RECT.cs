using System.Globalization;
using System.Drawing;

namespace DravoTec.WinForms.Internal
{
	/// <summary>
	/// Simulates the native RECT structure.
	/// </summary>
	public struct RECT
	{
		/// <summary>
		/// Left position in pixels.
		/// </summary>
		public int left;

		/// <summary>
		/// Top position in pixels.
		/// </summary>
		public int top;

		/// <summary>
		/// Right position in pixels.
		/// </summary>
		public int right;

		/// <summary>
		/// Bottom position in pixels.
		/// </summary>
		public int bottom;

		//************************************************************
		/// <summary>
		/// Constructor for specified values.
		/// </summary>
		/// <param name="l">Left coordinate</param>
		/// <param name="t">Top coordinate</param>
		/// <param name="r">Right coordinate</param>
		/// <param name="b">Bottom coordinate</param>
		public RECT(int l, int t, int r, int b) // left, top, right, bottom
		{
			left = l;
			top = t;
			right = r;
			bottom = b;
		}

		//************************************************************
		/// <summary>
		/// Determines whether if a rectangle area is empty.
		/// </summary>
		/// <returns>True if the area is null.</returns>
		public bool IsEmpty()
		{
			// Only a zero-size rectangle with both coordinate pairs equal counts as empty; a
			// rectangle with zero width but nonzero height, such as (5,0,5,10), is not empty here.
			return left == right && top == bottom;
		}

		//************************************************************
		/// <summary>
		/// Determines the width of the rectangle.
		/// </summary>
		public int Width { get { return right-left; }}

		/// <summary>
		/// Determines the height of the rectangle.
		/// </summary>
		public int Height { get { return bottom-top; }}

		//************************************************************
		/// <summary>
		/// Widens the rectangle.
		/// </summary>
		/// <param name="nx">The horizontal to be added to the left and right sides of the rectangle.</param>
		/// <param name="ny">The vertical inflation to add to the top and bottom sides of the rectangle.</param>
		public void Inflate(int nx, int ny) // Inflate(x,y)
		{
			left -= nx;
			right += nx;
			top -= ny;
			bottom += ny;
		}

		/// <summary>
		/// Converts to a System.Drawing.Rectangle structure.
		/// </summary>
		/// <param name="r">The rectangle to be converted.</param>
		public static implicit operator Rectangle(RECT r)
		{
			// Width and height come from the edges, so (10,20,40,60) becomes a Rectangle at
			// (10,20) sized 30 by 40; an inverted RECT gives a negative size.
			return new Rectangle(r.left, r.top, r.right-r.left, r.bottom-r.top);
		}

		/// <summary>
		/// Returns a String that represents the current RECT.
		/// </summary>
		public override string ToString()
		{
			return string.Format(CultureInfo.CurrentCulture, "{0},{1},{2},{3}", left, top, right, bottom);
		}

		//************************************************************
		/// <summary>
		/// Empties the current rectangle area.
		/// </summary>
		public void SetEmpty()
		{
			left = top = right = bottom = 0;
		}

		/// <summary>
		/// Sets the rectangle to a specific size.
		/// </summary>
		/// <param name="l">Left coordinate</param>
		/// <param name="t">Top coordinate</param>
		/// <param name="r">Right coordinate</param>
		/// <param name="b">Bottom coordinate</param>
		public void SetRect(int l, int t, int r, int b) // left, top, right, bottom
		{
			left = l;
			top = t;
			right = r;
			bottom = b;
		}

		//************************************************************
		/// <summary>
		/// Determines whether if a point resides in the rectangle area.
		/// </summary>
		/// <param name="x">X coordinate of the point to be examined.</param>
		/// <param name="y">Y coordinate of the point to be examined.</param>
		/// <returns>True if the point (x,y) resides in the current instance.</returns>
		public bool Contains(int x, int y)
		{
			if (x < left) return false;
			// Both the right and bottom edges are inclusive, so (10,10) lies inside (0,0,10,10),
			// unlike System.Drawing.Rectangle.Contains.
			if (x > right) return false;
			if (y < top) return false;
			if (y > bottom) return false;
			return true;
		}

		//************************************************************
		/// <summary>
		/// Inflates the specified rectangle.
		/// </summary>
		/// <param name="r">Rectangle to inflate</param>
		public void InflateRectangle(ref Rectangle r)
		{
			// Here the four fields act as margins rather than coordinates: each side grows by its
			// own field, so margins (1,2,3,4) turn (10,10,100,100) into (9,8,104,106).
			r.X -= left;
			r.Y -= top;
			r.Width += left+right;
			r.Height += top+bottom;
		}

		/// <summary>
		/// Deflates the specified rectangle.
		/// </summary>
		/// <param name="r">Rectangle to deflate</param>
		public void DeflateRectangle(ref Rectangle r)
		{
			// The fields are margins here; margins (1,2,3,4) turn (10,10,100,100) into
			// (11,12,96,94). Margins wider than the rectangle leave a negative size.
			r.X += left;
			r.Y += top;
			r.Width -= left+right;
			r.Height -= top+bottom;
		}

		/// <summary>
		/// Deflates the specified rectangle.
		/// </summary>
		/// <param name="r">Rectangle to deflate</param>
		/// <param name="bHorz">Deflates horizontally</param>
		/// <param name="bVert">Deflates vertically</param>
		public void DeflateRectangle(ref Rectangle r, bool bHorz, bool bVert)
		{
			// Each axis is shrunk independently, so callers can trim only the horizontal or only
			// the vertical margins.
			if (bHorz) {
				r.X += left;
				r.Width -= left+right;
			}
			if (bVert) {
				r.Y += top;
				r.Height -= top+bottom;
			}
		}

		//************************************************************
		/// <summary>
		/// Returns the hash code for this r.
		/// </summary>
		/// <returns>An integer value that specifies a hash value for this RECT structure.</returns>
		public override int GetHashCode()
		{
			// A plain sum, so different rectangles with equal edge totals share a hash; Equals
			// still tells them apart.
			return left+top+right+bottom;
		}

		/// <summary>
		/// Tests whether obj is a RECT structure with the same location and size of this RECT structure.
		/// </summary>
		/// <param name="obj">The object to test.</param>
		/// <returns>This method returns true if obj is a RECT structure and its X, Y, Width, and Height properties are equal to the corresponding properties of this RECT structure; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;

			// The exact type check means a boxed Rectangle or any other type is never equal to a
			// RECT.
			if (GetType() != obj.GetType()) 
				return false;

			RECT r = (RECT )obj;
			return Equals(ref r);
		}

		/// <summary>
		/// Tests whether obj is a RECT structure with the same location and size of this RECT structure.
		/// </summary>
		/// <param name="r">The x to test.</param>
		/// <returns>Value indicating whether the object is equal to this instance.</returns>
		public bool Equals(ref RECT r)
		{
			if (left != r.left) 
				return false;
			if (top != r.top) 
				return false;
			if (right != r.right) 
				return false;
			if (bottom != r.bottom) 
				return false;
			return true;
		}

		#region Operators Equality ==, InEquality !=
		
		/// <summary>
		/// Gets a value indicating that two RECTs are equal.
		/// </summary>
		/// <param name="a">First RECT.</param>
		/// <param name="b">Second RECT.</param>
		public static bool operator ==(RECT a, RECT b)
		{
			// The parameter is a copy, so passing it by reference to Equals cannot modify the
			// caller's value.
			return a.Equals(ref b);
		}

		/// <summary>
		/// Gets a value indicating that two RECTs are not equal.
		/// </summary>
		/// <param name="a">First RECT.</param>
		/// <param name="b">Second RECT.</param>
		public static bool operator !=(RECT a, RECT b)
		{
			return !a.Equals(ref b);
		} 

		#endregion Operators Equality ==, InEquality !=
	}
}
