using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DravoTec.WinForms;
using DravoTec.WinForms.Internal;
using DravoTec.WinForms.Statistical;

namespace DravoTec.WinForms.Statistical
{
	#region Helpers

	internal class StudyHelpers
	{
		internal static void SwapLimits (ref int L, ref int U)
		{
			int temp = L;
			L = U;
			U = temp;
		}

		internal static void DisposeOf (ref Font font, bool fontConfigured)
		{
			if (fontConfigured && font != null)
			{
				font.Dispose ();
				font = null;
			}
		}

		#region Font Selection
		internal static Font SelectFont (Font f)
		{
			FontDialog fd = new FontDialog ();
			fd.Font = f;
			if (fd.ShowDialog () == DialogResult.OK)
				f = fd.Font;
			return f;
		}
		#endregion

		#region Pen Creation
		internal static Pen CreatePenInstance (Color color, float width)
		{
			return new Pen (color, width);
		}
		#endregion

		#region Legend Helpers
		internal static string[] CreateLegend (ILabelCollection labels)
		{
			string[] leg = null;
			int labelCount = labels.CountNotEmpty;
			if (labelCount > 0)
			{
				leg = new string [labelCount];
				for (int n=0; n<labelCount; ++n)
					leg [n] = labels [n];
			}
			return leg;
		}

		internal static void ApplyLegend (ILabelCollection labels, string[] legValues)
		{
			labels.Clear ();
			if (legValues != null)
			{
				int labelCount = legValues.Length;
				for (int n=0; n<labelCount; ++n)
					labels [n] = legValues [n];
			}
		}
		#endregion

		#region Bitmap Resources
		internal static System.Drawing.Bitmap CreateBitmap (string resName)
		{
			System.Drawing.Bitmap bmp = new System.Drawing.Bitmap (
#if !COMPACT_FRAMEWORK
				typeof (Statistics),
#endif
				"res." + resName + ".png"
			);
			bmp.Tag = resName;
			return bmp;
		}
		#endregion
	}
	#endregion
}
