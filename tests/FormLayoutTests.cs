using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using be.cyladex.prosoft.forms;
using be.cyladex.prosoft.forms.gui;
using be.cyladex.prosoft.usercontrols;
using Xunit;

// Forms and their resources are opened by several test classes; under Mono two threads loading the
// resource reader for the first time at once fail with a TypeLoadException, so the classes run in turn.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public class FormLayoutTests
	{
		// Controls side by side that are neither docked nor hidden must not cover each other and have a
		// size; tables have a style for each column and row.
		static void CheckLayout(Control parent, List<string> faults)
		{
			var placed = parent.Controls.Cast<Control>()
				.Where(c => c.Visible && c.Dock == DockStyle.None && !(parent is TableLayoutPanel) && !(parent is FlowLayoutPanel)).ToList();
			for (int i = 0; i < placed.Count; i++)
			{
				if (placed[i].Width <= 0 || placed[i].Height <= 0) faults.Add(placed[i].Name + " has no size");
				for (int j = i + 1; j < placed.Count; j++)
					if (placed[i].Bounds.IntersectsWith(placed[j].Bounds))
						faults.Add(placed[i].Name + " covers " + placed[j].Name);
			}
			// The code adjusts table rows and columns through their styles (FormInputDef, FormSelectInterfaceItem).
			var table = parent as TableLayoutPanel;
			if (table != null && (table.ColumnStyles.Count < table.ColumnCount || table.RowStyles.Count < table.RowCount))
				faults.Add(table.Name + " lacks column or row styles");
			foreach (Control c in parent.Controls)
				CheckLayout(c, faults);
		}

		// Each form and control of the program in the build opens with its .resx layout (the designer's
		// ApplyResources finds its resources), shows and closes again.
		[Fact]
		public void FormsAndControlsOpenWithTheirLayoutAndClose()
		{
			var made = new Func<Control>[]
			{
				() => new CameraAdvancedOptions(), () => new CameraPreview(), () => new FormNumber(),
				() => new FormProsoft(), () => new FormTestLic(), () => new FormDocumentation(0, "index.html"),
				() => new FormNoLicense(new[] { "No licence", "No licence for", "Module", "Cancel", "Download" }),
				() => new GuiPreview(), () => new InputDescription(),
				() => (Control)Activator.CreateInstance(typeof(InterfaceUpgradePart), true),
			};
			var faults = new List<string>();
			foreach (var make in made)
			{
				Control control = make();
				Form form = control as Form ?? new Form();
				if (form != control) { form.Controls.Add(control); form.ClientSize = control.Size; }
				form.StartPosition = FormStartPosition.Manual;
				form.Show();
				Application.DoEvents();
				Assert.True(form.Visible, control.GetType().Name);
				CheckLayout(control, faults);
				form.Close();
				form.Dispose();
			}
			Assert.Empty(faults);
		}
	}
}
