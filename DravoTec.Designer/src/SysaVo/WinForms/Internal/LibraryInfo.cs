/*
 * Holds a public, writable static version suffix string.
 */
namespace SysaVo.WinForms.Internal {
	internal class LibraryInfo {
		public LibraryInfo() {
		}


        public static string VersionSuffix = ".8";
	}
}
