using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.prosoft;
using be.cyladex.prosoft.forms;
using be.cyladex.prosoft.usercontrols;
using Xunit;

namespace Tests
{
	// The voice and Opus tables the program derives from a project.
	public class VoiceAndOpusTableTests
	{
		static VoiceTable.Function VoiceFn(short load, string name, string suggestion = null)
		{
			return new VoiceTable.Function { Central = 1, FunctionType = 8, Load = load, Category = Icons.LIGHT, Name = name, SuggestionName = suggestion };
		}

		static VoiceTable.Room VoiceRoom(int index, string name, params VoiceTable.Function[] functions)
		{
			return new VoiceTable.Room { Index = index, Name = name, IsVisble = true, SortOrder = index, Funtions = functions.ToList() };
		}

		static IObserver<ItemChanged> Collect(List<ItemChanged> changes, Action completed)
		{
			return Observer.Create<ItemChanged>(changes.Add, e => { throw e; }, completed);
		}

		// On open the stored voice table is merged with the one generated from the project: names given
		// in the table stay, functions and rooms gone from the project go, new ones come in.
		[Fact]
		public void VoiceTableMergeKeepsGivenNamesAndReportsAddedAndRemovedItems()
		{
			var stored = new VoiceTable.VoiceTable { Rooms = new List<VoiceTable.Room> { VoiceRoom(1, "Kitchen", VoiceFn(1, "kitchen light"), VoiceFn(2, "old lamp")), VoiceRoom(3, "Attic") } };
			var generated = new VoiceTable.VoiceTable { Rooms = new List<VoiceTable.Room> { VoiceRoom(1, "Kitchen", VoiceFn(1, null, "Relay 1"), VoiceFn(3, null, "Relay 3")), VoiceRoom(2, "Hall") } };
			var changes = new List<ItemChanged>();
			var completed = false;

			stored.Merge(generated, Collect(changes, () => completed = true));

			Assert.True(completed);
			Assert.Equal(new[] { 1, 2 }, stored.Rooms.Select(r => r.Index));
			var kitchen = stored.Rooms[0].Funtions;
			Assert.Equal(new short[] { 1, 3 }, kitchen.Select(f => f.Load));
			Assert.Equal("kitchen light", kitchen[0].Name);
			Assert.Equal("Relay 1", kitchen[0].SuggestionName);
			Assert.Equal(new[] { "Removed Room Attic", "Added Function 3", "Removed Function 2", "Added Room Hall" },
				changes.Select(c => c.Change + " " + (c is ItemChangedT<VoiceTable.Room> r ? "Room " + r.Item.Name : "Function " + ((ItemChangedT<VoiceTable.Function>)c).Item.Load)));
		}

		// The Opus table's merge takes names and addresses from the project but keeps what was set in
		// the table: visibility, passcode, sort order.
		[Fact]
		public void OpusTableMergeKeepsVisibilityPasscodeAndOrderSetInTheTable()
		{
			Func<string, OpusTable.OpusTable> table = name => new OpusTable.OpusTable
			{
				Rooms = new List<OpusTable.Room> { new OpusTable.Room { Index = 1, Name = "Hall", IsVisble = true, Funtions = new List<OpusTable.Function> { new OpusTable.Function { Central = 1, FunctionType = 218, Load = 7, DeviceId = 7, Name = name, IsVisible = true } } } },
				Devices = new List<OpusTable.Device> { new OpusTable.Device { Id = 7, Name = name } },
				MiscellaneousFunctions = new List<OpusTable.Function>()
			};
			var stored = table("Front door");
			var function = stored.Rooms[0].Funtions[0];
			function.IsVisible = false;
			function.IsPasscodeProtected = true;
			function.SortOrder = 5;
			stored.Devices.Add(new OpusTable.Device { Id = 9, Name = "Back door" });
			var changes = new List<ItemChanged>();

			stored.Merge(table("Door phone"), Collect(changes, () => { }));

			Assert.Same(function, stored.Rooms[0].Funtions.Single());
			Assert.Equal("Door phone", function.Name);
			Assert.False(function.IsVisible);
			Assert.True(function.IsPasscodeProtected);
			Assert.Equal(5, function.SortOrder);
			Assert.Equal(new[] { 7 }, stored.Devices.Select(d => d.Id));
			var deleted = Assert.IsType<ItemChangedT<OpusTable.Device>>(Assert.Single(changes));
			Assert.Equal(Change.Deleted, deleted.Change);
			Assert.Equal(9, deleted.Item.Id);
		}

		class KeyNames : ResourceManager
		{
			public override string GetString(string name) { return "<" + name + ">"; }
		}

		class KeyTranslation : ITranslationResourceService
		{
			public ResourceManager GetResourceManager(string resourcePath) { return new KeyNames(); }
		}

