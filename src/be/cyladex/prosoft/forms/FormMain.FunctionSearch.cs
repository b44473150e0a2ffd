/*
 * Builds a tree of where functions are used, adding child nodes under a given TreeNode.
 * FillMultiSpeedFansHList adds one node per matching fan and fills it through ZoekFunctie. The
 * ZoekFunctie overloads set default values and pass the search on to ZoekFunctieInFunctions and,
 * except for the predicate overload, to ZoekFunctieInTouchScreens. The notUsed, noOutputs and
 * cachedNodes collections are passed through every call unchanged. RemoveEmptyNodes prunes
 * childless nodes afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using be.cyladex.nbtbase;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile;
using be.cyladex.nbtfile.doip;
using be.cyladex.prosoft.classes;

namespace be.cyladex.prosoft.forms
{
	public partial class FormMain : Form, INotifyPropertyChanged
	{
		private void FillMultiSpeedFansHList<T>(TTDeviceList<int, T> functions, Functions fnc, int cen, TreeNode fanNode, SortedList<int, List<int>> notUsed, SortedList<int, List<int>> noOutputs, Dictionary<TTAdres, TreeNode> cachedNodes) where T : TTMultiSpeedFanBase
		{
			foreach (KeyValuePair<int, T> keyValuePair in functions)
			{
				// A fan is listed only if it is on centrale cen, the DOIP table finds an interface
				// for it, and its name is not empty.
				if (keyValuePair.Value.Centrale == cen && WorkspaceContext.Current.DoipTableManager.DoipTable.GetInterfaceFromMultiSpeedFan(keyValuePair.Key, fnc) != null && !keyValuePair.Value.Name.Equals(""))
				{
					TreeNode treeNode = new TreeNode(WorkspaceContext.Current.DoipTableManager.DoipTable.GetDisplayString(keyValuePair.Value, true, true), 0, 0);
					fanNode.Nodes.Add(treeNode);
					// The fan's Load is passed as ld, with steps set to 0.
					this.ZoekFunctie((int)fnc, (int)keyValuePair.Value.Load, 0, treeNode, keyValuePair.Value.Centrale, notUsed, noOutputs, cachedNodes);
				}
			}
		}

		private void RemoveEmptyNodes(TreeNode node)
		{
			for (int i = 0; i < node.Nodes.Count; i++)
			{
				if (node.Nodes[i].Nodes.Count == 0)
				{
					node.Nodes[i].Remove();
					// Removing a child shifts the later children down one place, so i is moved
					// back to recheck the same index. For children A (empty) and B (two children),
					// A is removed and B, now at index 0, is kept.
					i--;
				}
			}
			// Only direct children are checked, so a child whose own children are all empty stays.
			if (node.Nodes.Count == 0)
			{
				node.Remove();
			}
		}

		public void ZoekFunctie(int fnc, int ld, int steps, TreeNode trnode, int cen, SortedList<int, List<int>> notUsed, SortedList<int, List<int>> noOutputs, Dictionary<TTAdres, TreeNode> cachedNodes)
		{
			this.ZoekFunctie(fnc, ld, steps, 0, 0, trnode, cen, notUsed, noOutputs, cachedNodes);
		}

		/// <summary>
		/// The single room goes straight to the functions search and is wrapped in a one-item list
		/// for the touch screens.
		/// </summary>
		public void ZoekFunctie(int fnc, int ld, int steps, int icon, int room, TreeNode trnode, int cen, SortedList<int, List<int>> notUsed, SortedList<int, List<int>> noOutputs, Dictionary<TTAdres, TreeNode> cachedNodes)
		{
			this.ZoekFunctieInFunctions(fnc, ld, steps, icon, room, trnode, cen, notUsed, noOutputs, cachedNodes);
			List<int> list = new List<int>();
			list.Add(room);
			this.ZoekFunctieInTouchScreens(fnc, ld, steps, icon, list, trnode, cen, notUsed, noOutputs);
		}

		public void ZoekFunctie(Func<TTFncSet, bool> searchCriteria, int fnc, int ld, int steps, int icon, TreeNode trnode, int cen, SortedList<int, List<int>> notUsed, SortedList<int, List<int>> noOutputs, Dictionary<TTAdres, TreeNode> cachedNodes)
		{
			this.ZoekFunctieInFunctions(searchCriteria, fnc, ld, steps, icon, 0, trnode, cen, notUsed, noOutputs, cachedNodes);
		}

		/// <summary>
		/// The functions search always gets room 0; only the touch screen search receives the rooms
		/// list.
		/// </summary>
		public void ZoekFunctie(int fnc, int ld, int steps, int icon, List<int> rooms, TreeNode trnode, int cen, SortedList<int, List<int>> notUsed, SortedList<int, List<int>> noOutputs, Dictionary<TTAdres, TreeNode> cachedNodes)
		{
			this.ZoekFunctieInFunctions(fnc, ld, steps, icon, 0, trnode, cen, notUsed, noOutputs, cachedNodes);
			this.ZoekFunctieInTouchScreens(fnc, ld, steps, icon, rooms, trnode, cen, notUsed, noOutputs);
		}
	}
}
