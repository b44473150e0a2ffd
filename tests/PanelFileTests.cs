using System;
using System.IO;
using be.cyladex.guitable.guitable;
using be.cyladex.nbtfile.doip;
using be.cyladex.prosoft;
using Xunit;

namespace Tests
{
	public class PanelFileTests
	{
		// The panel file the main program writes for a GUI (IniWriter.WriteGui, the test export's action 1) is read
		// by the touch-panel program's reader (Cyladex.SmartLogic.XMLReader), which finds the GUI's pages.
		[Fact]
		public void PanelFileWrittenByTheProgramIsReadByThePanel()
		{
			var workspace = (ProsoftWorkspaceContext)WorkspaceFactory.CreateNewWorkspaceContext("ProsoftTests");
			try
			{
				var table = new DoipTable(5);
				workspace.DoipTableManager.DoipTable = table;
				table.InitTabel();
				var gui = new DoipGuiTable { TDS = GuiTable.GP };
				gui.SetName("Home");
				gui.mPages.Add(new GuiPage("Ground", gui.GetNextPageIndex()));
				gui.mPages.Add(new GuiPage("First", gui.GetNextPageIndex()));
				table.AddGUI(gui);

				Assert.True(workspace.DoipWriter.WriteGui(gui, 1, workspace.DoipTableManager, workspace.IconConfigurationRepository));

				string folder = Path.Combine(workspace.WorkFolderService.WorkFolderPath, "GUI_" + table.guis.IndexOfValue(gui));
				var panel = new Cyladex.SmartLogic.XMLReader(Path.Combine(folder, "output.gui")).Read(folder);

				Assert.NotNull(panel);
				Assert.Equal(new[] { "Ground", "First" }, panel.mPages.ConvertAll(p => p.mName).ToArray());
			}
			finally
			{
				workspace.Dispose();
			}
		}
	}
}
