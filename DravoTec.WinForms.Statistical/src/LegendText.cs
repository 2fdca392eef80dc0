using System.Resources;

namespace DravoTec.WinForms.Statistical
{
	/// <summary>
	/// Legend texts of the control-chart galleries, read from the part's string table in the
	/// current UI culture.
	/// </summary>
	internal static class LegendText
	{
		private static ResourceManager resources;

		internal static string Get(string name)
		{
			if (resources == null)
			{
				resources = new ResourceManager(Statistics.GetResourceName("StringTable"), typeof(Statistics).Assembly);
				// The galleries ask for "xChart", "RChart"...: the chart names, written in other cases.
				resources.IgnoreCase = true;
			}
			return resources.GetString(name);
		}
	}
}
