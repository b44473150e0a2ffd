using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests
{
	// The timer a UI test drives the program's dialogs with: its Tick handlers act on the open forms from inside
	// the running modal loop. Past the deadline they no longer run; each tick closes the top dialog instead (hides
	// it if it stays), and once none is open, ends a modal loop whose dialog was disposed (Mono waits for a quit
	// message there, which a DoEvents may have taken) by posting one. Stopping it then fails the test with the step
	// it had reached, so a test's finally stops it last.
	public sealed class UiDriver : Timer
	{
		public static readonly TimeSpan Deadline = TimeSpan.FromSeconds(120);
		private readonly Stopwatch watch = Stopwatch.StartNew();
		private readonly Func<object> step;
		private readonly HashSet<Form> dialogs = new HashSet<Form>();
		private readonly HashSet<Form> closed = new HashSet<Form>();
		private string late;

		public UiDriver(Func<object> step = null)
		{
			Interval = 200;
			this.step = step;
		}

		public override bool Enabled
		{
			get { return base.Enabled; }
			set
			{
				base.Enabled = value;
				var failure = value ? null : late;
				late = null;
				if (failure != null) throw new Xunit.Sdk.XunitException(failure);
			}
		}

		protected override void OnTick(EventArgs e)
		{
			var open = Application.OpenForms.Cast<Form>().ToList();
			dialogs.UnionWith(open.Where(f => f.Modal));
			if (watch.Elapsed < Deadline)
			{
				base.OnTick(e);
				return;
			}
			if (late == null)
				late = "past the " + Deadline.TotalSeconds + " s deadline" + (step == null ? "" : " at step " + step())
					+ ", open: " + string.Join(", ", open.Select(f => f.GetType().Name + (f.Visible ? "" : " (hidden)")));
			var top = open.LastOrDefault(f => f.Modal && f.Visible);
			if (top != null)
			{
				if (closed.Add(top)) top.Close(); else top.Hide();
				return;
			}
			var lost = dialogs.FirstOrDefault(f => f.IsDisposed && f.Modal);
			var window = open.FirstOrDefault(f => f.IsHandleCreated);
			var xplatUI = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI");
			var msg = typeof(Form).Assembly.GetType("System.Windows.Forms.Msg");
			if (lost == null || window == null || xplatUI == null) return;
			dialogs.Remove(lost);
			xplatUI.GetMethod("PostMessage", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public,
				null, new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null)
				.Invoke(null, new object[] { window.Handle, Enum.ToObject(msg, 0x12), IntPtr.Zero, IntPtr.Zero }); // WM_QUIT
		}
	}
}
