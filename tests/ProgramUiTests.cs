using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using be.cyladex.dalitable.dalitable;
using be.cyladex.guitable.guitable;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.users;
using be.cyladex.prosoft;
using be.cyladex.prosoft.Classes;
using be.cyladex.prosoft.connections;
using be.cyladex.prosoft.diagnostics;
using be.cyladex.prosoft.forms;
using be.cyladex.prosoft.forms.gui;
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

	public class ProgramUiTests
	{
		private static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		// Steps 0, 1 and 3 of Edit > Inputs > New: New in the list, the interface of the given kind in the selector, and
		// OK in the list once the input form (step 2) is closed.
		private static bool NewInterfaceSteps(Form top, ref int step, Interfaces kind)
		{
			if (step == 0 && top is FormList) { step = 1; top.BeginInvoke(new Action(() => Field<Button>(top, "btnNew").PerformClick())); return true; }
			if (step == 3 && top is FormList) { step = 4; Field<Button>(top, "btnOK").PerformClick(); if (!top.IsDisposed) top.Close(); return true; }
			if (step != 1 || !(top is FormSelectInterface)) return false;
			step = 2;
			Field<ListView>(top, "lsvInterfaces").Items.Cast<ListViewItem>().First(i => (int)i.Tag == (int)kind).Selected = true;
			top.BeginInvoke(new Action(() => { top.DialogResult = DialogResult.OK; top.Close(); }));
			return true;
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

		// Log out: when the log out ends, the link's "Logging out..." steps stop at once and the link reads "Log out"
		// again, without holding the window.
		[Fact]
		public void TheEndOfALogOutStopsTheLinksStepsAtOnce()
		{
			using (var form = new Form())
			{
				var control = new LogoutControl();
				form.Controls.Add(control);
				form.Show();
				var loggingOut = typeof(LogoutControl).GetProperty("IsLoggingOut", BindingFlags.NonPublic | BindingFlags.Instance);
				loggingOut.SetValue(control, true);
				while (Field<System.Threading.Tasks.Task>(control, "_loggingOutAnimation").Status != System.Threading.Tasks.TaskStatus.Running) System.Threading.Thread.Sleep(10);
				System.Threading.Thread.Sleep(100);
				var watch = Stopwatch.StartNew();
				loggingOut.SetValue(control, false);
				Assert.True(watch.ElapsedMilliseconds < 1000, watch.ElapsedMilliseconds + " ms");
				Assert.Equal("Log out", Field<LinkLabel>(control, "lnkLogOut").Text);
			}
		}

		// Factory reset: the unit's network console may start an image's progress at "0/total"; the line sets the
		// rootfs bar to 0 and the next lines are still followed.
		[Fact]
		public void FactoryResetProgressMayStartAtZero()
		{
			using (var reset = new be.cyladex.nbtbase.forms.FormComFactoryReset(null))
			{
				reset.GetType().GetMethod("ResetWithoutPassthrough", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(reset, null);
				var processLine = reset.GetType().GetMethod("processLine", BindingFlags.NonPublic | BindingFlags.Instance);
				processLine.Invoke(reset, new object[] { "Processing update 'rootfs'\n" });
				processLine.Invoke(reset, new object[] { "0/3\n" });
				var bar = Field<ProgressBar>(reset, "progressBarRootfs");
				Assert.Equal(0, bar.Value);
				processLine.Invoke(reset, new object[] { "2/3\n" });
				Assert.Equal(2, bar.Value);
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
				var down = selection.Controls[0].Controls.OfType<FlowLayoutPanel>().Last().Controls.OfType<Button>().Last(); // Up, then Down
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

		// Wind sensor presets: another day or night item chosen in the boxes is stored in the sensor.
		[Fact]
		public void WindPresetsChosenInTheBoxesAreStoredInTheSensor()
		{
			var sensor = new TTSensor((int)Sensors.WIND_SENSOR, 0, 10, 5, 0, 0, new int[2], new int[2], new int[2], new int[2], "Wind", 0, 1, 1, "m/s", 0, 40, 1, "");
			using (var form = new Form())
			using (var presets = new WindPresetControl { CurrentSensor = sensor })
			{
				form.Controls.Add(presets);
				form.Show();
				var day = Field<DomainUpDown>(presets, "udPresetDay");
				var night = Field<DomainUpDown>(presets, "udPresetNight");
				day.SelectedIndex = day.Items.Count / 2;
				night.SelectedIndex = night.Items.Count / 4;

				Assert.NotEqual(10f, sensor.GetDay());
				Assert.Equal(((DudObject)day.SelectedItem).GetFloatIndex(), sensor.GetDay());
				Assert.Equal(((DudObject)night.SelectedItem).GetFloatIndex(), sensor.GetNight());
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

		// The program reads its default icons and the rotate cursor beside the exe (here the runner's).
		private static void CopyGuiFilesBesideTheProgram()
		{
			string built = AppDomain.CurrentDomain.BaseDirectory;
			foreach (var file in new[] { "GUI Icons", "Resources" }.SelectMany(f => Directory.GetFiles(Path.Combine(built, f), "*", SearchOption.AllDirectories)))
			{
				string to = Path.Combine(Application.StartupPath, file.Substring(built.Length).TrimStart('/'));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(file, to, true);
			}
		}

		// The main window on a new MICROS project, as Program.Main and File > New give it; the sign-in form and
		// message boxes are closed as a user would, and each one's caption is kept.
		private static FormMain NewMainWindow(List<string> captions, System.Windows.Forms.Timer driver)
		{
			driver.Tick += (s, e) =>
			{
				var top = Application.OpenForms.Cast<Form>().LastOrDefault();
				if (top is be.cyladex.prosoft.forms.cloud.FormLogin || (top != null && top.GetType().Name == "MessageBoxForm")) { captions.Add(top.Text); top.Close(); }
			};
			driver.Start();
			return OpenMainWindow(3);
		}

		// The factory's workspace and the main window on a new project of the given system, as Program.Main and
		// File > New give them.
		internal static FormMain OpenMainWindow(int system)
		{
			WorkspaceContext.Current = WorkspaceFactory.CreateNewWorkspaceContext("ProsoftTests");
			var main = new FormMain { StartPosition = FormStartPosition.Manual };
			main.Show();
			main.mConnector = new CentraleConnector(main);
			main.NewNBT(system);
			return main;
		}

		// Edit > Rooms > New (the list opens as a dialog): a room named in FormRoom and taken with OK shows in the
		// list, and OK closes the list without its test-online worker ending the program.
		[Fact]
		public void RoomAddedThroughFormRoomShowsInTheListAndTheListCloses()
		{
			int step = 0;
			var driver = new UiDriver(() => step);
			var main = NewMainWindow(new List<string>(), driver);
			var names = new List<string>();
			driver.Tick += (s, e) =>
			{
				var top = Application.OpenForms.Cast<Form>().Last();
				if (step == 0 && top is FormList) { step = 1; top.BeginInvoke(new Action(() => Field<Button>(top, "btnNew").PerformClick())); }
				else if (step == 1 && top is FormRoom)
				{
					step = 2;
					var name = Field<TextBox>(top, "txbName");
					name.Focus();
					name.Text = "Kitchen 2";
					top.BeginInvoke(new Action(() => Field<Button>(top, "btnOK").PerformClick()));
				}
				else if (step == 2 && top is FormList)
				{
					step = 3;
					names.AddRange(Field<DataGridView>(top, "dtgList").Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells["name"].Value)));
					Field<Button>(top, "btnOK").PerformClick();
				}
			};
			try
			{
				main.GetType().GetMethod("roomsToolStripMenuItem_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { main, EventArgs.Empty });
				// The workers the list started on its way out get the time to end.
				for (int i = 0; i < 10; i++) { System.Threading.Thread.Sleep(100); Application.DoEvents(); }
				Assert.Equal(3, step);
				Assert.Contains("Kitchen 2", names);
				Assert.DoesNotContain("", names);
			}
			finally
			{
				main.Dispose();
				WorkspaceContext.Current.Dispose();
				driver.Stop();
			}
		}

		// Edit > Rooms, Enter on the list's last row, where the grid keeps the selection: the room form opens on that
		// row's room.
		[Fact]
		public void EnterOnTheLastRowOfTheRoomListOpensThatRoom()
		{
			int step = 0, selected = -1, opened = -2;
			Exception error = null;
			var driver = new UiDriver(() => step);
			var main = NewMainWindow(new List<string>(), driver);
			driver.Tick += (s, e) =>
			{
				var top = Application.OpenForms.Cast<Form>().Last();
				if (step == 0 && top is FormList)
				{
					step = 1;
					var grid = Field<DataGridView>(top, "dtgList");
					var last = grid.Rows[grid.Rows.Count - 1];
					grid.CurrentCell = last.Cells["name"];
					selected = ((CmbObject)last.Cells["name"].Value).Index;
					top.BeginInvoke(new Action(() =>
					{
						try
						{
							typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new KeyEventArgs(Keys.Enter) });
							typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new KeyPressEventArgs('\r') });
						}
						catch (TargetInvocationException ex) { error = ex.InnerException; step = 2; }
					}));
				}
				else if (step == 1 && top is FormRoom) { step = 2; opened = Field<int>(top, "mKey"); top.Close(); }
				else if (step == 2 && top is FormList) { step = 3; Field<Button>(top, "btnOK").PerformClick(); }
			};
			try
			{
				main.GetType().GetMethod("roomsToolStripMenuItem_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { main, EventArgs.Empty });
				for (int i = 0; i < 10; i++) { System.Threading.Thread.Sleep(100); Application.DoEvents(); }
				Assert.Null(error);
				Assert.Equal(3, step);
				Assert.Equal(selected, opened);
			}
			finally
			{
				main.Dispose();
				WorkspaceContext.Current.Dispose();
				driver.Stop();
			}
		}

		// Edit > Functions, Flag, New: a flag named in FormFlag and taken with OK is in the table, and the list takes
		// input again (Mono leaves a dialog's owner disabled when the dialog is disposed before it is closed) and
		// closes with OK.
		[Fact]
		public void AFlagAddedThroughTheFunctionListLeavesTheListUsable()
		{
			AddFunctionThroughTheList<FormFlag>(Functions.FLAG, "Away flag", (step, listEnabled, main) =>
			{
				Assert.Equal(3, step);
				Assert.True(listEnabled);
				Assert.True(main.Enabled);
				Assert.Contains(WorkspaceContext.Current.DoipTableManager.DoipTable.flags.Values, f => f.Name == "Away flag");
			});
		}

		// Edit > Functions as the main window opens it: the list's kind picked, New, the name typed in the function form
		// of type TForm and OK (or, with closeBox, the form closed as its window's close box does), then the list's OK.
		// The check gets the step reached (3 when every form came), whether the list took input again, and the main window.
		private static void AddFunctionThroughTheList<TForm>(Functions kind, string name, Action<int, bool, FormMain> check, bool closeBox = false) where TForm : Form
		{
			int step = 0, ticks = 0;
			bool listEnabled = false;
			var driver = new UiDriver(() => step);
			var main = NewMainWindow(new List<string>(), driver);
			driver.Tick += (s, e) =>
			{
				var top = Application.OpenForms.Cast<Form>().Last();
				if (step == 0 && top is FormList)
				{
					step = 1;
					Field<TTLineSeparatedComboBox>(top, "cmbList").SelectKey((int)kind);
					top.BeginInvoke(new Action(() => Field<Button>(top, "btnNew").PerformClick()));
				}
				else if (step == 1 && top is TForm && closeBox) { step = 2; top.BeginInvoke(new Action(() => top.Close())); }
				else if (step == 1 && top is TForm)
				{
					step = 2;
					var box = Field<TextBox>(top, "txbName");
					box.Focus();
					box.Text = name;
					top.BeginInvoke(new Action(() => Field<Button>(top, "btnOK").PerformClick()));
				}
				else if (step == 2 && top is FormList) { step = 3; listEnabled = top.Enabled; Field<Button>(top, "btnOK").PerformClick(); }
				else if (++ticks > 50 && top is FormList) top.DialogResult = DialogResult.Cancel; // the list did not close: it is closed, the test fails
			};
			try
			{
				main.GetType().GetMethod("functionsToolStripMenuItem_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { main, EventArgs.Empty });
				check(step, listEnabled, main);
			}
			finally
			{
				main.Dispose();
				WorkspaceContext.Current.Dispose();
				driver.Stop();
			}
		}

		// Edit > Outputs > New, a TDS13621 (DALI) with a range of 32: Cancel on the range question keeps the form open
		// with the range back at 64, and OK again adds the interface, once.
		[Fact]
		public void ADaliInterfaceIsAddedByOkAfterTheRangeQuestionWasCancelled()
		{
			int step = 0;
			Exception error = null;
			var driver = new UiDriver(() => step);
			driver.Tick += (s, e) =>
			{
				var top = Application.OpenForms.Cast<Form>().LastOrDefault();
				if (top is be.cyladex.prosoft.forms.cloud.FormLogin) { top.Close(); return; }
				if (top == null || NewInterfaceSteps(top, ref step, Interfaces.TDS13621)) return;
				Action ok = () => { try { Field<Button>(top, "btnOK").PerformClick(); } catch (Exception ex) { error = ex; top.Close(); } };
				if (step == 2 && top is FormOutputDef)
				{
					step = 10;
					var range = Field<DomainUpDown>(top, "dudDaliRange");
					range.SelectedItem = range.Items.OfType<int>().First(x => x == 32);
					top.BeginInvoke(ok);
				}
				else if (step == 10 && top.GetType().Name == "MessageBoxForm") { step = 11; top.Close(); }
				else if (step == 11 && top is FormOutputDef) { step = 3; top.BeginInvoke(ok); }
			};
			driver.Start();
			var main = OpenMainWindow(3);
			try
			{
				main.GetType().GetMethod("outputsToolStripMenuItem_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { main, EventArgs.Empty });
				Assert.Null(error);
				Assert.Equal(4, step);
				Assert.Single(WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces.Values, i => i.GetKind() == (int)Interfaces.TDS13621);
			}
			finally
			{
				main.SetSaved(true);
				main.Dispose();
				WorkspaceContext.Current.Dispose();
				driver.Stop();
			}
		}

		// Edit > Functions, Condition, New, then the window's close box: the condition the form put in the table on
		// opening is gone again, as after Cancel.
		[Fact]
		public void ANewConditionClosedByItsCloseBoxIsNotKept()
		{
			AddFunctionThroughTheList<FormCondition>(Functions.COND, null, (step, listEnabled, main) =>
			{
				Assert.Equal(3, step);
				Assert.Empty(WorkspaceContext.Current.DoipTableManager.DoipTable.conditions);
			}, true);
		}

		// Edit > Functions, Local mood, New, then the window's close box: the mood the form put in the table on opening
		// is gone again, as after Cancel.
		[Fact]
		public void ANewLocalMoodClosedByItsCloseBoxIsNotKept()
		{
			AddFunctionThroughTheList<FormLMD>(Functions.LMD, null, (step, listEnabled, main) =>
			{
				Assert.Equal(3, step);
				Assert.Empty(WorkspaceContext.Current.DoipTableManager.DoipTable.localmoods);
			}, true);
		}

		// A condition over the first and third inputs, with AND before the third: OK moves the third input up beside the
		// first, and the AND with it.
		[Fact]
		public void AConditionInputMovedUpKeepsItsLogic()
		{
			var driver = new UiDriver();
			var main = NewMainWindow(new List<string>(), driver);
			try
			{
				using (var form = new FormCondition(-1, main))
				{
					var condition = Field<TTCondition>(form, "mCondition");
					condition.SetOutput(0, new TTFncSet(15, 1, 1));
					condition.SetOutput(2, new TTFncSet(15, 2, 1));
					condition.setLogic(2, 1);
					form.GetType().GetMethod("btnOK_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
					Assert.Equal(2, condition.GetOutput(1).Load);
					Assert.Equal(1, condition.GetLogic(1));
				}
			}
			finally
			{
				main.Dispose();
				WorkspaceContext.Current.Dispose();
				driver.Stop();
			}
		}

		// Edit > Outputs > Edit on the first MICROS module: its eight relays have rows, the first one takes a name, the
		// Light icon and a room, and OK gives the list back usable (Mono leaves a dialog's owner disabled when the
		// dialog is only hidden), so its OK closes it. The relay keeps what was set. Edit again opens the same module
		// (the edit reselects its row).
		[Fact]
		public void AMicrosOutputNamedThroughTheOutputFormKeepsItsIconAndRoomAndTheListCloses()
		{
			int step = 0, rows = 0;
			var driver = new UiDriver(() => step);
			var main = NewMainWindow(new List<string>(), driver);
			bool listEnabled = false;
			string again = null;
			driver.Tick += (s, e) =>
			{
				var top = Application.OpenForms.Cast<Form>().Last();
				if (step == 0 && top is FormList) { step = 1; top.BeginInvoke(new Action(() => Field<Button>(top, "btnEdit").PerformClick())); }
				else if (step == 1 && top is FormOutputDef)
				{
					step = 2;
					var loads = Field<be.cyladex.prosoft.forms.gui.OutputLoadList>(top, "normalOutputLoadList");
					rows = loads.GetOuptItems().Count(r => r.Visible);
					Field<TextBox>(loads[0], "txbName0").Text = "Hall light";
					var icon = Field<ComboBox>(loads[0], "cmbIcon0");
					icon.SelectedItem = icon.Items.Cast<CmbObject>().First(i => i.Index == 2);
					var room = Field<ComboBox>(loads[0], "cmbRoom0");
					room.SelectedIndex = 1;
					top.BeginInvoke(new Action(() => Field<Button>(top, "btnOK").PerformClick()));
				}
				else if (step == 2 && top is FormList)
				{
					step = 3;
					listEnabled = top.Enabled;
					top.BeginInvoke(new Action(() => Field<Button>(top, "btnEdit").PerformClick()));
				}
				else if (step == 3 && top is FormOutputDef)
				{
					step = 4;
					again = Field<TextBox>(Field<be.cyladex.prosoft.forms.gui.OutputLoadList>(top, "normalOutputLoadList")[0], "txbName0").Text;
					top.Close();
				}
				else if (step == 4 && top is FormList)
				{
					step = 5;
					Field<Button>(top, "btnOK").PerformClick();
					if (!top.IsDisposed) top.Close();
				}
			};
			try
			{
				main.GetType().GetMethod("outputsToolStripMenuItem_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { main, EventArgs.Empty });
				Assert.Equal(5, step);
				Assert.Equal("Hall light", again);
				Assert.Equal(8, rows);
				Assert.True(listEnabled);
				var relay = WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces.Values[0].mRelays[0];
				Assert.Equal("Hall light", relay.Name);
				Assert.Equal(2, relay.Icon);
				Assert.Equal(1, relay.Room);
			}
			finally
			{
				main.Dispose();
				WorkspaceContext.Current.Dispose();
				driver.Stop();
			}
		}

		// Edit > Inputs > New, TDS12022 (OLED, kind 48) or TDS12064 (TFT, kind 51), Customize: the OLED pages open in
		// FormOLED and the TFT screen in FormTouchScreen, not in the LCD form.
		[Theory]
		[InlineData(48, typeof(FormOLED))]
		[InlineData(51, typeof(FormTouchScreen))]
		public void CustomizeOnAnOledOrTftInputOpensItsEditor(int kind, Type editor)
		{
			int step = 0;
			var driver = new UiDriver(() => step);
			var main = NewMainWindow(new List<string>(), driver);
			var opened = new List<Type>();
			driver.Tick += (s, e) =>
			{
				var top = Application.OpenForms.Cast<Form>().Last();
				if (step == 0 && top is FormList) { step = 1; top.BeginInvoke(new Action(() => Field<Button>(top, "btnNew").PerformClick())); }
				else if (step == 1 && top is FormSelectInterface)
				{
					step = 2;
					Field<ListView>(top, "lsvInterfaces").Items.Cast<ListViewItem>().First(i => (int)i.Tag == kind).Selected = true;
					top.DialogResult = DialogResult.OK;
				}
				else if (step == 2 && top is FormInputDef)
				{
					step = 3;
					top.BeginInvoke(new Action(() => Field<Button>(top, "btnCustomize").PerformClick()));
				}
				else if (step == 3 && !(top is FormInputDef))
				{
					step = 4;
					opened.Add(top.GetType());
					top.Close();
				}
				else if (step == 4 && top is FormInputDef) { step = 5; top.Close(); }
				else if (step == 5 && top is FormList) { step = 6; top.Close(); }
			};
			try
			{
				main.GetType().GetMethod("inputsandOthersToolStripMenuItem_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { main, EventArgs.Empty });
				Assert.Equal(new[] { editor }, opened.ToArray());
			}
			finally
			{
				main.Dispose();
				WorkspaceContext.Current.Dispose();
				driver.Stop();
			}
		}

		// Guisoft on a MICROS project whose first relay has a name and a room, as a user opens it: the question and
		// the licence notice are answered OK, a TDS15105 GUI is named in FormGui. The module is set up (rotate
		// cursor, icon list, the default Camera002 icon), the relay is listed in its room, dropped on the page it
		// keeps its function, and Edit GUI item opens FormGuiItem, whose OK leaves it bound.
		[Fact]
		public void AnOutputDroppedOnAGuiPageIsBoundToItsFunction()
		{
			CopyGuiFilesBesideTheProgram();
			var seen = new List<string>();
			var driver = new UiDriver(() => string.Join(" ", seen));
			driver.Tick += (s, e) =>
			{
				var top = Application.OpenForms.Cast<Form>().LastOrDefault();
				if (top is be.cyladex.prosoft.forms.cloud.FormLogin) top.Close();
				else if (top != null && (top.GetType().Name == "MessageBoxForm" || top is FormNewGui || top is FormGui || top is FormGuiItem))
				{
					seen.Add(top.GetType().Name);
					if (top is FormNewGui) Field<RadioButton>(top, "rdbTDS15105").Checked = true;
					if (top is FormGui) { Field<TextBox>(top, "txbGuiName").Focus(); Field<TextBox>(top, "txbGuiName").Text = "Hall panel"; }
					var ok = top is FormGuiItem ? Field<Button>(top, "btnOK") : top is FormGui || top is FormNewGui ? Field<OKCancelPanel>(top, "okCancelPanel1").OKButton
						: top.Controls.OfType<Button>().First(b => b.Text == "OK");
					top.BeginInvoke(new Action(() => ok.PerformClick()));
				}
			};
			driver.Start();
			var main = OpenMainWindow(3);
			var relay = WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces.Values[0].mRelays[0];
			relay.Name = "Hall light";
			relay.Icon = 2;
			relay.Room = 1;
			try
			{
				main.GetType().GetMethod("tsbGuisoft_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { main, EventArgs.Empty });
				Assert.Equal(new[] { "MessageBoxForm", "FormNewGui", "MessageBoxForm", "FormGui" }, seen);
				Assert.NotNull(Field<Cursor>(main, "mRotateCursor"));
				Assert.NotEmpty(Field<ListView>(main, "lsvGuiIcons").Items);
				Assert.NotNull(Field<GuiIcon[]>(main, "imgDefaultIcons")[9]);

				var rooms = Field<ComboBox>(main, "cmbRooms");
				var room = rooms.Items.Cast<object>().Single(r => r.ToString() == WorkspaceContext.Current.DoipTableManager.DoipTable.rooms[1].Name);
				rooms.SelectedItem = room;
				var items = Field<ListView>(main, "lsvGuiRoomItems");
				var item = items.Items.Cast<ListViewItem>().Single(i => ((GuiButton)i.Tag).mDisplayName.Contains("Hall light"));
				var page = main.pnlGUI;
				var at = page.PointToScreen(new System.Drawing.Point(page.Width / 2, page.Height / 2));
				main.panel_DragDrop(page, new DragEventArgs(new DataObject(item.Tag), 0, at.X, at.Y, DragDropEffects.Copy, DragDropEffects.Copy));

				var gui = WorkspaceContext.Current.DoipTableManager.DoipTable.guis.Values[0];
				var placed = gui.mPages.SelectMany(p => p.mItems).Single();
				Assert.NotSame(item.Tag, placed);
				Assert.Equal(relay.mAdres, placed.mFncSet.GetTTAdres());

				main.GetType().GetField("mActiveButton", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(main, placed);
				main.GetType().GetMethod("tsmEditGuiItem_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { main, EventArgs.Empty });
				Assert.Equal("FormGuiItem", seen.Last());
				Assert.Equal(relay.mAdres, placed.mFncSet.GetTTAdres());
			}
			finally
			{
				main.Dispose();
				WorkspaceContext.Current.Dispose();
				driver.Stop();
			}
		}

		// Guisoft, a manual smart GUI: four lights dropped on the page stack in rows; with the page scrolled down two
		// rows, a fifth dropped below the last visible one goes after the four.
		[Fact]
		public void AButtonDroppedOnAScrolledSmartGuiPageGoesInTheRowUnderThePointer()
		{
			CopyGuiFilesBesideTheProgram();
			var seen = new List<string>();
			var driver = new UiDriver(() => string.Join(" ", seen));
			driver.Tick += (s, e) =>
			{
				var top = Application.OpenForms.Cast<Form>().LastOrDefault();
				if (top is be.cyladex.prosoft.forms.cloud.FormLogin) top.Close();
				else if (top != null && (top.GetType().Name == "MessageBoxForm" || top is FormNewGui || top is FormSmartGui))
				{
					seen.Add(top.GetType().Name);
					if (top is FormNewGui) Field<RadioButton>(top, "rdbManualGui").Checked = true;
					if (top is FormSmartGui) { Field<Button>(top, "btnNew").PerformClick(); Field<TextBox>(top, "txbGuiName").Focus(); Field<TextBox>(top, "txbGuiName").Text = "Hall panel"; }
					var ok = top is FormSmartGui ? Field<Button>(top, "btnOK") : top is FormNewGui ? Field<OKCancelPanel>(top, "okCancelPanel1").OKButton
						: top.Controls.OfType<Button>().First(b => b.Text == "OK");
					top.BeginInvoke(new Action(() => ok.PerformClick()));
				}
			};
			driver.Start();
			var main = OpenMainWindow(3);
			for (int i = 0; i < 5; i++)
			{
				var relay = WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces.Values[0].mRelays[i];
				relay.Name = "Light " + i;
				relay.Icon = 2;
				relay.Room = 1;
			}
			try
			{
				main.GetType().GetMethod("tsbGuisoft_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { main, EventArgs.Empty });
				Assert.Contains("FormSmartGui", seen);
				var rooms = Field<ComboBox>(main, "cmbRooms");
				rooms.SelectedItem = rooms.Items.Cast<object>().Single(r => r.ToString() == WorkspaceContext.Current.DoipTableManager.DoipTable.rooms[1].Name);
				var items = Field<ListView>(main, "lsvGuiRoomItems").Items.Cast<ListViewItem>().OrderBy(i => ((GuiButton)i.Tag).mDisplayName).ToList();
				var page = main.pnlGUI;
				Action<ListViewItem, int> drop = (item, y) =>
				{
					var at = page.PointToScreen(new System.Drawing.Point(20, y));
					main.panel_DragDrop(page, new DragEventArgs(new DataObject(item.Tag), 0, at.X, at.Y, DragDropEffects.Copy, DragDropEffects.Copy));
				};
				for (int i = 0; i < 4; i++) drop(items[i], page.Height - 1);
				page.AutoScrollMinSize = new System.Drawing.Size(0, 2000);
				page.AutoScrollPosition = new System.Drawing.Point(0, 64);
				drop(items[4], 110);

				var placed = WorkspaceContext.Current.DoipTableManager.DoipTable.guis.Values[0].mPages.SelectMany(p => p.mItems).OrderBy(b => b.Top).ToList();
				Assert.Equal(5, placed.Count);
				Assert.Equal(((GuiButton)items[4].Tag).mFncSet.GetTTAdres(), placed[4].mFncSet.GetTTAdres());
			}
			finally
			{
				main.Dispose();
				WorkspaceContext.Current.Dispose();
				driver.Stop();
			}
		}

		// Edit > Functions, GMD, New: the list's kind 10 opens the general mood form (Functions.GENERALMOOD is the GMD
		// code), and a mood named there and taken with OK is in the table (NewProjectIsSavedAndOpensAgain saves and opens one).
		[Fact]
		public void AGeneralMoodAddedThroughTheFunctionListIsInTheTable()
		{
			AddFunctionThroughTheList<FormGMD>(Functions.GMD, "All evening", (step, listEnabled, main) =>
			{
				Assert.Equal(3, step);
				Assert.Contains(WorkspaceContext.Current.DoipTableManager.DoipTable.generalmoods.Values, m => m.Name == "All evening");
			});
		}

		// File > Open of a text file named .nbt (OpenNBT keeps the current name, then OpenFile): the read message is
		// shown and the open project, its table and its name, stay.
		[Fact]
		public void AFileThatIsNoProjectLeavesTheOpenProjectInPlace()
		{
			string file = Path.Combine(Path.GetTempPath(), "notes-" + Guid.NewGuid().ToString("N") + ".nbt");
			File.WriteAllText(file, "These are notes, not a project.");
			var captions = new List<string>();
			var driver = new UiDriver(() => string.Join(" ", captions));
			var main = NewMainWindow(captions, driver);
			try
			{
				var table = WorkspaceContext.Current.DoipTableManager.DoipTable;
				string title = main.Text;
				captions.Clear();
				main.mOldFileName = main.mFilename;
				main.mFilename = file;
				main.GetType().GetMethod("OpenFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { file, true });

				Assert.Same(table, WorkspaceContext.Current.DoipTableManager.DoipTable);
				Assert.Equal(title, main.Text);
				Assert.Contains(captions, c => c.StartsWith("CYLADEX"));
			}
			finally
			{
				main.Dispose();
				WorkspaceContext.Current.Dispose();
				File.Delete(file);
				driver.Stop();
			}
		}

		// Closing the window of a changed project, Yes to saving it and a Save As to a file in a folder where it cannot be
		// written (/proc): the save reports it, and the window stays open with the project unsaved under its own name.
		[Fact]
		public void ClosingWithASaveThatCannotWriteTheFileKeepsTheWindowOpen()
		{
			var captions = new List<string>();
			var driver = new UiDriver(() => string.Join(" ", captions));
			FormMain main = null;
			bool named = false;
			driver.Tick += (s, e) =>
			{
				var top = Application.OpenForms.Cast<Form>().LastOrDefault();
				if (top is be.cyladex.prosoft.forms.cloud.FormLogin) top.Close();
				else if (top != null && top.GetType().Name == "MessageBoxForm")
				{
					captions.Add(top.Text);
					var yes = top.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Yes");
					if (yes != null) yes.PerformClick(); else top.Close();
				}
				else if (!named && top != null && top.GetType().Name == "DialogForm")
				{
					named = true;
					var dialog = Field<SaveFileDialog>(main, "DlgSave");
					((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).Text = "/proc/project.nbt";
					((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).PerformClick();
				}
			};
			driver.Start();
			main = OpenMainWindow(3);
			try
			{
				main.SetSaved(false);
				string name = main.mFilename;
				var closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
				main.GetType().GetMethod("FormMain_FormClosing", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { main, closing });

				Assert.True(named);
				Assert.Equal(2, captions.Count);
				Assert.True(closing.Cancel);
				Assert.False(main.Saved);
				Assert.Equal(name, main.mFilename);
			}
			finally
			{
				main.Dispose();
				WorkspaceContext.Current.Dispose();
				driver.Stop();
			}
		}

		// Edit > Inputs > New > TDS12022 (OLED) on a project with a named relay and dimmer: a click on its second key shows the
		// key's function tab, whose selector offers the relay function and lists the relay; picked there, it is the
		// key's short function after OK. The selector offers None and Dimmer too, and the third key set to the dimmer
		// keeps it. Opened again from the main window on that interface, its second and third keys show them, and the
		// third keeps the dimmer through File > Save As and Open.
		[Fact]
		public void AnOledKeyGetsItsFunctionThroughTheInputForm()
		{
			int step = 0;
			var driver = new UiDriver(() => step);
			var main = NewMainWindow(new List<string>(), driver);
			var relay = WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces.Values[0].mRelays[0];
			relay.Name = "Hall light";
			var dimmer = WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces.Values.SelectMany(o => o.mDimmers.Values).First();
			dimmer.Name = "Hall dimmer";
			bool shown = false, offers = false;
			string file = Path.Combine(Path.GetTempPath(), "keys-" + Guid.NewGuid().ToString("N") + ".nbt");
			driver.Tick += (s, e) =>
			{
				var top = Application.OpenForms.Cast<Form>().Last();
				if (NewInterfaceSteps(top, ref step, Interfaces.AURUS_OLED)) return;
				if (step == 2 && top is FormInputDef)
				{
					step = 3;
					Field<List<Button>>(top, "mSwitchButtons")[1].PerformClick();
					shown = Field<Panel>(top, "pnlFunctions").Visible && Field<TabControl>(top, "TBC_functions").TabPages.Contains(Field<TabPage>(top, "tab_buttonFncs"));
					var selector = Field<UserControl>(Field<Control>(top, "dualFncSelectorButton"), "fncSelector1");
					var functions = Field<TTComboBox>(selector, "cmbFunction");
					offers = functions.ContainsKey((int)Functions.NO) && functions.ContainsKey((int)Functions.DIM);
					functions.SelectedKey = (int)Functions.REL;
					Field<ComboBox>(selector, "cmbLoad").SelectedIndex = 0;
					Field<List<Button>>(top, "mSwitchButtons")[2].PerformClick();
					functions.SelectedKey = (int)Functions.DIM;
					var loads = Field<ComboBox>(selector, "cmbLoad");
					loads.SelectedItem = loads.Items.Cast<SortItem>().FirstOrDefault(i => i.GetLd() == dimmer.mAdres.mNr);
					top.BeginInvoke(new Action(() => Field<OKCancelPanel>(top, "okCancelPanel").OKButton.PerformClick()));
				}
			};
			try
			{
				main.GetType().GetMethod("inputsandOthersToolStripMenuItem_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { main, EventArgs.Empty });
				driver.Stop();
				Assert.Equal(4, step);
				Assert.True(shown);
				Assert.True(offers);
				var oled = WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Values.Single(i => i.Kind == Interfaces.AURUS_OLED);
				var set = oled.GetButtonForKey(1).kort;
				Assert.Equal(relay.mAdres, set.GetTTAdres());
				Assert.Equal(dimmer.mAdres, oled.GetButtonForKey(2).kort.GetTTAdres());
				using (var again = new FormInputDef(oled.Address.GetHashCode(), main))
				{
					again.Show();
					Field<List<Button>>(again, "mSwitchButtons")[1].PerformClick();
					Assert.True(Field<Panel>(again, "pnlFunctions").Visible);
					Assert.Equal(relay.mAdres, ((be.cyladex.nbtfile.userControls.DualFncSelector)Field<Control>(again, "dualFncSelectorButton")).ShortTTFncSet.GetTTAdres());
					Field<List<Button>>(again, "mSwitchButtons")[2].PerformClick();
					Assert.Equal(dimmer.mAdres, ((be.cyladex.nbtfile.userControls.DualFncSelector)Field<Control>(again, "dualFncSelectorButton")).ShortTTFncSet.GetTTAdres());
				}
				main.GetType().GetMethod("SaveNBT", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { file });
				main.GetType().GetMethod("OpenFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { file, true });
				Assert.Equal(dimmer.mAdres, WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[oled.Address.GetHashCode()].GetButtonForKey(2).kort.GetTTAdres());
			}
			finally
			{
				main.Dispose();
				WorkspaceContext.Current.Dispose();
				File.Delete(file);
				driver.Stop();
			}
		}

		// Edit > Inputs > New > TDS12025 (AURUS SENSE M): its motion-detector input (8) shows the motion-detector tab, whose
		// hold time is enabled once the detector has a relay as output; 2 min 30 s set there is shown again when the
		// interface is opened anew.
		[Fact]
		public void TheSenseMotionDetectorTabSetsTheHoldTime()
		{
			int step = 0;
			var driver = new UiDriver(() => step);
			var main = NewMainWindow(new List<string>(), driver);
			WorkspaceContext.Current.DoipTableManager.DoipTable.ointerfaces.Values[0].mRelays[0].Name = "Hall light";
			bool shown = false, enabled = false;
			var time = new DateTime(2000, 1, 1, 0, 2, 30);
			driver.Tick += (s, e) =>
			{
				var top = Application.OpenForms.Cast<Form>().Last();
				if (NewInterfaceSteps(top, ref step, Interfaces.AURUS_SENSE)) return;
				if (step == 2 && top is FormInputDef)
				{
					step = 3;
					((FormInputDef)top).SetActiveInput(8, DefForm.BUTTONS);
					shown = Field<TabControl>(top, "TBC_functions").TabPages.Contains(Field<TabPage>(top, "tabAURUS_SENSE"));
					var detector = Field<AURUS_Motion_Detector>(top, "AURUS_Motion_Detector1");
					var selector = Field<UserControl>(detector, "fncSelector1");
					Field<TTComboBox>(selector, "cmbFunction").SelectedKey = (int)Functions.REL;
					Field<ComboBox>(selector, "cmbLoad").SelectedIndex = 0;
					enabled = Field<DateTimePicker>(detector, "dateTimePicker1").Enabled;
					Field<DateTimePicker>(detector, "dateTimePicker1").Value = time;
					top.BeginInvoke(new Action(() => Field<OKCancelPanel>(top, "okCancelPanel").OKButton.PerformClick()));
				}
			};
			try
			{
				main.GetType().GetMethod("inputsandOthersToolStripMenuItem_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { main, EventArgs.Empty });
				driver.Stop();
				Assert.Equal(4, step);
				Assert.True(shown);
				Assert.True(enabled);
				var sense = WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Values.Single(i => i.Kind == Interfaces.AURUS_SENSE);
				using (var again = new FormInputDef(sense.Address.GetHashCode(), main))
				{
					again.Show();
					again.SetActiveInput(8, DefForm.BUTTONS);
					Assert.Equal(time, Field<DateTimePicker>(Field<AURUS_Motion_Detector>(again, "AURUS_Motion_Detector1"), "dateTimePicker1").Value);
				}
			}
			finally
			{
				main.Dispose();
				WorkspaceContext.Current.Dispose();
				driver.Stop();
			}
		}

		// A servus interface opened in the input form and its address box left unchanged: the servus it has keeps
		// its place in the project.
		[Fact]
		public void AServusKeepsItsSetupWhenItsAddressIsLeftUnchanged()
		{
			var driver = new UiDriver();
			var main = NewMainWindow(new List<string>(), driver);
			try
			{
				var table = WorkspaceContext.Current.DoipTableManager.DoipTable;
				var servusInterface = table.CreateInterface((int)Interfaces.TDS_SERVUS, table.Centrales[1]);
				int key = servusInterface.Address.GetHashCode();
				table.InputInterfaces.Add(key, servusInterface);
				var servus = new Servus();
				table.servussen.Add(key, servus);
				using (var form = new FormInputDef(key, main))
				{
					form.Show();
					form.GetType().GetMethod("txbAdress_Leave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
				}
				Assert.Same(servus, table.servussen[key]);
			}
			finally
			{
				main.Dispose();
				WorkspaceContext.Current.Dispose();
				driver.Stop();
			}
		}

		// File > Save As and File > Open of a MICROS project with a TDS12022 (a key's function, a page name and a line of
		// text) and a TDS12064 (a key's function, its favourite): the buzzer and display lines ("+;1;51", "+;1;16") their
		// writers put under both are read, so the project opens without a message and both panels keep what was set.
		[Fact]
		public void OledAndTftPanelsAreSavedAndOpenAgainWithTheirKeysTextsAndFavourite()
		{
			var captions = new List<string>();
			var driver = new UiDriver(() => string.Join(" ", captions));
			var main = NewMainWindow(captions, driver);
			string file = Path.Combine(Path.GetTempPath(), "panels-" + Guid.NewGuid().ToString("N") + ".nbt");
			try
			{
				var table = WorkspaceContext.Current.DoipTableManager.DoipTable;
				var relay = table.ointerfaces.Values[0].mRelays[0];
				relay.Name = "Hall light";
				var oled = (be.cyladex.nbtfile.doip.interfaces.AURUS_OLED_Interface)table.CreateInterface((int)Interfaces.AURUS_OLED, table.Centrales.Values[0]);
				oled.Name = "Hall OLED";
				oled.GetButtonForKey(1).SetSFncSet(new TTFncSet(relay.mAdres, 0, 0, 0));
				oled.mOledTable.mPages[0].mName = "Hall";
				oled.mOledTable.mPages[0].mButtons[1].mText = new List<string> { "Lamp" };
				table.InputInterfaces.Add(oled.Address.GetHashCode(), oled);
				var tft = (be.cyladex.nbtfile.doip.interfaces.AURUS_TFT_Interface)table.CreateInterface((int)Interfaces.AURUS_TFT, table.Centrales.Values[0]);
				tft.GetButtonForKey(0).SetSFncSet(new TTFncSet(relay.mAdres, 0, 0, 0));
				table.InputInterfaces.Add(tft.Address.GetHashCode(), tft);
				captions.Clear();

				main.GetType().GetMethod("SaveNBT", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { file });
				main.GetType().GetMethod("OpenFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { file, true });

				Assert.Empty(captions);
				var back = WorkspaceContext.Current.DoipTableManager.DoipTable;
				Assert.NotSame(table, back);
				var oledBack = (be.cyladex.nbtfile.doip.interfaces.AURUS_OLED_Interface)back.InputInterfaces[oled.Address.GetHashCode()];
				Assert.Equal("Hall OLED", oledBack.Name);
				Assert.Equal(relay.mAdres, oledBack.GetButtonForKey(1).kort.GetTTAdres());
				Assert.Equal("Hall", oledBack.mOledTable.mPages[0].mName);
				Assert.Equal(new[] { "Lamp" }, oledBack.mOledTable.mPages[0].mButtons[1].mText.ToArray());
				var tftBack = (be.cyladex.nbtfile.doip.interfaces.AURUS_TFT_Interface)back.InputInterfaces[tft.Address.GetHashCode()];
				Assert.Equal(relay.mAdres, tftBack.GetButtonForKey(0).kort.GetTTAdres());
				Assert.Equal("Hall light", ((be.cyladex.aurustft.table.TftTable)tftBack.GetScreenTable()).GetFavoritesVisuals()[0].mText);
			}
			finally
			{
				main.Dispose();
				WorkspaceContext.Current.Dispose();
				File.Delete(file);
				driver.Stop();
			}
		}

		// File > Save As and File > Open of a MICROS project with the outputs as the output form makes them: a TDS13644
		// (trailing edge, curve "Linear original"), a TDS13611 (option "Outputs 1 to 4") and a TDS13621 with one DALI
		// dimmer. The reader takes the power-fet fields and the 13611 option under the kinds the writer writes them for,
		// and the TDS13621's DALI table is written and read, so the project opens without a message and all come back.
		[Fact]
		public void PowerFetDimmerRelayDimmerOptionAndDaliOutputsAreSavedAndOpenAgain()
		{
			var captions = new List<string>();
			var driver = new UiDriver(() => string.Join(" ", captions));
			var main = NewMainWindow(captions, driver);
			string file = Path.Combine(Path.GetTempPath(), "outputs-" + Guid.NewGuid().ToString("N") + ".nbt");
			try
			{
				var table = WorkspaceContext.Current.DoipTableManager.DoipTable;
				Func<Interfaces, OutputInterface> add = kind =>
				{
					var address = table.GetNextIOAdress(table.Centrales.Values[0], true);
					var latch = table.GetNextOLatch((int)kind, table.Centrales.Values[0].Nr);
					var made = new OutputInterface((int)kind, address, latch[0], latch[1], latch[2], latch[3], "");
					table.ointerfaces.Add(address.GetHashCode(), made);
					return made;
				};
				var powerFet = add(Interfaces.TDS13644);
				var fet = (TTPowerFetDimmer)powerFet.mDimmers[0];
				fet.EdgeType = EdgeType.TrailingEdg;
				fet.CurveType = WorkspaceContext.Current.DoipTableManager.CurveTypeService.GetCurveType(3);
				var relayDimmer = add(Interfaces.TDS13611);
				be.cyladex.nbtfile.doip.Extensions.OutputInterfaceEx.SetInterfaceOptionsOfTds13611(relayDimmer, 2);
				var dali = add(Interfaces.TDS13621);
				dali.mDaliTable = new DaliTable(dali.mDimStart);
				dali.mDimmers.Add(0, new be.cyladex.nbtfile.doip.TTDimmer("Hall DALI", 0, 0, (byte)dali.Address.CentralUnit, (short)dali.mDimStart, 0));
				dali.mDaliTable.AddDimmer(0);
				captions.Clear();

				main.GetType().GetMethod("SaveNBT", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { file });
				main.GetType().GetMethod("OpenFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { file, true });

				Assert.Empty(captions);
				var back = WorkspaceContext.Current.DoipTableManager.DoipTable;
				Assert.NotSame(table, back);
				var fetBack = Assert.IsType<TTPowerFetDimmer>(back.ointerfaces[powerFet.Address.GetHashCode()].mDimmers[0]);
				Assert.Equal(EdgeType.TrailingEdg, fetBack.EdgeType);
				Assert.Equal(3, fetBack.CurveType.Id);
				var relayDimmerBack = back.ointerfaces[relayDimmer.Address.GetHashCode()];
				Assert.Equal(2, be.cyladex.nbtfile.doip.Extensions.OutputInterfaceEx.GetInterfaceOptionOfTDS13611(relayDimmerBack));
				Assert.Equal(new[] { true, true, true, true, false, false, false, false }, relayDimmerBack.mDimmers.Values.Select(d => d.Option).ToArray());
				var daliBack = back.ointerfaces[dali.Address.GetHashCode()];
				Assert.Equal("Hall DALI", daliBack.mDimmers[0].Name);
				Assert.Equal(dali.mDaliTable.GetDaliDimmer(0).GetBallastAddress(), daliBack.mDaliTable.GetDaliDimmer(0).GetBallastAddress());
			}
			finally
			{
				main.Dispose();
				WorkspaceContext.Current.Dispose();
				File.Delete(file);
				driver.Stop();
			}
		}

		// Output options: a relay power too large for a number puts the stored power back when
		// the box is left.
		[Fact]
		public void ARelayPowerTooLargeIsPutBackWhenTheBoxIsLeft()
		{
			var relay = new OutputInterface("Relays", (int)Interfaces.TDS13500, new BusAdres(1, 1, 5), 1, 0, 0, 0).mRelays.Values[0];
			relay.mPower = 60;
			using (var form = new Form())
			using (var options = new be.cyladex.prosoft.forms.gui.OutputOptions.DefaultRelayOptions { Relay = relay })
			{
				var other = new TextBox();
				form.Controls.Add(options);
				form.Controls.Add(other);
				form.Show();
				var power = Field<TextBox>(options, "txbPower");
				power.Focus();
				power.Text = "99999999999";
				other.Focus();
				Assert.Equal("60", power.Text);
				Assert.Equal(60, relay.mPower);
			}
		}

		// Functions > Tunable white: a Kelvin value typed and taken with Enter (the OK button,
		// the box keeping focus) is stored in the dimmer.
		[Fact]
		public void AKelvinValueTakenWithEnterIsStoredInTheTunableWhiteDimmer()
		{
			var captions = new List<string>();
			var driver = new UiDriver(() => string.Join(" ", captions));
			var main = NewMainWindow(captions, driver);
			try
			{
				var dimmer = WorkspaceContext.Current.DoipTableManager.CreateBasicTcDimmer(WorkspaceContext.Current.DoipTableManager.DoipTable.Centrales.Values[0].Nr);
				var form = new FormTunableWhite(main) { BasicTcDimmer = dimmer };
				form.Show();
				var warm = Field<TextBox>(form, "txtWarmWhiteKelvin");
				warm.Focus();
				warm.Text = "2900";
				form.AcceptButton.PerformClick();
				Assert.Equal(2900, dimmer.KelvinWarmWhite);
			}
			finally
			{
				main.Dispose();
				WorkspaceContext.Current.Dispose();
				driver.Stop();
			}
		}

		// Edit > Inputs > New: a TDS15200 takes its variant from the picker (kind 256 is AVSOFT's), and a TDS14065 (hvac,
		// kind 59, MULTIPLE_MODBUS's) its HVAC device from the device dialog before the input form opens (a device made
		// there is on the IR cookie); its sensor set to the IR cookie type there takes the device's limits. Saved and
		// opened again with the serial library emptied (as in a new process), both come back with their variant, device
		// and sensor.
		[Fact]
		public void AHvacGatewayAndAnIrCookieHvacWithItsSensorSetAreSavedAndOpenAgain()
		{
			int step = 0;
			bool onCookie = false;
			var driver = new UiDriver(() => step);
			var main = NewMainWindow(new List<string>(), driver);
			string file = Path.Combine(Path.GetTempPath(), "hvac-" + Guid.NewGuid().ToString("N") + ".nbt");
			var brand = new be.cyladex.irtable.irtable.SerialBrand("Test brand");
			brand.mTypes.Add("Split 25", new be.cyladex.irtable.irtable.serialtype.SerialTypeHVAC("Split 25", be.cyladex.irtable.irtable.serialtype.CarrierType.IR) { MinimumTemperature = 18 });
			be.cyladex.irtable.irtable.SerialLibrary.mSerialBrands[brand.mName] = brand;
			driver.Tick += (s, e) =>
			{
				var top = Application.OpenForms.Cast<Form>().Last();
				if ((step == 0 || step == 4) && top is FormList) { step++; top.BeginInvoke(new Action(() => Field<Button>(top, "btnNew").PerformClick())); }
				else if ((step == 1 || step == 5) && top is FormSelectInterface)
				{
					step++;
					var kind = step == 2 ? Interfaces.TDS15200 : Interfaces.IR_COOKIE_HVAC;
					Field<ListView>(top, "lsvInterfaces").Items.Cast<ListViewItem>().First(i => (int)i.Tag == (int)kind).Selected = true;
					top.BeginInvoke(new Action(() => { top.DialogResult = DialogResult.OK; top.Close(); }));
				}
				else if (step == 2 && top is FormSelectInterfaceItem)
				{
					step = 3;
					Field<ListView>(top, "lsvInterfaces").Items[1].Selected = true;
					top.BeginInvoke(new Action(() => Field<OKCancelPanel>(top, "okCancelPanel1").OKButton.PerformClick()));
				}
				else if (step == 6 && top is be.cyladex.prosoft.avsoft.FrmSelectDevice)
				{
					step = 7;
					// A device made here (Brand Type) is on the IR cookie, the only kind this dialog lists.
					using (var newDevice = new be.cyladex.prosoft.avsoft.FrmNewDevice(be.cyladex.irtable.irtable.serialtype.SerialFunctionType.HVAC, Field<be.cyladex.irtable.irtable.SerialOutput>(top, "mOutput"), null))
						onCookie = Field<RadioButton>(newDevice, "rdbIRforTDS14065").Checked;
					Field<ListView>(top, "lsvBrandType").Items.Cast<ListViewItem>().First(i => i.Group.Header == brand.mName).Selected = true;
					top.BeginInvoke(new Action(() => Field<OKCancelPanel>(top, "okCancelPanel1").OKButton.PerformClick()));
				}
				else if ((step == 3 || step == 7) && top is FormInputDef)
				{
					step++;
					if (step == 4)
					{
						var ip = Field<Control>(top, "txbIpAdres");
						ip.Focus();
						ip.Text = "127.0.0.1";
					}
					if (step == 8)
					{
						Field<List<Button>>(top, "mSensorButtons")[0].PerformClick();
						Field<TTComboBox>(top, "cmbSensorType").SelectedKey = TTSensor.TEMPERATURE_IR_COOKIE;
					}
					top.BeginInvoke(new Action(() => Field<OKCancelPanel>(top, "okCancelPanel").OKButton.PerformClick()));
				}
				else if (step == 8 && top is FormList) { step = 9; Field<Button>(top, "btnOK").PerformClick(); if (!top.IsDisposed) top.Close(); }
			};
			try
			{
				main.GetType().GetMethod("inputsandOthersToolStripMenuItem_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { main, EventArgs.Empty });
				Assert.Equal(9, step);
				Assert.True(onCookie);
				main.GetType().GetMethod("SaveNBT", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { file });
				be.cyladex.irtable.irtable.SerialLibrary.mSerialBrands.Clear();
				main.GetType().GetMethod("OpenFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { file, true });
				var back = WorkspaceContext.Current.DoipTableManager.DoipTable;
				var gateway = back.InputInterfaces.Values.Single(i => i.Kind == Interfaces.TDS15200);
				Assert.Equal(5, gateway.Option);
				var cookie = (be.cyladex.nbtfile.doip.interfaces.IR_Cookie_HVAC)back.InputInterfaces.Values.Single(i => i.Kind == Interfaces.IR_COOKIE_HVAC);
				Assert.Equal("Test brand / Split 25", cookie.GetBrandTypeString());
				var sensor = back.Sensors[cookie.Sensors.Keys.Single()];
				Assert.Equal(TTSensor.TEMPERATURE_IR_COOKIE, sensor.GetSensType());
				Assert.Equal(18, sensor.SensMinTemp);
			}
			finally
			{
				be.cyladex.irtable.irtable.SerialLibrary.mSerialBrands.Remove(brand.mName);
				new be.cyladex.irtable.irtable.SerialLibrary().SaveIRDB("", false); // the user library the reopen added it to
				main.Dispose();
				WorkspaceContext.Current.Dispose();
				File.Delete(file);
				driver.Stop();
			}
		}

		// Users (Extra > Users, modal as the program opens it): two users exported to CSV come back on
		// import into a new project, without import warnings, and stay after OK. Dialogs are answered
		// with their accept button (file dialogs on the name set before) or closed; a job runs on the
		// users form once it is open, and the form is closed if the job leaves it open.
		[Fact]
		public void UsersExportedToCsvComeBackOnImportIntoANewProjectAndStayAfterOk()
		{
			string file = Path.Combine(Path.GetTempPath(), "users-" + Guid.NewGuid().ToString("N") + ".csv");
			var shown = new List<string>();
			Action<FormUsers> job = null;
			var driver = new UiDriver(() => string.Join(" ", shown));
			driver.Tick += (s, e) =>
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
					if (f.Modal && !(f is FormUsers))
					{
						shown.Add(f.Text);
						if (f.AcceptButton != null) f.AcceptButton.PerformClick(); else f.Close();
					}
				var users = Application.OpenForms.OfType<FormUsers>().FirstOrDefault();
				var next = job;
				if (users == null || next == null) return;
				job = null;
				users.BeginInvoke(new Action(() =>
				{
					try { next(users); }
					finally { if (users.Visible) users.Close(); }
				}));
			};
			driver.Start();
			var main = OpenMainWindow(5);
			try
			{
				var menu = Field<ToolStripMenuItem>(main, "usersToolStripMenuItem");
				var table = WorkspaceContext.Current.DoipTableManager.DoipTable.users;
				table.Users.Add(new User(1, "Anna") { EmailAddress = "anna@example.org" });
				table.Users.Add(new User(2, "Ben") { ProximityTag = 4711 });
				job = form =>
				{
					Field<SaveFileDialog>(form, "dlgSave").FileName = file;
					Field<Button>(form, "btnExport").PerformClick();
					Field<Button>(form, "btnCancel").PerformClick();
				};
				menu.PerformClick();

				main.SetSaved(true);
				main.NewNBT(5);
				table = WorkspaceContext.Current.DoipTableManager.DoipTable.users;
				Assert.Empty(table.Users);
				job = form =>
				{
					Field<OpenFileDialog>(form, "dlgOpen").FileName = file;
					Field<Button>(form, "btnImport").PerformClick();
					Field<Button>(form, "btnOK").PerformClick();
				};
				menu.PerformClick();

				Assert.DoesNotContain(shown, t => t.StartsWith("Import"));
				Assert.Equal(new[] { "Anna", "Ben" }, table.Users.Select(u => u.Name).OrderBy(n => n).ToArray());
				Assert.Equal("anna@example.org", table.Users.Single(u => u.Name == "Anna").EmailAddress);
				Assert.Equal(4711u, table.Users.Single(u => u.Name == "Ben").ProximityTag);
			}
			finally
			{
				main.SetSaved(true);
				main.Dispose();
				WorkspaceContext.Current.Dispose();
				File.Delete(file);
				driver.Stop();
			}
		}

		// Extra > Central units > Import (FormHardware) of a saved one-unit project with a clock line into a new
		// project, the question answered Yes and the file chosen in the open dialog: the unit joins as unit 2 and
		// its clock line joins with it, on unit 2.
		[Fact]
		public void AUnitImportedFromASavedProjectBringsItsClockLine()
		{
			string file = Path.Combine(Path.GetTempPath(), "unit-" + Guid.NewGuid().ToString("N") + ".nbt");
			var driver = new UiDriver();
			driver.Tick += (s, e) =>
			{
				var top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
				if (top != null && top.GetType().DeclaringType == typeof(CommonDialog))
				{
					var controls = new List<Control> { top };
					for (int i = 0; i < controls.Count; i++)
						controls.AddRange(controls[i].Controls.Cast<Control>());
					controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
					top.BeginInvoke(new Action(top.AcceptButton.PerformClick));
				}
				else if (top != null)
				{
					var yes = top.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Yes");
					if (yes != null) yes.PerformClick(); else top.Close();
				}
			};
			driver.Start();
			var main = OpenMainWindow(3);
			try
			{
				var clock = new TTClockLine(DateTime.Today.AddHours(7), new TTFncSet(), 1, 3, 0, 127, 1, 1, true, "Morning");
				WorkspaceContext.Current.DoipTableManager.DoipTable.clocks.Add(clock.mAdres.GetHashCode(), clock);
				main.GetType().GetMethod("SaveNBT", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { file });
				main.NewNBT(3);
				var table = WorkspaceContext.Current.DoipTableManager.DoipTable;
				using (var form = new FormHardware(main))
				{
					form.Show();
					Field<Button>(form, "btnImport").PerformClick();
				}
				Assert.Equal(new[] { 1, 2 }, table.Centrales.Keys);
				Assert.Equal(2, table.clocks.Values.Single(c => c.Name == "Morning").Centrale);
			}
			finally
			{
				main.SetSaved(true);
				main.Dispose();
				WorkspaceContext.Current.Dispose();
				File.Delete(file);
				driver.Stop();
			}
		}

		// Extra > Central units as the main window opens it: New (unit 2), central 1 selected, Delete, OK. Then Edit >
		// Inputs > New makes its input on unit 2, the unit the main window's list shows selected.
		[Fact]
		public void ANewInputAfterTheActiveUnitIsDeletedGoesOnTheRemainingUnit()
		{
			int step = 0, central = 0;
			Exception error = null;
			var driver = new UiDriver(() => step);
			var main = NewMainWindow(new List<string>(), driver);
			driver.Tick += (s, e) =>
			{
				var top = Application.OpenForms.Cast<Form>().Last();
				if (step == 0 && top is FormHardware)
				{
					step = 1;
					top.BeginInvoke(new Action(() =>
					{
						Field<Button>(top, "btnNew").PerformClick();
						var rows = Field<DataGridView>(top, "dtgCentralUnits");
						rows.ClearSelection();
						rows.Rows[0].Selected = true;
						Field<Button>(top, "btnDelete").PerformClick();
						Field<Button>(top, "btnOK").PerformClick();
					}));
				}
				else if (step == 1 && top is FormList)
				{
					step = 2;
					top.BeginInvoke(new Action(() => { try { Field<Button>(top, "btnNew").PerformClick(); } catch (Exception ex) { error = ex; } }));
				}
				else if (step == 2 && top is FormSelectInterface)
				{
					step = 3;
					Field<ListView>(top, "lsvInterfaces").Items.Cast<ListViewItem>().First(i => (int)i.Tag == 48).Selected = true;
					top.DialogResult = DialogResult.OK;
				}
				else if (step == 3 && top is FormInputDef) { step = 4; central = ((CmbObject)Field<ComboBox>(top, "cmbCentrale").SelectedItem).Index; top.Close(); }
				else if (step >= 3 && top is FormList) { step = 5; top.Close(); }
			};
			try
			{
				main.GetType().GetMethod("tsmCentralUnits_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { main, EventArgs.Empty });
				main.GetType().GetMethod("inputsandOthersToolStripMenuItem_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { main, EventArgs.Empty });
				Assert.Null(error);
				Assert.Equal(5, step);
				Assert.Equal(2, central);
				Assert.Equal(2, ((CmbObject)Field<ToolStripComboBox>(main, "ListCentralUnits").SelectedItem)?.Index);
			}
			finally
			{
				main.SetSaved(true);
				main.Dispose();
				WorkspaceContext.Current.Dispose();
				driver.Stop();
			}
		}

		// Extra > Users, Advanced, Groups: "Staff" typed into the new row (the grid's current cell put on it as a click
		// does, then moved on to the next new row as Enter does) is the only group kept after OK. The card module lists
		// it; its access rules open in FormCardSoft with the whole form shown, "All readers" there is kept, Extra > Options
		// shows the default time zone for one it doesn't list, and the main window takes input after Extra > Options > OK.
		[Fact]
		public void AGroupTypedIntoTheUsersFormGetsItsAccessRuleInTheCardModule()
		{
			bool typed = false, ruled = false, rulesShown = false;
			string zoneShown = null;
			var driver = new UiDriver(() => "typed " + typed + ", ruled " + ruled);
			driver.Tick += (s, e) =>
			{
				var top = Application.OpenForms.Cast<Form>().LastOrDefault();
				if (top is FormUsers && !typed)
				{
					typed = true;
					top.BeginInvoke(new Action(() =>
					{
						try
						{
							Field<RadioButton>(top, "rdbAdvanced").Checked = true;
							Field<TabControl>(top, "tabControl1").SelectedIndex = 1;
							var grid = Field<DataGridView>(top, "dtgGroups");
							grid.CurrentCell = grid.Rows[grid.NewRowIndex].Cells[0];
							grid.BeginEdit(true);
							grid.EditingControl.Text = "Staff";
							grid.NotifyCurrentCellDirty(true);
							grid.CurrentCell = grid.Rows[grid.NewRowIndex].Cells[0];
							Field<Button>(top, "btnOK").PerformClick();
						}
						finally { if (top.Visible) top.Close(); }
					}));
				}
				else if (top is be.cyladex.prosoft.cardsoft.FormCardSoft && !ruled)
				{
					ruled = true;
					var panel = Field<OKCancelPanel>(top, "okCancelPanel1");
					rulesShown = top.ClientRectangle.Contains(panel.Bounds);
					Field<TTComboBox>(Field<Control>(top, "accesRuleVisual1"), "cmbReader").SelectedKey = AccessRule.READER_ALL;
					top.BeginInvoke(new Action(panel.OKButton.PerformClick));
				}
				else if (top is FormOption)
				{
					zoneShown = Field<ComboBox>(top, "cmbTimeZone").Text;
					top.BeginInvoke(new Action(Field<OKCancelPanel>(top, "okCancelPanel1").OKButton.PerformClick));
				}
				else if (top is be.cyladex.prosoft.forms.cloud.FormLogin || (top != null && top.GetType().Name == "MessageBoxForm")) top.Close();
			};
			driver.Start();
			var main = OpenMainWindow(3);
			try
			{
				Field<ToolStripMenuItem>(main, "usersToolStripMenuItem").PerformClick();
				var users = WorkspaceContext.Current.DoipTableManager.DoipTable.users;
				Assert.Equal(new[] { "Staff" }, users.mGroups.Where(g => g.mId > 1).Select(g => g.Name).ToArray());

				main.tsbCardsoft.PerformClick();
				var groups = Field<ListView>(Field<Control>(main, "usersOverviewVisual1"), "lsvGroups");
				groups.Items[0].Selected = true;
				Field<Button>(Field<Control>(main, "usersOverviewVisual1"), "btnRules").PerformClick();
				Assert.True(rulesShown);
				Assert.Contains(users.mGroups.Single(g => g.Name == "Staff").AccessRules, r => r.ReaderKey == AccessRule.READER_ALL && r.UserHasAccess);
				Assert.Equal("Defined", groups.Items[0].SubItems[1].Text);

				// A zone not in the list (a Windows name) is shown as the default one.
				WorkspaceContext.Current.DoipTableManager.DoipTable.GlbVar.setTimeZone("Romance Standard Time");
				Field<ToolStripMenuItem>(main, "optionsToolStripMenuItem").PerformClick();
				Assert.Equal("Europe/Brussels", zoneShown);
				Assert.True(main.Enabled);
			}
			finally
			{
				main.SetSaved(true);
				main.Dispose();
				WorkspaceContext.Current.Dispose();
				driver.Stop();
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
				var closer = new UiDriver(() => "printed " + printed) { Interval = 300 };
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
						top.BeginInvoke(new Action(top.AcceptButton.PerformClick));
					else if (top != null)
						top.Close();
				};
				closer.Start();
				var main = OpenMainWindow(5);
				try
				{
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
					main.Dispose();
					WorkspaceContext.Current.Dispose();
					closer.Stop();
				}
			}
		}
	}
}
