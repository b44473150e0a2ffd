using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using be.cyladex.nbtfile.doip;
using Xunit;

namespace Tests
{
	public class FunctionListTests
	{
		// A function list of the data model (TTDeviceList on the base classes' TTSortedList): kept in key order, and
		// every add, remove and clear told to its listeners, as the table manager and the forms rely on.
		[Fact]
		public void FunctionListKeepsKeyOrderAndReportsEachChange()
		{
			var table = new DoipTable(5);
			var seen = new List<NotifyCollectionChangedAction>();
			table.flags.CollectionChanged += (s, e) => seen.Add(e.Action);

			table.flags.Add(9, new TTFlag("Night", 9));
			table.flags.Add(3, new TTFlag("Day", 3));
			Assert.Equal(new[] { 3, 9 }, table.flags.Keys.ToArray());
			Assert.Equal("Day", table.flags.Values[0].Name);

			table.flags.Remove(9);
			table.flags.Clear();
			Assert.Equal(new[] { NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Add,
				NotifyCollectionChangedAction.Remove, NotifyCollectionChangedAction.Reset }, seen.ToArray());
		}
	}
}
