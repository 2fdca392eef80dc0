/*
 * Plain integer 3-D coordinate. ToString joins the three parts with commas in the current culture,
 * e.g. (4, -2, 7) gives "4,-2,7".
 */
using System.Globalization;

namespace DravoTec.WinForms.Internal;

public struct Point3D
{
	public int x;

	public int y;

	public int z;

	public Point3D(int x, int y, int z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public override string ToString()
	{
		return string.Format(CultureInfo.CurrentCulture, "{0},{1},{2}", x, y, z);
	}
}
