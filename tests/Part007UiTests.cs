using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using be.cyladex.dalitable.dalitable;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.prosoft.Classes;
using be.cyladex.prosoft.diagnostics;
using be.cyladex.prosoft.forms;
using be.cyladex.prosoft.usercontrols;
using Xunit;

namespace Tests
{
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
	}
}