		// The voice-assistance panel's export (FormMain): a copy of the table, hidden rooms and
		// unnamed functions left out, as "room / category<TAB>name" text for the clipboard.
		[Fact]
		public void VoiceConfigurationExportListsNamedFunctionsPerRoom()
		{
			var table = new VoiceTable.VoiceTable { Rooms = new List<VoiceTable.Room> { VoiceRoom(1, "Kitchen", VoiceFn(1, "kitchen light"), VoiceFn(2, null, "Relay 2")), VoiceRoom(2, "Hall", VoiceFn(3, "")) } };
			var hidden = VoiceRoom(3, "Cellar", VoiceFn(4, "cellar light"));
			hidden.IsVisble = false;
			table.Rooms.Add(hidden);

			var text = ((VoiceTable.VoiceTable)table.Clone()).FilterNonVisibleElements().ToStringExport(new KeyTranslation());

			var nl = Environment.NewLine;
			Assert.Equal("Kitchen" + nl + "<ICON_Light>\tkitchen light" + nl + nl, text);
			Assert.Equal(3, table.Rooms.Count);
			Assert.Equal(2, table.Rooms[0].Funtions.Count);
		}

		static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
		}

		// The main window's "Voice assistance" button on a new MICROS project (FormMain): the voice
		// interface it adds takes its name from the catalog, the page lists the rooms with functions
		// and the selected room's functions, and a voice name typed there is kept through Save As and Open.
		[Fact]
		public void VoicePageFromTheToolbarShowsTheProjectsRoomsAndFunctions()
		{
			var closer = new UiDriver { Interval = 300 };
			closer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) if (f.Modal) f.Close(); };
			closer.Start();
			var main = ProgramUiTests.OpenMainWindow(3);
			string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "voice-" + Guid.NewGuid().ToString("N") + ".nbt");
			try
			{
				var table = WorkspaceContext.Current.DoipTableManager.DoipTable;
				var relays = new OutputInterface("Relays", (int)Interfaces.TDS13500, new BusAdres(1, 1, 5), 1, 0, 0, 0);
				for (int i = 0; i < 2; i++)
				{
					relays.mRelays[i].Name = "Lamp " + i;
					relays.mRelays[i].Room = table.rooms.Keys[i + 1];
					relays.mRelays[i].Icon = (int)Icons.Lights;
				}
				table.ointerfaces.Add(relays.Address.GetHashCode(), relays);

				Field<ToolStripButton>(main, "tsbVoiceAssistance").PerformClick();

				Assert.Equal("Tds 16020", table.InputInterfaces.Values.OfType<VoiceInterface<VoiceTable.VoiceTable>>().Single().Name);
				var page = Field<ConfigureVoiceAssistance>(main, "ucVoiceAssistance");
				var rooms = Field<DataGridView>(page, "dgrRooms");
				var items = Field<DataGridView>(page, "dgrItems");
				Func<DataGridView, string, object[]> column = (grid, name) => grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[name].Value).ToArray();
				Assert.Equal(new object[] { table.rooms.Values[1].Name, table.rooms.Values[2].Name }, column(rooms, "roomNameDataGridViewTextBoxColumn"));
				Assert.Equal(new object[] { "Lamp 0" }, column(items, "DefaultNameColumn"));
				rooms.CurrentCell = rooms.Rows[1].Cells[0];
				Assert.Equal(new object[] { "Lamp 1" }, column(items, "DefaultNameColumn"));

				// A voice name typed on the page is there again after Save As and Open.
				// Ticking Enabled (the box's edited value, then its content click) opens the name cell.
				int enabled = items.Columns["isEnabledDataGridViewCheckBoxColumn"].Index;
				items.CurrentCell = items.Rows[0].Cells[enabled];
				((IDataGridViewEditingCell)items.CurrentCell).EditingCellFormattedValue = true;
				typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(items, new object[] { new DataGridViewCellEventArgs(enabled, 0) });
				items.BeginEdit(true);
				items.EditingControl.Text = "bedroom lamp";
				items.EndEdit();
				main.GetType().GetMethod("SaveNBT", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { file });
				main.GetType().GetMethod("OpenFile", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { file, true });
				var voice = WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Values.OfType<VoiceInterface<VoiceTable.VoiceTable>>().Single();
				Assert.Equal(new[] { "bedroom lamp" }, voice.OpusTable.Rooms.SelectMany(r => r.Funtions).Select(f => f.Name).Where(n => !string.IsNullOrEmpty(n)));
			}
			finally
			{
				main.Dispose();
				WorkspaceContext.Current.Dispose();
				closer.Stop();
				System.IO.File.Delete(file);
			}
		}
	}
}
