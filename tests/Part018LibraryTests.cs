using System;
using System.IO;
using be.cyladex.nbtfile.doip;
using be.cyladex.prosoft;
using Xunit;

namespace Tests
{
	public class Part018LibraryTests
	{
		// File > Export libraries and Import libraries (FormMain.16): the shared settings library is packed into a
		// zip by the workspace's writer and put back in its place by the reader.
		[Fact]
		public void LibraryExportedToZipIsImportedBack()
		{
			string common = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CYLADEX", "PROSOFT");
			Directory.CreateDirectory(common);
			string settings = Path.Combine(common, "Settings.xml");
			string before = File.Exists(settings) ? File.ReadAllText(settings) : null;
			string zip = Path.Combine(Path.GetTempPath(), "prosoft-library-" + Guid.NewGuid().ToString("N") + ".zip");
			var workspace = (ProsoftWorkspaceContext)WorkspaceFactory.CreateNewWorkspaceContext("ProsoftTests");
			try
			{
				File.WriteAllText(settings, "<Settings>library of this PC</Settings>");
				workspace.DoipWriter.ExportSettings(zip);
				File.Delete(settings);

				workspace.DoipReader.ImportSettings(zip, new DoipTable(5));

				Assert.Equal("<Settings>library of this PC</Settings>", File.ReadAllText(settings));
			}
			finally
			{
				if (before != null) File.WriteAllText(settings, before); else File.Delete(settings);
				File.Delete(zip);
				workspace.Dispose();
			}
		}
	}
}
