using System;
using System.IO;
using System.Linq;
using be.cyladex.nbtfile.doip;
using be.cyladex.prosoft;
using be.cyladex.prosoft.Classes;
using NBTTABLE;
using Xunit;

namespace Tests
{
	public class Part018Tests
	{
		// New project (as FormMain.NewNBT makes it), saved with the workspace's writer (FormMain.SaveNBT) and opened
		// again through NbtLoaderService (the program's open path): the rooms and the central unit come back.
		[Fact]
		public void NewProjectIsSavedAndOpensAgain()
		{
			var workspace = (ProsoftWorkspaceContext)WorkspaceFactory.CreateNewWorkspaceContext("ProsoftTests");
			var table = new DoipTable(5);
			workspace.DoipTableManager.DoipTable = table;
			table.InitTabel();
			int roomKey = table.RoomFree();
			table.rooms.Add(roomKey, new Room("Kitchen"));
			table.Centrales[1].Name = "Unit one";

			string file = Path.Combine(Path.GetTempPath(), "prosoft-test-" + Guid.NewGuid().ToString("N") + ".nbt");
			try
			{
				Assert.True(workspace.DoipWriter.WriteToDisk(file, workspace.DoipTableManager, workspace.IconConfigurationRepository));

				workspace.DoipTableManager.DoipTable = new DoipTable(3);
				new NbtLoaderService().LoadFile(file, workspace.WorkFolderService, workspace, "3.0.0.0", "");

				DoipTable back = workspace.DoipTableManager.DoipTable;
				Assert.Equal(5, back.mSystem);
				Assert.Equal("Kitchen", back.rooms[roomKey].Name);
				Assert.Equal("Unit one", back.Centrales[1].Name);
			}
			finally
			{
				File.Delete(file);
				workspace.Dispose();
			}
		}
	}
}
