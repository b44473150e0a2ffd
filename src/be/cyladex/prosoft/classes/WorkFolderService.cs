using System.IO;
using be.cyladex.nbtbase.interfaces;

namespace be.cyladex.prosoft.Classes
{
    /// <summary>
    /// The program's work folder in the temporary folder, named after the product (Program.Main
    /// empties that same folder when the program starts as the only instance). Project files are
    /// unpacked and written there.
    /// </summary>
    public class WorkFolderService : IWorkFolderService
    {
        public WorkFolderService(string productName)
        {
            WorkingFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), productName));
        }

        public DirectoryInfo WorkingFolder { get; private set; }

        public string WorkFolderPath
        {
            get { return WorkingFolder.FullName; }
        }

        public void ClearWorkFolder()
        {
            WorkingFolder.Refresh();
            if (!WorkingFolder.Exists)
            {
                WorkingFolder.Create();
                return;
            }

            foreach (var file in WorkingFolder.GetFiles())
                file.Delete();

            foreach (var folder in WorkingFolder.GetDirectories())
                folder.Delete(true);
        }
    }
}
