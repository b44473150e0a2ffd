using System.Linq;
using System.Windows.Forms;
using be.cyladex.prosoft;
using be.cyladex.prosoft.forms;
using Xunit;

namespace Tests
{
	public class MainWindowStartTests
	{
		static bool HasMenu(Control parent)
		{
			return parent.Controls.Cast<Control>().Any(c => (c is MenuStrip && ((MenuStrip)c).Items.Count > 0) || HasMenu(c));
		}

		// The start as Program.Main joins it: the workspace from the factory becomes the current one, and the
		// main window is built with its layout, shown and closed. Dialogs it opens on the way (the sign-in form,
		// messages) are answered as a user would, by closing them.
		[Fact]
		public void MainWindowOpensOnTheFactoryWorkspace()
		{
			var closer = new UiDriver { Interval = 300 };
			int dialogs = 0;
			closer.Tick += (s, e) =>
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
					if (f.Modal) { dialogs++; f.Close(); }
			};
			closer.Start();
			WorkspaceContext.Current = WorkspaceFactory.CreateNewWorkspaceContext("ProsoftTests");
			var main = new FormMain();
			try
			{
				main.StartPosition = FormStartPosition.Manual;
				main.Show();
				Application.DoEvents();
				Assert.True(main.Visible);
				Assert.True(HasMenu(main), "the main window has its menu");

				// File > New micros (ShowForm first gives the window its connector), then the options and the
				// input definition of the new project's first input interface open on it.
				main.mConnector = new be.cyladex.prosoft.connections.CentraleConnector(main);
				main.NewNBT(3);
				var table = WorkspaceContext.Current.DoipTableManager.DoipTable;
				Assert.Equal(3, table.mSystem);
				foreach (var form in new Form[] { new FormOption(main), new FormInputDef(table.InputInterfaces.Keys.First(), main) })
				{
					form.Show();
					Application.DoEvents();
					form.Close();
				}
			}
			finally
			{
				main.Dispose();
				WorkspaceContext.Current.Dispose();
				closer.Stop();
			}
		}
	}
}
