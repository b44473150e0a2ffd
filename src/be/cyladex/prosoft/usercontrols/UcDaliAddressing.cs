/*
 * Runs a panel for picking a DALI interface device, scanning its bus for drivers, and changing or
 * resetting driver addresses in a grid. A DaliDeviceDiscoverer, built once a workspace exists,
 * gets window messages forwarded from WndProc and raises PropertyChanged. The combo box is then
 * matched to its device list by Id. Picking a live device disposes the old IDaliDeviceService and
 * asks the factory for a new one, which all bus work then goes through. Scans run on the thread
 * pool and post each found driver back into the binding source behind the grid. Address changes
 * and resets make the grid match the list the service returns, and IsExecutingCriticalSection
 * tells listeners when such work is running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using be.cyladex.dalitable.exceptions;
using be.cyladex.dalitable.prototcol;
using be.cyladex.dalitable.prototcol.Discoverer;
using be.cyladex.dalitable.prototcol.Service;
using be.cyladex.nbtbase.Attributes;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.nbtfile;
using be.cyladex.prosoft.connections;
using be.cyladex.prosoft.Extensions;

namespace be.cyladex.prosoft.usercontrols
{
	/// <summary>
	/// Only IsExecutingCriticalSection is raised through INotifyPropertyChanged; the other fields
	/// are plain private state shared by the handlers below.
	/// </summary>
	public class UcDaliAddressing : UserControl, INotifyPropertyChanged
	{
		/// <summary>
		/// Starts true so the buttons can be enabled before any version check. CheckCompatablility
		/// is the only place that changes it.
		/// </summary>
		private bool _isCompatible = true;

		/// <summary>
		/// Holds the service for the selected live device, or null. Assign it only through
		/// DaliService so the Level handler follows the instance.
		/// </summary>
		private IDaliDeviceService _daliService;

		/// <summary>
		/// Null until Load or a workspace change runs while a workspace is current. FillDaliDevices
		/// and the discoverer handler read it without a null check.
		/// </summary>
		private DaliDeviceDiscoverer _daliDeviceDiscoverer;

		private IContainer components = null;

		private DataGridView dataGridView1;

		private TableLayoutPanel tableLayoutPanel1;

		private Panel panel1;

		private TableLayoutPanel tblOptions;

		private Panel panel2;

		private ProgressBar pgbSearch;

		private Button btnSetupNewInstallation;

		private GroupBox grpBoxChange;

		private Button bntChange;

		private NumericUpDown numericUpDown2;

		private Label label3;

		private Button btnSearch;

		private GroupBox grbDevices;

		private ComboBox cmbDaliDevices;

		/// <summary>
		/// Maps each device type to its translated title for the TypeDescription column. It stays
		/// null until FillResources runs with a current workspace.
		/// </summary>
		private IDictionary<DaliDeviceTypeDefinition, string> _resourceLookup;

		private ResourceManager resource;

		/// <summary>
		/// Holds this control's own resources; CheckCompatablility reads its msbText1 entry from
		/// here.
		/// </summary>
		private ComponentResourceManager controlResources = new ComponentResourceManager(typeof(UcDaliAddressing));

		private DataGridViewTextBoxColumn adressDataGridViewTextBoxColumn;

		/// <summary>
		/// True once the service has reported a Level change since the panel was last hidden.
		/// OnVisibleChanged uses it to decide whether to restore driver state.
		/// </summary>
		private bool _levelHasChanged = false;

		private BindingSource daliBallastInfoBindingSource;

		private DataGridViewTextBoxColumn TypeDescription;

		private DataGridViewTextBoxColumn typeDataGridViewTextBoxColumn;

		private DataGridViewTextBoxColumn versionDataGridViewTextBoxColumn;

		private Button btnResetAddress;

		private bool _isExecutingCriticalSection;

		private Panel panel3;

		private ToolTip toolTip;

		/// <summary>
		/// Set by the host. While it is null, CheckCompatablility returns without touching
		/// _isCompatible.
		/// </summary>
		public CentraleConnector ConnectionsMananger
		{
			get;
			set;
		}

		private IDaliDeviceService DaliService
		{
			get
			{
				return _daliService;
			}
			set
			{
				// Detach from the old service so a disposed or replaced service no longer sets
				// _levelHasChanged.
				if (_daliService != null)
				{
					_daliService.PropertyChanged -= DaliService_PropertyChanged;
				}
				_daliService = value;
				if (_daliService != null)
				{
					_daliService.PropertyChanged += DaliService_PropertyChanged;
				}
			}
		}

		/// <summary>
		/// True from the moment a search, setup, change or reset starts until its controls are
		/// turned back on, so a host can hold off other work in between.
		/// </summary>
		public bool IsExecutingCriticalSection
		{
			get
			{
				return _isExecutingCriticalSection;
			}
			set
			{
				// Raise the event only on a real change.
				if (_isExecutingCriticalSection == value)
				{
					return;
				}
				_isExecutingCriticalSection = value;
				FirePropertyChanged("IsExecutingCriticalSection");
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public UcDaliAddressing()
		{
			InitializeComponent();
			FillResources();
			// A static event holds this control until Close detaches it. Dispose does not detach
			// it.
			DoipEventBroadCast.PropertyChanged += DoipEventBroadCast_PropertyChanged;
			// Resources of the dalitable assembly, found through DaliDriverInfo's type, which
			// supplies the NoDaliAddressFree message.
			resource = new ResourceManager("be.cyladex.dalitable.Properties.Resources", new DaliDriverInfo().GetType().Assembly);
		}

		/// <summary>
		/// Needs both the connection manager and a service. It asks the service whether the running
		/// central unit version is compatible, and on a mismatch it turns off the scan buttons.
		/// </summary>
		private void CheckCompatablility()
		{
			if (ConnectionsMananger == null || DaliService == null)
			{
				return;
			}
			// Uses the first non-empty JProsoft_run among RUNNING connections. With no such value,
			// _isCompatible is left as it was.
			string jProsoftVersion = (from x in ConnectionsMananger.GetConnections()
				where x.ConnectionStatus == ConnectionStatus.RUNNING
				select x.JProsoft_run).FirstOrDefault((string x) => !string.IsNullOrEmpty(x));
			if (string.IsNullOrEmpty(jProsoftVersion))
			{
				return;
			}
			// Nothing here sets this back to true once it is false, and SetActionButtonsEnabled
			// keeps both buttons off while it stays false.
			_isCompatible = DaliService.IsCompatibleWithProsoft(jProsoftVersion);
			if (!_isCompatible)
			{
				btnSearch.Enabled = false;
				btnSetupNewInstallation.Enabled = false;
				if (base.Visible)
				{
					// Shown only while the panel is visible, so a check made while it is hidden
					// stays silent.
					TTMessageBox.Show(controlResources.GetString("msbText1"));
				}
			}
		}

		/// <summary>
		/// Releases the discoverer and the service. Dispose(bool) only disposes components, so this
		/// must be called when the panel is finished with.
		/// </summary>
		public void Close()
		{
			DoipEventBroadCast.PropertyChanged -= DoipEventBroadCast_PropertyChanged;
			if (_daliDeviceDiscoverer != null)
			{
				_daliDeviceDiscoverer.Dispose();
			}
			if (DaliService != null)
			{
				DaliService.Dispose();
			}
		}

		private void FillResources()
		{
			// Called from the constructor and again from CellFormatting while the lookup is null.
			// This way a workspace opened later still fills it. Each enum field may carry at most
			// one ResourceLocationAttribute, because ToDictionary throws on a repeated key.
			if (WorkspaceContext.Current != null)
			{
				// Maps each enum value whose field carries a ResourceLocationAttribute to its
				// translated title. The lookup stays null when there is no current workspace.
				_resourceLookup = (from x in (from member in typeof(DaliDeviceTypeDefinition).GetFields()
						where member.IsStatic
						select member).SelectMany(member => member.GetCustomAttributes(typeof(ResourceLocationAttribute), inherit: true), (member, resourceAtt) => new
					{
						DaliEnum = (DaliDeviceTypeDefinition)Enum.Parse(typeof(DaliDeviceTypeDefinition), member.Name),
						ResourceLocationAttribute = (resourceAtt as ResourceLocationAttribute)
					})
					select new
					{
						// Enum.Parse on the field name works because the static fields of an enum
						// type are exactly its named values.
						DaliEnum = x.DaliEnum,
						Title = WorkspaceContext.Current.TranslationResourceService.GetResourceManager(x.ResourceLocationAttribute.ResourceBaseName).GetString(x.ResourceLocationAttribute.ResourcePropertyName)
					}).ToDictionary(x => x.DaliEnum, x => x.Title);
			}
		}

		/// <summary>
		/// Rebuilds the combo from scratch with the discoverer's current list, so it needs
		/// _daliDeviceDiscoverer to exist whenever a workspace is current. It runs when the panel
		/// becomes visible and after a workspace change.
		/// </summary>
		private void FillDaliDevices()
		{
			if (WorkspaceContext.Current != null)
			{
				cmbDaliDevices.Items.Clear();
				foreach (DaliDeviceInfo item in _daliDeviceDiscoverer.GetDaliDeviceInfos())
				{
					cmbDaliDevices.Items.Add(item);
				}
				// One device is selected at once; otherwise the combo text tells the user what to
				// do.
				if (cmbDaliDevices.Items.Count == 1)
				{
					// Setting SelectedItem raises SelectedIndexChanged, which builds the service
					// for this single device.
					cmbDaliDevices.SelectedItem = cmbDaliDevices.Items.OfType<DaliDeviceInfo>().First();
				}
				else if (cmbDaliDevices.Items.Count > 1)
				{
					cmbDaliDevices.Text = "Please select a dali device";
				}
				else
				{
					cmbDaliDevices.Text = "Please connect a dali device (TDS20620V2 or TDS13621)";
				}
			}
		}

		/// <summary>
		/// Scans rows in order and parses the text of cell 0, the Adress column. For address 5 it
		/// returns the first row whose cell shows "5", and it returns null when no row matches.
		/// </summary>
		private DataGridViewRow GetDataGridViewRowForBallastAddress(int address)
		{
			foreach (DataGridViewRow row in (IEnumerable)dataGridView1.Rows)
			{
				if (address == int.Parse(row.Cells[0].Value.ToString()))
				{
					return row;
				}
			}
			return null;
		}

		/// <summary>
		/// All three must hold: a device is selected, it is alive, and the version check has not
		/// failed. Otherwise both scan buttons are turned off.
		/// </summary>
		private void SetActionButtonsEnabled()
		{
			if (cmbDaliDevices.SelectedItem != null && ((DaliDeviceInfo)cmbDaliDevices.SelectedItem).IsAlive && _isCompatible)
			{
				btnSearch.Enabled = true;
				btnSetupNewInstallation.Enabled = true;
			}
			else
			{
				btnSearch.Enabled = false;
				btnSetupNewInstallation.Enabled = false;
			}
		}

		/// <summary>
		/// With nothing selected, the color is left as it was.
		/// </summary>
		private void SetDeviceComboboxForeColor()
		{
			if (cmbDaliDevices.SelectedItem != null)
			{
				DaliDeviceInfo tmp = cmbDaliDevices.SelectedItem as DaliDeviceInfo;
				if (tmp.IsAlive)
				{
					cmbDaliDevices.ForeColor = Color.Black;
				}
				else
				{
					cmbDaliDevices.ForeColor = Color.LightGray;
				}
			}
		}

		/// <summary>
		/// Runs on the UI thread, through the BeginInvoke calls in the scan tasks.
		/// </summary>
		private void TryIncreaseProgressBarValue(int increase)
		{
			// Clamp at Maximum, because ProgressBar throws when Value goes past it. With Maximum
			// 300 and Value 299, an increase of 5 sets 300.
			if (pgbSearch.Value + increase >= pgbSearch.Maximum)
			{
				pgbSearch.Value = pgbSearch.Maximum;
			}
			else
			{
				pgbSearch.Value += increase;
			}
		}

		/// <summary>
		/// Only the Level property matters here; every other change the service reports is ignored.
		/// </summary>
		private void DaliService_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Level")
			{
				_levelHasChanged = true;
			}
		}

		/// <summary>
		/// Built here rather than in the constructor so base.Handle exists. Without a workspace the
		/// discoverer stays null until the workspace broadcast arrives.
		/// </summary>
		private void FormAddressing_Load(object sender, EventArgs e)
		{
			if (WorkspaceContext.Current != null)
			{
				// Built in Load because the discoverer needs the window handle.
				_daliDeviceDiscoverer = new DaliDeviceDiscoverer(WorkspaceContext.Current.CentralUnitTdsConnections, base.Handle);
				_daliDeviceDiscoverer.PropertyChanged += DaliDeviceDiscoverer_PropertyChanged;
			}
		}

		/// <summary>
		/// Matches the combo to the discoverer by Id in three steps: remove vanished devices, add
		/// new ones, then revive the selected one if it came back. The combo keeps its own
		/// DaliDeviceInfo objects, so the selected object survives and is updated through Merge.
		/// </summary>
		private void DaliDeviceDiscoverer_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// The discoverer may raise this off the UI thread. Re-post to the UI thread before
			// touching the combo box.
			if (InvokeRequired)
			{
				BeginInvoke(new Action(delegate
				{
					DaliDeviceDiscoverer_PropertyChanged(sender, e);
				}));
				return;
			}
			// Read once and reused for removal, adding and revival, so all three steps see the
			// same snapshot.
			IEnumerable<DaliDeviceInfo> daliDeviceInfos = _daliDeviceDiscoverer.GetDaliDeviceInfos();
			List<DaliDeviceInfo> itemsToRemove = (from device in cmbDaliDevices.Items.OfType<DaliDeviceInfo>().ToList()
				where !daliDeviceInfos.Any((DaliDeviceInfo x) => x.Id == device.Id)
				select device).ToList();
			foreach (DaliDeviceInfo item in itemsToRemove)
			{
				// A device that has vanished is removed from the list unless it is the selected
				// one. That one stays, marked not alive, and its service is disposed, so the
				// selection survives until the device comes back.
				if (cmbDaliDevices.SelectedItem == null || ((DaliDeviceInfo)cmbDaliDevices.SelectedItem).Id != item.Id)
				{
					cmbDaliDevices.Items.Remove(item);
					continue;
				}
				((DaliDeviceInfo)cmbDaliDevices.SelectedItem).IsAlive = false;
				grpBoxChange.Enabled = false;
				if (DaliService != null)
				{
					DaliService.Dispose();
					DaliService = null;
				}
			}
			// Compared against the combo after removals. A device that is still selected but
			// marked not alive is not added a second time.
			List<DaliDeviceInfo> itemsToAdd = (from item in daliDeviceInfos
				where !cmbDaliDevices.Items.OfType<DaliDeviceInfo>().ToList().Any((DaliDeviceInfo x) => x.Id == item.Id)
				select item).ToList();
			foreach (DaliDeviceInfo device2 in itemsToAdd)
			{
				cmbDaliDevices.Items.Add(device2);
			}
			DaliDeviceInfo selectedInfo = cmbDaliDevices.SelectedItem as DaliDeviceInfo;
			// When the selected device shows up again, build a new service for it and re-enable
			// the change box.
			if (selectedInfo != null && !selectedInfo.IsAlive)
			{
				DaliDeviceInfo result = daliDeviceInfos.FirstOrDefault((DaliDeviceInfo x) => x.Id == selectedInfo.Id);
				if (result != null)
				{
					// Merge copies the fresh data into the object the combo already holds, so the
					// selection is kept.
					selectedInfo.Merge(result);
					selectedInfo.IsAlive = true;
					DaliService = DaliDeviceServiceFactory.CreateDaliDeviceService(selectedInfo);
					WorkspaceContext.Current.AddLogStream(DaliService.LogStream);
					grpBoxChange.Enabled = true;
				}
			}
			// If the list holds exactly one device and nothing is selected, select it; that raises
			// SelectedIndexChanged, which creates the service.
			if (selectedInfo == null && cmbDaliDevices.Items.Count == 1)
			{
				cmbDaliDevices.SelectedItem = itemsToAdd.FirstOrDefault();
			}
			else
			{
				SetDeviceComboboxForeColor();
				SetActionButtonsEnabled();
			}
		}

		/// <summary>
		/// Runs one full discovery pass, then repeated incremental passes until the driver count
		/// has stayed unchanged three times. An exception is thrown before any control is changed
		/// when nothing is selected or the interface reports no connection.
		/// </summary>
		private async void btnSearch_Click(object sender, EventArgs e)
		{
			if (cmbDaliDevices.SelectedItem == null)
			{
				throw new Exception("");
			}
			if (!DaliService.IsDeviceConnected())
			{
				throw new Exception("no dali interface connected");
			}
			cmbDaliDevices.Enabled = false;
			btnSearch.Enabled = false;
			btnSetupNewInstallation.Enabled = false;
			dataGridView1.Enabled = false;
			grpBoxChange.Enabled = false;
			pgbSearch.Visible = true;
			pgbSearch.Value = 0;
			daliBallastInfoBindingSource.Clear();
			IsExecutingCriticalSection = true;
			// Counts passes that added no driver. It is never reset.
			int stableResult = 0;
			// The scan runs on the thread pool. Found drivers and progress ticks are posted back
			// with BeginInvoke because the binding source feeds the grid.
			await Task.Factory.StartNew(delegate
			{
				StatusCounter statusCounter = new StatusCounter();
				statusCounter.PropertyChanged += delegate
				{
					BeginInvoke(new Action(delegate
					{
						TryIncreaseProgressBarValue(1);
					}));
				};
				foreach (DaliDriverInfo item in DaliService.GetAndDiscoverDaliLoads(statusCounter))
				{
					BeginInvoke(new Action(delegate
					{
						daliBallastInfoBindingSource.Add(item);
					}));
				}
			}, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
			// Every pass that adds no driver counts, even if earlier passes did add some, so this
			// loop ends after three such passes in total.
			while (stableResult < 3)
			{
				int currentStatus = daliBallastInfoBindingSource.Count;
				pgbSearch.Value = 0;
				// Each pass hands over the drivers known so far, so the service only looks for
				// ones not yet listed. The bar restarts at 0 for every pass.
				await DiscoverDaliLoads((from x in daliBallastInfoBindingSource.OfType<DaliDriverInfo>()
					select x).ToList());
				if (currentStatus == daliBallastInfoBindingSource.Count)
				{
					stableResult++;
				}
			}
			IsExecutingCriticalSection = false;
			dataGridView1.Enabled = true;
			cmbDaliDevices.Enabled = true;
			SetActionButtonsEnabled();
			pgbSearch.Visible = false;
			pgbSearch.Value = 0;
			// Called by hand now that the grid is enabled again. This updates the change box and
			// sends the level commands for the row selected after the scan.
			dataGridView1_SelectionChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Runs one incremental pass on the thread pool and completes when the service's sequence
		/// is used up. Each pass gets its own StatusCounter, so earlier handlers are not called
		/// again.
		/// </summary>
		private Task DiscoverDaliLoads(List<DaliDriverInfo> currentDrivers)
		{
			return Task.Factory.StartNew(delegate
			{
				StatusCounter statusCounter = new StatusCounter();
				statusCounter.PropertyChanged += delegate
				{
					BeginInvoke(new Action(delegate
					{
						TryIncreaseProgressBarValue(1);
					}));
				};
				foreach (DaliDriverInfo item in DaliService.DiscoverDaliLoads(currentDrivers, statusCounter))
				{
					BeginInvoke(new Action(delegate
					{
						daliBallastInfoBindingSource.Add(item);
					}));
				}
			}, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
		}

		/// <summary>
		/// Asks for confirmation, then runs ClearAndDiscoverDaliLoads as the first pass. After that
		/// come incremental passes until four passes in a row add nothing.
		/// </summary>
		private async void btnSetupNewInstallation_Click(object sender, EventArgs e)
		{
			// Cancel returns before any control is changed.
			if (MessageBox.Show(WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.MainForm").GetString("msbText109"), WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.MainForm").GetString("msbText110"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
			{
				return;
			}
			cmbDaliDevices.Enabled = false;
			btnSearch.Enabled = false;
			btnSetupNewInstallation.Enabled = false;
			dataGridView1.Enabled = false;
			grpBoxChange.Enabled = false;
			pgbSearch.Visible = true;
			pgbSearch.Value = 0;
			daliBallastInfoBindingSource.Clear();
			StatusCounter count = new StatusCounter();
			IsExecutingCriticalSection = true;
			await Task.Factory.StartNew(delegate
			{
				count.PropertyChanged += delegate
				{
					BeginInvoke(new Action(delegate
					{
						TryIncreaseProgressBarValue(1);
					}));
				};
				foreach (DaliDriverInfo item in DaliService.ClearAndDiscoverDaliLoads(count))
				{
					BeginInvoke(new Action(delegate
					{
						daliBallastInfoBindingSource.Add(item);
					}));
				}
			}, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
			// Worked case: counts after passes of +0, +1, +0, +0, +0, +0 give stableCount 1, 0, 1,
			// 2, 3, 4, so the loop ends after six passes.
			int stableCount = 0;
			// Unlike the search loop, any pass that finds a new driver resets the count, so four
			// passes in a row must add nothing before the loop ends.
			while (stableCount < 4)
			{
				int currentCount = daliBallastInfoBindingSource.Count;
				pgbSearch.Value = 0;
				await DiscoverDaliLoads((from x in daliBallastInfoBindingSource.OfType<DaliDriverInfo>()
					select x).ToList());
				if (currentCount == daliBallastInfoBindingSource.Count)
				{
					stableCount++;
				}
				else
				{
					stableCount = 0;
				}
			}
			IsExecutingCriticalSection = false;
			dataGridView1.Enabled = true;
			cmbDaliDevices.Enabled = true;
			SetActionButtonsEnabled();
			pgbSearch.Visible = false;
			pgbSearch.Value = 0;
			dataGridView1_SelectionChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Needs one selected grid row, which the change box only allows when a row is selected.
		/// The connection check throws before any control is disabled.
		/// </summary>
		private void btnChangeAddress_Click(object sender, EventArgs e)
		{
			if (!DaliService.IsDeviceConnected())
			{
				throw new Exception("Euuh");
			}
			cmbDaliDevices.Enabled = false;
			btnSearch.Enabled = false;
			btnSetupNewInstallation.Enabled = false;
			dataGridView1.Enabled = false;
			grpBoxChange.Enabled = false;
			IsExecutingCriticalSection = true;
			try
			{
				DaliDriverInfo ballast = dataGridView1.SelectedRows[0].DataBoundItem as DaliDriverInfo;
				// The driver's address as the grid holds it. It is compared with the up-down value
				// to skip sending when nothing changes.
				byte currentAddress = ballast.Adress;
				// The up-down box allows 0 to 63, the DALI short address range, so the cast to
				// byte can't overflow.
				byte newAddress = (byte)numericUpDown2.Value;
				if (newAddress == currentAddress)
				{
					// Nothing to send. The finally block still turns the controls back on.
					return;
				}
				// If another driver already has the target address, the two are swapped instead of
				// simply moved.
				if ((from x in daliBallastInfoBindingSource.OfType<DaliDriverInfo>()
					where x.Adress == newAddress
					select x).FirstOrDefault() is DaliDriverInfo ballastAtNewAddress)
				{
					IList<DaliDriverInfo> upToDateList;
					try
					{
						// The service receives the whole grid list and returns the list as it
						// should be after the swap. That list is applied below.
						upToDateList = DaliService.SwitchAdresses(ballast, ballastAtNewAddress, daliBallastInfoBindingSource.OfType<DaliDriverInfo>().ToList());
					}
					catch (NoFreeDaliAdressAvailableException)
					{
						TTMessageBox.Show(resource.GetString("NoDaliAddressFree"));
						// Returning here still runs the finally block, so the controls come back
						// on.
						return;
					}
					// Make the grid match the list the service returns: drop the entries it no
					// longer holds, then add the ones it holds that the grid lacks. Entries are
					// matched with ==.
					List<DaliDriverInfo> itemsToRemove = daliBallastInfoBindingSource.OfType<DaliDriverInfo>().Where((DaliDriverInfo item) => !upToDateList.Any((DaliDriverInfo x) => x == item)).ToList();
					foreach (DaliDriverInfo staleDriver in itemsToRemove)
					{
						daliBallastInfoBindingSource.Remove(staleDriver);
					}
					List<DaliDriverInfo> itemsToAdd = upToDateList.Where((DaliDriverInfo item) => !daliBallastInfoBindingSource.OfType<DaliDriverInfo>().Any((DaliDriverInfo x) => x == item)).ToList();
					foreach (DaliDriverInfo newDriver in itemsToAdd)
					{
						daliBallastInfoBindingSource.Add(newDriver);
					}
				}
				else
				{
					// Called with the old and new address values, not the driver object.
					DaliService.ChangeAddress(currentAddress, newAddress);
					// Only the grid object is updated here; the list stays as it is.
					ballast.Adress = newAddress;
				}
			}
			finally
			{
				// Turns the scan buttons on directly rather than through SetActionButtonsEnabled.
				IsExecutingCriticalSection = false;
				cmbDaliDevices.Enabled = true;
				btnSearch.Enabled = true;
				btnSetupNewInstallation.Enabled = true;
				dataGridView1.Enabled = true;
				grpBoxChange.Enabled = true;
			}
		}

		/// <summary>
		/// Only the WorkspaceContext broadcast matters. It swaps the discoverer for one built from
		/// the new workspace's connections, and the combo is emptied first so no device from the
		/// old workspace stays listed.
		/// </summary>
		private void DoipEventBroadCast_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "WorkspaceContext")
			{
				if (_daliDeviceDiscoverer != null)
				{
					_daliDeviceDiscoverer.Dispose();
				}
				cmbDaliDevices.Items.Clear();
				if (WorkspaceContext.Current != null)
				{
					_daliDeviceDiscoverer = new DaliDeviceDiscoverer(WorkspaceContext.Current.CentralUnitTdsConnections, base.Handle);
					_daliDeviceDiscoverer.PropertyChanged += DaliDeviceDiscoverer_PropertyChanged;
					// Fill only when visible; OnVisibleChanged fills the list when the panel is
					// shown.
					if (base.Visible)
					{
						FillDaliDevices();
					}
				}
			}
		}

		/// <summary>
		/// Runs for user selection and is also called directly after each scan. With no selected
		/// row, the change box is disabled and its caption shows a question mark.
		/// </summary>
		private void dataGridView1_SelectionChanged(object sender, EventArgs e)
		{
			if (dataGridView1.SelectedRows.Count > 0)
			{
				DaliDriverInfo ballast = dataGridView1.SelectedRows[0].DataBoundItem as DaliDriverInfo;
				grpBoxChange.Enabled = (dataGridView1.Enabled && DaliService != null);
				grpBoxChange.Text = "Change address " + ballast.Adress;
				// This runs on every selection change while the grid is enabled and a service
				// exists, so each newly selected row sends two level commands on the bus.
				if (dataGridView1.Enabled && DaliService != null)
				{
					// The two level calls are sent in this order: first with arguments 1 and 254,
					// then with 254 and the selected driver's address.
					DaliService.SetDaliBallastLevel(1, 254);
					DaliService.SetDaliBallastLevel(254, ballast.Adress);
				}
			}
			else
			{
				grpBoxChange.Enabled = false;
				grpBoxChange.Text = "Change address ?";
			}
		}

		/// <summary>
		/// Runs for every message, so the discoverer sees device notifications even while the panel
		/// is hidden.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			// The discoverer was given this control's Handle, so its window messages come through
			// here. Forward them before the base handling.
			if (_daliDeviceDiscoverer != null)
			{
				_daliDeviceDiscoverer.ProcessWindowsMessage(m.Msg, m.WParam, m.LParam);
			}
			base.WndProc(ref m);
		}

		/// <summary>
		/// The grid is cleared first because its rows came from the previously selected device.
		/// </summary>
		private void cmbDaliDevices_SelectedIndexChanged(object sender, EventArgs e)
		{
			daliBallastInfoBindingSource.Clear();
			SetDeviceComboboxForeColor();
			SetActionButtonsEnabled();
			// Dispose the old service before replacing it. A new one is made only for a device
			// that is alive, and its log stream is added to the workspace.
			if (DaliService != null)
			{
				DaliService.Dispose();
			}
			DaliService = null;
			DaliDeviceInfo info = cmbDaliDevices.SelectedItem as DaliDeviceInfo;
			if (info != null && info.IsAlive)
			{
				DaliService = DaliDeviceServiceFactory.CreateDaliDeviceService(info);
				WorkspaceContext.Current.AddLogStream(DaliService.LogStream);
			}
		}

		/// <summary>
		/// e.Value arrives as the bound Type value and is replaced by its title. The lookup must
		/// hold an Unkown entry, because that entry is the fallback for values without a title.
		/// </summary>
		private void dataGridView1_CellFormatting_1(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// Column 1 is TypeDescription, bound to Type like column 2. It shows the translated
			// title, and values without one fall back to Unknown's title.
			if (e.ColumnIndex == 1)
			{
				if (_resourceLookup == null)
				{
					FillResources();
				}
				if (_resourceLookup.ContainsKey((DaliDeviceTypeDefinition)e.Value))
				{
					e.Value = _resourceLookup[(DaliDeviceTypeDefinition)e.Value];
				}
				else
				{
					e.Value = _resourceLookup[DaliDeviceTypeDefinition.Unkown];
				}
			}
		}

		/// <summary>
		/// On show, the grid is emptied and the device list rebuilt, so every visit starts fresh.
		/// On hide, driver state is restored only if the service reported a Level change meanwhile.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			if (base.Visible)
			{
				daliBallastInfoBindingSource.Clear();
				FillDaliDevices();
				SetActionButtonsEnabled();
				return;
			}
			try
			{
				if (DaliService != null && _levelHasChanged)
				{
					DaliService.RestoreDaliDriverState();
				}
			}
			finally
			{
				// The flag is cleared even if the restore throws.
				_levelHasChanged = false;
			}
		}

		/// <summary>
		/// Copies nothing; with no subscribers the call is skipped.
		/// </summary>
		private void FirePropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Resets the selected driver's address through the service and applies the returned list
		/// to the grid. When no free address exists, a message is shown and the grid is left
		/// unchanged, while the finally block still turns the controls back on.
		/// </summary>
		private void btnResetAddress_Click(object sender, EventArgs e)
		{
			if (!DaliService.IsDeviceConnected())
			{
				throw new Exception("Euuh");
			}
			cmbDaliDevices.Enabled = false;
			btnSearch.Enabled = false;
			btnSetupNewInstallation.Enabled = false;
			dataGridView1.Enabled = false;
			grpBoxChange.Enabled = false;
			IsExecutingCriticalSection = true;
			try
			{
				DaliDriverInfo ballast = dataGridView1.SelectedRows[0].DataBoundItem as DaliDriverInfo;
				try
				{
					// The service receives the whole grid list, so it can choose a new address
					// that no listed driver uses.
					IList<DaliDriverInfo> upToDateList = DaliService.ResetAdress(ballast, daliBallastInfoBindingSource.OfType<DaliDriverInfo>().ToList());
					// Same matching as the address change: drop the entries the returned list
					// lacks, add the ones the grid lacks, matching with ==.
					List<DaliDriverInfo> itemsToRemove = daliBallastInfoBindingSource.OfType<DaliDriverInfo>().Where((DaliDriverInfo item) => !upToDateList.Any((DaliDriverInfo x) => x == item)).ToList();
					foreach (DaliDriverInfo staleDriver in itemsToRemove)
					{
						daliBallastInfoBindingSource.Remove(staleDriver);
					}
					List<DaliDriverInfo> itemsToAdd = upToDateList.Where((DaliDriverInfo item) => !daliBallastInfoBindingSource.OfType<DaliDriverInfo>().Any((DaliDriverInfo x) => x == item)).ToList();
					// Adding comes after removing, so the check against the grid sees the trimmed
					// list.
					foreach (DaliDriverInfo newDriver in itemsToAdd)
					{
						daliBallastInfoBindingSource.Add(newDriver);
					}
				}
				catch (NoFreeDaliAdressAvailableException)
				{
					TTMessageBox.Show(resource.GetString("NoDaliAddressFree"));
				}
			}
			finally
			{
				IsExecutingCriticalSection = false;
				cmbDaliDevices.Enabled = true;
				btnSearch.Enabled = true;
				btnSetupNewInstallation.Enabled = true;
				dataGridView1.Enabled = true;
				grpBoxChange.Enabled = true;
			}
		}

		/// <summary>
		/// Releases only the designer components. The discoverer, the service and the static event
		/// handler are dealt with in Close.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout. The grid's columns are bound to Adress, Type, Type and Version of
		/// DaliDriverInfo through the binding source, the progress bar runs up to 300, and the
		/// up-down box is capped at 63. All event handlers above are wired here.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcDaliAddressing));
			this.dataGridView1 = new System.Windows.Forms.DataGridView();
			this.adressDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.TypeDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.typeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.versionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.daliBallastInfoBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.tblOptions = new System.Windows.Forms.TableLayoutPanel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.pgbSearch = new System.Windows.Forms.ProgressBar();
			this.btnSetupNewInstallation = new System.Windows.Forms.Button();
			this.grpBoxChange = new System.Windows.Forms.GroupBox();
			this.btnResetAddress = new System.Windows.Forms.Button();
			this.bntChange = new System.Windows.Forms.Button();
			this.numericUpDown2 = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.btnSearch = new System.Windows.Forms.Button();
			this.grbDevices = new System.Windows.Forms.GroupBox();
			this.cmbDaliDevices = new System.Windows.Forms.ComboBox();
			this.panel3 = new System.Windows.Forms.Panel();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.daliBallastInfoBindingSource)).BeginInit();
			this.tableLayoutPanel1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.tblOptions.SuspendLayout();
			this.panel2.SuspendLayout();
			this.grpBoxChange.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).BeginInit();
			this.grbDevices.SuspendLayout();
			this.SuspendLayout();
			// 
			// dataGridView1
			// 
			this.dataGridView1.AllowUserToAddRows = false;
			this.dataGridView1.AllowUserToDeleteRows = false;
			this.dataGridView1.AllowUserToResizeRows = false;
			this.dataGridView1.AutoGenerateColumns = false;
			this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.adressDataGridViewTextBoxColumn,
            this.TypeDescription,
            this.typeDataGridViewTextBoxColumn,
            this.versionDataGridViewTextBoxColumn});
			this.dataGridView1.DataSource = this.daliBallastInfoBindingSource;
			resources.ApplyResources(this.dataGridView1, "dataGridView1");
			this.dataGridView1.MultiSelect = false;
			this.dataGridView1.Name = "dataGridView1";
			this.dataGridView1.RowHeadersVisible = false;
			this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView1.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridView1_CellFormatting_1);
			this.dataGridView1.SelectionChanged += new System.EventHandler(this.dataGridView1_SelectionChanged);
			// 
			// adressDataGridViewTextBoxColumn
			// 
			this.adressDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			this.adressDataGridViewTextBoxColumn.DataPropertyName = "Adress";
			resources.ApplyResources(this.adressDataGridViewTextBoxColumn, "adressDataGridViewTextBoxColumn");
			this.adressDataGridViewTextBoxColumn.Name = "adressDataGridViewTextBoxColumn";
			this.adressDataGridViewTextBoxColumn.ReadOnly = true;
			this.adressDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			// 
			// TypeDescription
			// 
			this.TypeDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.TypeDescription.DataPropertyName = "Type";
			resources.ApplyResources(this.TypeDescription, "TypeDescription");
			this.TypeDescription.Name = "TypeDescription";
			this.TypeDescription.ReadOnly = true;
			this.TypeDescription.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			// 
			// typeDataGridViewTextBoxColumn
			// 
			this.typeDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.typeDataGridViewTextBoxColumn.DataPropertyName = "Type";
			resources.ApplyResources(this.typeDataGridViewTextBoxColumn, "typeDataGridViewTextBoxColumn");
			this.typeDataGridViewTextBoxColumn.Name = "typeDataGridViewTextBoxColumn";
			this.typeDataGridViewTextBoxColumn.ReadOnly = true;
			this.typeDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			// 
			// versionDataGridViewTextBoxColumn
			// 
			this.versionDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
			this.versionDataGridViewTextBoxColumn.DataPropertyName = "Version";
			resources.ApplyResources(this.versionDataGridViewTextBoxColumn, "versionDataGridViewTextBoxColumn");
			this.versionDataGridViewTextBoxColumn.Name = "versionDataGridViewTextBoxColumn";
			this.versionDataGridViewTextBoxColumn.ReadOnly = true;
			this.versionDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			// 
			// daliBallastInfoBindingSource
			// 
			this.daliBallastInfoBindingSource.DataSource = typeof(be.cyladex.dalitable.prototcol.DaliDriverInfo);
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.tblOptions, 1, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Controls.Add(this.dataGridView1);
			this.panel1.Name = "panel1";
			// 
			// tblOptions
			// 
			resources.ApplyResources(this.tblOptions, "tblOptions");
			this.tblOptions.Controls.Add(this.panel2, 0, 1);
			this.tblOptions.Controls.Add(this.grbDevices, 0, 0);
			this.tblOptions.Name = "tblOptions";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.pgbSearch);
			this.panel2.Controls.Add(this.btnSetupNewInstallation);
			this.panel2.Controls.Add(this.grpBoxChange);
			this.panel2.Controls.Add(this.btnSearch);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// pgbSearch
			// 
			resources.ApplyResources(this.pgbSearch, "pgbSearch");
			this.pgbSearch.Maximum = 300;
			this.pgbSearch.Name = "pgbSearch";
			this.pgbSearch.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			// 
			// btnSetupNewInstallation
			// 
			resources.ApplyResources(this.btnSetupNewInstallation, "btnSetupNewInstallation");
			this.btnSetupNewInstallation.Name = "btnSetupNewInstallation";
			this.toolTip.SetToolTip(this.btnSetupNewInstallation, resources.GetString("btnSetupNewInstallation.ToolTip"));
			this.btnSetupNewInstallation.UseVisualStyleBackColor = true;
			this.btnSetupNewInstallation.Click += new System.EventHandler(this.btnSetupNewInstallation_Click);
			// 
			// grpBoxChange
			// 
			this.grpBoxChange.Controls.Add(this.panel3);
			this.grpBoxChange.Controls.Add(this.btnResetAddress);
			this.grpBoxChange.Controls.Add(this.bntChange);
			this.grpBoxChange.Controls.Add(this.numericUpDown2);
			this.grpBoxChange.Controls.Add(this.label3);
			resources.ApplyResources(this.grpBoxChange, "grpBoxChange");
			this.grpBoxChange.Name = "grpBoxChange";
			this.grpBoxChange.TabStop = false;
			// 
			// btnResetAddress
			// 
			resources.ApplyResources(this.btnResetAddress, "btnResetAddress");
			this.btnResetAddress.Name = "btnResetAddress";
			this.toolTip.SetToolTip(this.btnResetAddress, resources.GetString("btnResetAddress.ToolTip"));
			this.btnResetAddress.UseVisualStyleBackColor = true;
			this.btnResetAddress.Click += new System.EventHandler(this.btnResetAddress_Click);
			// 
			// bntChange
			// 
			resources.ApplyResources(this.bntChange, "bntChange");
			this.bntChange.Name = "bntChange";
			this.bntChange.UseVisualStyleBackColor = true;
			this.bntChange.Click += new System.EventHandler(this.btnChangeAddress_Click);
			// 
			// numericUpDown2
			// 
			resources.ApplyResources(this.numericUpDown2, "numericUpDown2");
			this.numericUpDown2.Maximum = new decimal(new int[] {
            63,
            0,
            0,
            0});
			this.numericUpDown2.Name = "numericUpDown2";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// btnSearch
			// 
			resources.ApplyResources(this.btnSearch, "btnSearch");
			this.btnSearch.Name = "btnSearch";
			this.toolTip.SetToolTip(this.btnSearch, resources.GetString("btnSearch.ToolTip"));
			this.btnSearch.UseVisualStyleBackColor = true;
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			// 
			// grbDevices
			// 
			this.grbDevices.Controls.Add(this.cmbDaliDevices);
			resources.ApplyResources(this.grbDevices, "grbDevices");
			this.grbDevices.Name = "grbDevices";
			this.grbDevices.TabStop = false;
			// 
			// cmbDaliDevices
			// 
			this.cmbDaliDevices.FormattingEnabled = true;
			resources.ApplyResources(this.cmbDaliDevices, "cmbDaliDevices");
			this.cmbDaliDevices.Name = "cmbDaliDevices";
			this.cmbDaliDevices.SelectedIndexChanged += new System.EventHandler(this.cmbDaliDevices_SelectedIndexChanged);
			// 
			// panel3
			// 
			this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.panel3, "panel3");
			this.panel3.Name = "panel3";
			// 
			// toolTip
			// 
			this.toolTip.IsBalloon = true;
			this.toolTip.ShowAlways = true;
			// 
			// UcDaliAddressing
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "UcDaliAddressing";
			this.Load += new System.EventHandler(this.FormAddressing_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.daliBallastInfoBindingSource)).EndInit();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.tblOptions.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.grpBoxChange.ResumeLayout(false);
			this.grpBoxChange.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).EndInit();
			this.grbDevices.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
