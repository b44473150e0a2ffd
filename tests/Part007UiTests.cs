using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using be.cyladex.dalitable.dalitable;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.prosoft;
using be.cyladex.prosoft.Classes;
using be.cyladex.prosoft.diagnostics;
using be.cyladex.prosoft.forms;
using be.cyladex.prosoft.usercontrols;
using NBTTABLE;
using Xunit;

namespace Tests
{
	// Starts the printer stand-in (stubs/printer/start: cupsd with a PDF printer as the default,
	// each print a PDF in /run/printer/out), and stops it after.
	public sealed class PrinterStandIn : IDisposable
	{
		public const string OutFolder = "/run/printer/out";

		public PrinterStandIn() { Run("start"); }

		public void Dispose() { Run("stop"); }

		private static void Run(string script)
		{
			var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			while (dir != null && !File.Exists(Path.Combine(dir.FullName, "stubs", "printer", script)))
				dir = dir.Parent;
			if (dir == null) throw new FileNotFoundException("stubs/printer/" + script);
			var info = new ProcessStartInfo("bash", Path.Combine(dir.FullName, "stubs", "printer", script)) { UseShellExecute = false, RedirectStandardError = true };
			using (var process = Process.Start(info))
			{
				var error = process.StandardError.ReadToEnd();
				process.WaitForExit();
				if (process.ExitCode != 0) throw new InvalidOperationException("stubs/printer/" + script + ": " + error);
			}
		}
	}

	public class Part007UiTests
	{
		private static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		// Diagnostics: a dimmer's ballast errors open in FormErrorDetail, one grid column a
		// property, with the fill weights the dimmer asks for.
		[Fact]
		public void BallastErrorsShowInTheErrorDetailGrid()
		{
			var list = new BindingList<BallastErrorDescription> { new BallastErrorDescription("BAL 3", 2, "Lamp failure") };
			using (var form = new FormErrorDetail(list, new SortedList<int, int> { { 0, 25 }, { 1, 100 }, { 2, 100 } }, "Errors", 0, null))
			{
				var grid = Field<DataGridView>(form, "dtgErrors");
				form.Show();
				Assert.Equal("Errors", form.Text);
				Assert.Equal(new[] { "Ballast", "Error", "Description" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.DataPropertyName).ToArray());
				Assert.Equal(25, grid.Columns[0].FillWeight);
				Assert.Equal("Lamp failure", grid.Rows[0].Cells[2].Value);
			}
		}

		// Opus panel: moving a function down swaps its order with the next one, and both changes
		// reach the model through the synchronisation FormInputDef sets.
		[Fact]
		public void MovingAFunctionDownSwapsOrdersAndSynchronisesBoth()
		{
			var first = new ItemSelectionFunctionItemViewModel { FunctionName = "A", OrderIndex = 1 };
			var second = new ItemSelectionFunctionItemViewModel { FunctionName = "B", OrderIndex = 2 };
			var room = new ItemSelectionRoomItemViewModel { RoomName = "Hall", FuntionsForRooms = new List<ItemSelectionFunctionItemViewModel> { second, first } };
			using (var form = new Form())
			using (var selection = new ItemSelection())
			{
				form.Controls.Add(selection);
				form.Show();
				var synced = new List<string>();
				selection.SynchronizeFunctionChangesToModel = vm => synced.Add(vm.FunctionName + vm.OrderIndex);
				selection.SetRoomItems(new List<ItemSelectionRoomItemViewModel> { room });

				var grid = Field<DataGridView>(selection, "dgrFunctions");
				Assert.Equal("A", grid.Rows[0].Cells[1].Value);
				grid.CurrentCell = grid.Rows[0].Cells[1];
				var down = selection.Controls[0].Controls.OfType<FlowLayoutPanel>().Last().Controls.OfType<Button>().Single(b => b.Text == "Down");
				down.PerformClick();

				Assert.Equal(2, first.OrderIndex);
				Assert.Equal(1, second.OrderIndex);
				Assert.Equal(new[] { "A2", "B1" }, synced.ToArray());
				Assert.Equal("B", grid.Rows[0].Cells[1].Value);
			}
		}

