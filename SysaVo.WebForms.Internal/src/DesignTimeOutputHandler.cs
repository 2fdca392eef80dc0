using System.IO;
using System.Web.UI;

namespace SysaVo.WebForms.Internal
{
	public sealed class DesignTimeOutputHandler : FileOutputHandler
	{
		private string m_stateId;

		public DesignTimeOutputHandler(Page page)
		{
			// The handler must outlive the page, because the file is only deleted when the page is
			// disposed.
			page.Disposed += (_, __) => RunCleanupFile();
		}

		private void RunCleanupFile()
		{
			if (!string.IsNullOrEmpty(m_stateId))
			{
				try
				{
					// Failed deletes are ignored, and the name is cleared anyway, so a file is
					// never retried.
					File.Delete(Path.Combine(TempFolder, m_stateId));
				}
				catch
				{ }
				m_stateId = null;
			}
		}

		protected override string RootPath
		{
			get { return Path.GetTempPath(); }
		}

		protected override string GetOutputUrl(string fileName, string fileExtension, string mimeType)
		{
			fileName = Path.ChangeExtension(fileName, fileExtension);
			return "file://" + Path.Combine(TempFolder, fileName);
		}

		protected override string GetFileNameFromId(string id, string fileExtension)
		{
			return string.Format("{0}.{1}", id, fileExtension);
		}

		protected override void RemoveOldFilesIfNeeded(string stateId, string fileExtension)
		{
			RunCleanupFile();
			// For id "abc" and extension "png", the recorded name is "abc.png".
			m_stateId = GetFileNameFromId(stateId, fileExtension);
		}
	}
}
