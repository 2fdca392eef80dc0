/*
 * Holds a static, writable version suffix string for this library.
 */
namespace SysaVo.WinForms.Internal
{
	internal class LibraryInfo
	{
		public static string VersionSuffix = ".8";
	}
}