		// Motor levels: a typed percentage is taken as the item with the nearest key, and a
		// bound model's new key object selects the listed item.
		[Fact]
		public void UpDownCounterLinksTypedNumbersAndKeysToItems()
		{
			using (var form = new Form())
			using (var counter = new GoodDomainUpDownCounter { LinkEnteredTextWithIndex = true })
			{
				form.Controls.Add(counter);
				form.Show();
				for (int i = 0; i <= 100; i += 5) counter.Items.Add(new CmbObject(i, i + " %"));
				counter.SelectedItem = new CmbObject(40, "");
				Assert.Equal(8, counter.SelectedIndex);

				counter.UpButton();
				Assert.Equal("45 %", counter.Text);

				counter.Text = "62";
				typeof(UpDownBase).GetProperty("UserEdit", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(counter, true);
				counter.GetType().GetMethod("ValidateEditText", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(counter, null);
				Assert.Equal(60, ((CmbObject)counter.SelectedItem).Index);
			}
		}

		// New interface: discontinued groups start hidden, and the chosen type is what the
		// dialog gives back.
		[Fact]
		public void InterfacePickerHidesDiscontinuedGroupsAndGivesTheChosenType()
		{
			var current = new InterfaceGroup(true, "Current");
			current.AddData(7, "Push button");
			var old = new InterfaceGroup(false, "Discontinued");
			old.AddData(3, "Old button");
			using (var form = new FormSelectInterface(new List<InterfaceGroup> { current, old }, "Select", "Types"))
			{
				form.Show();
				var list = Field<ListView>(form, "lsvInterfaces");
				Assert.Equal(new[] { "Push button" }, list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
				Assert.Equal(-1, form.GetInterfaceType());
				list.Items[0].Selected = true;
				Assert.Equal(7, form.GetInterfaceType());
			}
		}

		// File > Print as the program opens it (FormMain's menu item, FormPrint as a dialog) on a new
		// project with two rooms and two outputs: the room, output interface and relay lists ticked
		// (the central unit list reads the program's form resources from the entry assembly, which
		// here is the test runner), OK, then OK in the print dialog; the stand-in printer turns the
		// job into a PDF that holds the room and output names. Other dialogs on the way, and FormPrint
		// if it stays open after the print, are closed.
		[Fact]
		public void ListsPrintedFromFilePrintReachThePrinter()
		{
			using (new PrinterStandIn())
			{
				bool printed = false;
				var closer = new Timer { Interval = 300 };
				closer.Tick += (s, e) =>
				{
					var top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
					if (top is FormPrint && !printed)
					{
						printed = true;
						var lists = Field<CheckedListBox>(top, "clbLists");
						for (int i = 0; i < lists.Items.Count; i++)
						{
							int list = ((CmbObject)lists.Items[i]).Index;
							if (list == (int)Functions.ROOM || list == (int)Functions.OINTERFACES || list == (int)Functions.REL)
								lists.SetItemChecked(i, true);
						}
						top.BeginInvoke(new Action(Field<Button>(top, "btnOK").PerformClick));
					}
					else if (top != null && top.GetType().DeclaringType == typeof(CommonDialog))
						top.BeginInvoke(new Action(((Button)top.AcceptButton).PerformClick));
					else if (top != null)
						top.Close();
				};
				closer.Start();
				WorkspaceContext.Current = WorkspaceFactory.CreateNewWorkspaceContext("ProsoftTests");
				var main = new FormMain();
				try
				{
					main.StartPosition = FormStartPosition.Manual;
					main.Show();
					main.mConnector = new be.cyladex.prosoft.connections.CentraleConnector(main);
					main.NewNBT(5);
					var table = WorkspaceContext.Current.DoipTableManager.DoipTable;
					table.rooms.Add(table.RoomFree(), new Room("Attic"));
					table.rooms.Add(table.RoomFree(), new Room("Cellar"));
					var relays = new OutputInterface("Relays", (int)Interfaces.TDS13500, new BusAdres(1, 1, 5), 1, 0, 0, 0);
					relays.mRelays.Values[0].Name = "Porch lamp";
					relays.mRelays.Values[1].Name = "Pool pump";
					table.ointerfaces.Add(relays.Address.GetHashCode(), relays);

					Field<ToolStripMenuItem>(main, "printToolStripMenuItem").PerformClick();
					Assert.True(printed, "the print dialog opened");
					// cups-pdf writes the file while Ghostscript makes it: read it until it is whole.
					string printedText = "";
					for (int i = 0; i < 300 && !printedText.Contains("Attic"); i++)
					{
						Application.DoEvents();
						System.Threading.Thread.Sleep(100);
						var pdf = Directory.GetFiles(PrinterStandIn.OutFolder, "*.pdf").FirstOrDefault();
						if (pdf == null) continue;
						var text = new ProcessStartInfo("pdftotext", "\"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
						using (var process = Process.Start(text))
						{
							printedText = process.StandardOutput.ReadToEnd();
							process.WaitForExit();
						}
					}
					foreach (var name in new[] { "Attic", "Cellar", "Porch lamp", "Pool pump" })
						Assert.Contains(name, printedText);
				}
				finally
				{
					closer.Stop();
					main.Dispose();
					WorkspaceContext.Current.Dispose();
				}
			}
		}
	}
}
