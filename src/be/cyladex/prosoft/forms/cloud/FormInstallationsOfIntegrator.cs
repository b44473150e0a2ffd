/*
 * Shows the cloud installations available to the signed-in user in an owner-drawn list, filters
 * and highlights them by the search text, and checks the chosen one against the cloud before
 * passing it to the main form. OnLoad checks the cloud credentials and shows the login dialog when
 * they are missing. It then subscribes to repository changes and fills the list. Credential and
 * repository events may arrive off the UI thread, so they are marshalled with Invoke. Connecting
 * first runs IsValidateSelectedInstallation, which stores the cloud installation and its central
 * units in two fields. btnConnect_Click then joins those two fields and hands the result on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;
using System.Reactive.Linq;
using be.cyladex.prosoft.Classes.cloud.Models;
using System.Linq.Expressions;
using be.cyladex.prosoft.Classes.cloud.Interfaces;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.usercontrols;
using be.cyladex.prosoft.Classes.Extensions;
using Equin.ApplicationFramework;

namespace be.cyladex.prosoft.forms.cloud
{
	public class FormInstallationsOfIntegrator : Form
	{
		#region Constructors
		public FormInstallationsOfIntegrator(ICloudServices cloudRestClient, FormMain rootParent)
		{
			// Bound to btnConnect_Click so that FillInstallationList can start a connection by
			// itself when exactly one installation is listed.
			myDelegate = new GoToNext(btnConnect_Click);
			InitializeComponent();
			pictureBox2.Image = (Image)WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.Pictures").GetObject("Zoom_search_find");
			// Stays disabled until FillInstallationList finds at least one installation.
			btnConnect.Enabled = false;
			_cloudClient = cloudRestClient;
			_rootParent = rootParent;

			// Sample emits at most once per second, carrying only the latest TextChanged in that
			// period, so fast typing filters once. ObserveOn uses the context captured here in the
			// constructor, so FilterList runs on the UI thread. The subscription is disposed in
			// OnClosed.
			searchObservable = Observable.FromEvent<EventHandler, EventArgs>(handler => (object sender, EventArgs e) => handler(e),
				fsHandler => txtSearch.TextChanged += fsHandler,
				fsHandler => txtSearch.TextChanged -= fsHandler)
				.Sample(TimeSpan.FromSeconds(1))
				.ObserveOn(SynchronizationContext.Current)
				.Subscribe(_ => FilterList());
		}
		#endregion

		#region Delegates
		private delegate void GoToNext(object sender, EventArgs e);
		#endregion

		#region Some helpers
		/// <summary>
		/// List row holding only id and name. ToString returns Name so the list box has readable
		/// text.
		/// </summary>
		public class InstallationInfoItem
		{
			public long Id { get; set; }
			public string Name { get; set; }

			public override string ToString()
			{
				return this.Name;
			}
		}
		#endregion

		#region Private members
		private GoToNext myDelegate;
		private ComponentResourceManager formResources = new ComponentResourceManager(typeof(FormInstallationsOfIntegrator));
		/// <summary>
		/// Null until the first FillInstallationList; FilterList returns early while it is null.
		/// </summary>
		private BindingListView<InstallationInfoItem> _bindingList = null;
		/// <summary>
		/// Set from the cloud result during validation and read by btnConnect_Click right after it
		/// succeeds.
		/// </summary>
		private InstallationInfo _lastSelectedInstallation = null;
		/// <summary>
		/// Kept so that repository change events can compare the installation ids against what is
		/// shown.
		/// </summary>
		private List<InstallationInfo> _loadedInstallations = new List<InstallationInfo>();
		private ICloudServices _cloudClient = null;
		private FormMain _rootParent = null;
		/// <summary>
		/// Rebuilt on every validation and cleared again when an exception is caught.
		/// </summary>
		private List<CentralUnitInfo> _selectedCentralUnits = new List<CentralUnitInfo>();
		private IDisposable searchObservable;
		#endregion

		#region Private methods
		private void AskCredentialsFromUser()
		{
			// ShowDialog blocks until the login form closes; callers then read
			// HasValidCloudCredentials to see the outcome.
			var frmLogin = new FormLogin(WorkspaceContext.Current.CloudService, WorkspaceContext.Current.CredentialManager);
			frmLogin.ShowDialog();
		}

		private void FilterList()
		{
			if (_bindingList == null)
				return;

			// Both sides are lowercased, so the match ignores case; an empty search matches every
			// row because Contains("") is true. The selection is dropped because the selected row
			// may no longer be visible.
			_bindingList.ApplyFilter(x => x.Name.ToLower().Contains(txtSearch.Text.ToLower()));
			lstInstallations.SelectedItem = null;
		}

		/// <summary>
		/// True only when the JProsoft subscription exists, a supported product has the central's
		/// TdsNumber and a minimum version, and the central's version (without "-SNAPSHOT") parses
		/// and is not below it. Example: "2.3.1-SNAPSHOT" becomes 2.3.1 and passes a minimum of
		/// 2.3.0, while "2.2.9" fails it.
		/// </summary>
		private bool IsJprosoftVersionOnCentralValid(InstallationInfo installation, CentralUnitInfo centralUnit)
		{
			// First get minimum jprosoft version
			ServiceSubscriptionDetailInfo serviceSubscription = WorkspaceContext.Current.ServiceSubscriptionRepository[ServiceSubscriptions.JProsoft.ToString()];
			if (serviceSubscription == null)
				return false;

			// Flattens the supported products of every non-null requirement and takes the minimum
			// version of the first one whose TdsNumber string equals the central's.
			string minJprosoftVersion = serviceSubscription.SystemRequirements.Where(systemRequirement => systemRequirement != null)
																			  .SelectMany(systemRequirement => systemRequirement.SupportedProducts, (systemRequirement, supportedProduct) => new { systemRequirement, supportedProduct })
																			  .Where(a => a.supportedProduct.TdsNumber == centralUnit.TdsNumber.ToString())
																			  .Select(a => a.supportedProduct.MinimumVersion)
																			  .FirstOrDefault();
			if (minJprosoftVersion == null)
				return false;

			if (string.IsNullOrEmpty(centralUnit.JprosoftVersion))
				return false;

			// Version.Parse throws on a malformed minimum; the exception reaches the caller's
			// catch (Exception), which rejects the installation.
			Version minVersion = Version.Parse(minJprosoftVersion);
			Version currentVersion = new Version();
			if (Version.TryParse(centralUnit.JprosoftVersion.Replace("-SNAPSHOT", ""), out currentVersion))
			{
				// Version treats missing parts as lower, so 2.3 counts as below a minimum of
				// 2.3.0.
				if (currentVersion < minVersion)
					return false;
			}
			else
				return false;

			return true;
		}

		/// <summary>
		/// Blocking check of the selected row against the local repository and the cloud. It shows
		/// a message and returns false on each failure, and asks the user to confirm partial
		/// support or a unit that is not cloud-connected. It returns true only after all checks
		/// pass.
		/// </summary>
		private bool IsValidateSelectedInstallation()
		{
			var itemToConnect = lstInstallations.SelectedItem as ObjectView<InstallationInfoItem>;
			if (itemToConnect == null)
				return false;

			var installation = itemToConnect.Object;
			if (installation == null)
				return false;

			// The cloud calls below block the UI thread; the finally block restores the cursor on
			// every return path.
			this.Cursor = Cursors.WaitCursor;

			try
			{
				var selectedInstallation = WorkspaceContext.Current.InstallationRepository[installation.Id];

				// Cleared before any early return, so units from an earlier selection are never
				// reused.
				_selectedCentralUnits.Clear();
				if (selectedInstallation == null)
				{
					return false;
				}

				try
				{
					int? idInProsoftForPublic = null;

					// The installation is fetched in the background while the central units are
					// queried one after another below.
					var getInstallationTask = Task.Factory.StartNew(() => WorkspaceContext.Current.CloudService.GetInstallation(selectedInstallation.InstallationId));
					foreach (var centralUnit in selectedInstallation.CentralUnits)
					{
						var getCentralUnitInfoTask = Task.Factory.StartNew(() => WorkspaceContext.Current.CloudService.GetCentralUnitInfo(centralUnit.CentralUnitId));
						var getIsCentralUnitConnectedToCloudTask = Task.Factory.StartNew(() => WorkspaceContext.Current.CloudService.IsCentralUnitConnectedToCloud(centralUnit.CentralUnitId));

						// Waits for both calls of this central unit. If either task faulted,
						// WaitAll throws an AggregateException, which the catch below handles.
						Task.WaitAll(getCentralUnitInfoTask, getIsCentralUnitConnectedToCloudTask);
						if (getCentralUnitInfoTask.Exception != null || getIsCentralUnitConnectedToCloudTask.Exception != null)
						{
							TTMessageBox.Show(WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.MainForm").GetString("msbText101"));
							return false;
						}

						// The id of a unit that is not connected to the cloud is kept for the
						// confirmation further down; with several such units the last one wins.
						if (!getIsCentralUnitConnectedToCloudTask.Result)
							idInProsoftForPublic = getCentralUnitInfoTask.Result.IdInProsoft;

						_selectedCentralUnits.Add(getCentralUnitInfoTask.Result);
					}

					// wait until the installation is retrieved
					getInstallationTask.Wait();

					// Wait has already thrown if the fetch faulted, so Result is available here.
					var fromCloudInstallation = getInstallationTask.Result;

					_lastSelectedInstallation = fromCloudInstallation;

					// The units gathered one by one must match the cloud's count, otherwise
					// msbText100 is shown.
					if (_selectedCentralUnits.Count != fromCloudInstallation.CentralUnits.Count)
					{
						TTMessageBox.Show(WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.MainForm").GetString("msbText100"));
						return false;
					}

					//  first check that Jprosoft become the right subscription
					if (fromCloudInstallation == null || !fromCloudInstallation.ServiceSubScriptions.Any(x => x.Service.ServiceName == ServiceSubscriptions.JProsoft.ToString()))
					{
						// not possible
						TTMessageBox.Show(WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.MainForm").GetString("msbText101"));
						return false;
					}

					// then check if all the central units are compatible with Jprosoft
					List<CentralUnitInfo> unsupportedCentrals = new List<CentralUnitInfo>();
					foreach (var centralUnit in _selectedCentralUnits)
					{
						if (!IsJprosoftVersionOnCentralValid(fromCloudInstallation, centralUnit))
							unsupportedCentrals.Add(centralUnit);
					}

					// when all the central/jprosoft version aren't supported => show error
					if (unsupportedCentrals.Count == selectedInstallation.CentralUnits.Count)
					{
						TTMessageBox.Show(WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.MainForm").GetString("msbText103"));
						return false;
					}

					// when some central/jprosoft version aren't supported => show warning and ask for continue
					if (unsupportedCentrals.Count > 0)
					{
						// show information message
						DialogResult result = TTMessageBox.Show(WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.MainForm").GetString("msbText103"), MessageBoxButtons.OKCancel);
						// Only some units are unsupported; OK continues with all units, Cancel
						// aborts.
						if (result == DialogResult.Cancel)
							return false;
					}

					if (idInProsoftForPublic != null)
					{
						// The format receives the unit id as {0} and the installation name as {1}.
						DialogResult result = TTMessageBox.Show(string.Format(WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.MainForm").GetString("msbText104"), idInProsoftForPublic, selectedInstallation.Name), MessageBoxButtons.OKCancel);
						if (result == DialogResult.Cancel)
							return false;
					}

					return true;
				}
				catch (AggregateException ex)
				{
					// Recognised only by exact message text; other aggregate failures return false
					// without a message.
					if (ex.InnerExceptions.Any(x => x.Message == "User has been disabled in this location"))
						TTMessageBox.Show(WorkspaceContext.Current.TranslationResourceService.GetResourceManager("be.cyladex.resources.Resources.MainForm").GetString("msbText100"));

					_selectedCentralUnits.Clear();

					return false;
				}
				catch (Exception)
				{
					_selectedCentralUnits.Clear();

					return false;
				}
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}
		/// <summary>
		/// Rebuilds the list from the repository. With one installation it is selected and
		/// connected at once, with several nothing is selected, and with none Connect is disabled.
		/// </summary>
		private void FillInstallationList()
		{
			// get all the installationDto's that the customer has access off
			_loadedInstallations = WorkspaceContext.Current.InstallationRepository.GetInstallations();
			_bindingList = new BindingListView<InstallationInfoItem>(_loadedInstallations.Select(x => new InstallationInfoItem { Name = x.Name, Id = x.InstallationId }).ToList());
			lstInstallations.DataSource = _bindingList;

			lstInstallations.Refresh();

			if (_bindingList.Count == 1)
			{
				btnConnect.Enabled = true;
				lstInstallations.SelectedItem = _bindingList[0];

				// May close this form if validation passes.
				myDelegate(this, EventArgs.Empty);
			}
			else if (_bindingList.Count > 1)
			{
				btnConnect.Enabled = true;
				lstInstallations.SelectedItem = null;
			}
			else
			{
				btnConnect.Enabled = false;
			}
		}
		#endregion

		#region Event handlers
		private void btnClose_Click(object sender, EventArgs e)
		{
			// close the form
			Close();
		}

		/// <summary>
		/// Also reached from a double-click and from the single-installation auto-connect.
		/// </summary>
		private void btnConnect_Click(object sender, EventArgs e)
		{
			var itemToConnect = lstInstallations.SelectedItem as ObjectView<InstallationInfoItem>;
			if (itemToConnect == null)
				return;

			var installation = itemToConnect.Object;
			if (installation == null)
				return;

			if (IsValidateSelectedInstallation() == false)
				return;

			// as now also the central(!) is required : when starting the connection do it to installation + Central overview informations
			_lastSelectedInstallation.CentralUnits = _selectedCentralUnits;
			_rootParent.ShowRemoteConnectionForm(_lastSelectedInstallation);
			Close();
		}

		/// <summary>
		/// Compares the id sequences in order, so a reordering also causes a refill. On the first
		/// call from OnLoad the loaded list is empty, so an empty repository leaves the list
		/// unfilled and Connect disabled.
		/// </summary>
		private void InstallationRepository_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// only react on changed installations
			if (e.PropertyName != "InstallationDictionary")
				return;

			// nothing changed => so ignore it
			if (_loadedInstallations.Select(x => x.InstallationId).SequenceEqual(WorkspaceContext.Current.InstallationRepository.GetInstallations().Select(x => x.InstallationId)))
				return;

			// decide if we have to invoke or not
			if (this.InvokeRequired)
			{
				// Invoke is synchronous, so the event source waits until the list is rebuilt.
				this.Invoke(new Action(() =>
				{
					FillInstallationList();
				}));
			}
			else
				FillInstallationList();
		}
		#endregion

		#region Overriden methods
		/// <summary>
		/// Detaches from the shared services so they no longer call into this closed form.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			searchObservable.Dispose();
			WorkspaceContext.Current.CloudService.PropertyChanged -= CloudService_PropertyChanged;
			WorkspaceContext.Current.InstallationRepository.PropertyChanged -= InstallationRepository_PropertyChanged;

			base.OnClosed(e);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// if credentials are not found, get them from user
			if (!WorkspaceContext.Current.CloudService.HasValidCloudCredentials)
			{
				AskCredentialsFromUser();

				// Credentials are checked again because the user may have cancelled the login
				// dialog.
				if (WorkspaceContext.Current.CloudService.HasValidCloudCredentials)
					txtUserName.Text = WorkspaceContext.Current.CredentialManager.CloudUserName;

				// until new credentials are given
				WorkspaceContext.Current.CloudService.PropertyChanged += CloudService_PropertyChanged;
			}
			else
			{
				txtUserName.Text = WorkspaceContext.Current.CredentialManager.CloudUserName;

				// reload the installations in the background
				Task.Factory.StartNew(WorkspaceContext.Current.InstallationRepository.Reload)
							.ContinueWith(x =>
							{
								// now check if credentials are still available and not changed (then nothing to do)
								if (!WorkspaceContext.Current.CloudService.HasValidCloudCredentials)
								{
									// The continuation runs on the UI context passed to
									// ContinueWith, so the login dialog opens on the UI thread.
									AskCredentialsFromUser();

									// until new credentials are given
									WorkspaceContext.Current.CloudService.PropertyChanged += CloudService_PropertyChanged;
								}
							}, TaskScheduler.FromCurrentSynchronizationContext());
			}

			// Subscribing before the direct call means changes made after it are still caught; the
			// fake "InstallationDictionary" event forces the first fill.
			WorkspaceContext.Current.InstallationRepository.PropertyChanged += InstallationRepository_PropertyChanged;
			InstallationRepository_PropertyChanged(this, new PropertyChangedEventArgs("InstallationDictionary"));
		}

		/// <summary>
		/// Reacts only to credential validity. Valid credentials show the user name; lost ones
		/// clear the name and reopen the login dialog, on the UI thread in both cases.
		/// </summary>
		private void CloudService_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// new credentials are found
			if (e.PropertyName == "HasValidCloudCredentials")
			{
				if (WorkspaceContext.Current.CloudService.HasValidCloudCredentials)
				{
					// decide if we have to invoke or not
					if (this.InvokeRequired)
					{
						this.Invoke(new Action(() =>
						{
							txtUserName.Text = WorkspaceContext.Current.CredentialManager.CloudUserName;
						}));
					}
					else
					{
						txtUserName.Text = WorkspaceContext.Current.CredentialManager.CloudUserName;
					}
				}
				else
				{
					// decide if we have to invoke or not
					if (this.InvokeRequired)
					{
						this.Invoke(new Action(() =>
						{
							txtUserName.Text = null;
							AskCredentialsFromUser();
						}));
					}
					else
					{
						txtUserName.Text = null;
						AskCredentialsFromUser();
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// With nothing selected btnConnect_Click returns without action.
		/// </summary>
		private void lstInstallations_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			btnConnect_Click(sender, EventArgs.Empty);
		}

		/// <summary>
		/// Called because the list box is OwnerDrawFixed. It draws the name, then redraws each
		/// split part in place, in red when it equals the search text and in black otherwise.
		/// </summary>
		private void lstInstallations_DrawItem(object sender, DrawItemEventArgs e)
		{
			// check for if we have items at all
			if (e.Index == -1)
				return;

			// Background and focus are drawn before the checks below, so a row that cannot be read
			// still gets cleared.
			e.DrawBackground();
			e.DrawFocusRectangle();

			var itemToConnect = lstInstallations.Items[e.Index] as ObjectView<InstallationInfoItem>;
			if (itemToConnect == null)
				return;

			var installation = itemToConnect.Object;
			if (installation == null)
				return;

			// Splits the name around the current search text; each part's StartIndex and length
			// become one measurable range.
			List<StringPartInfo> splits = StringEx.GetStringSplits(installation.Name, txtSearch.Text, false).ToList();

			var ranges = splits.Select(x => new CharacterRange(x.StartIndex, x.Part.Length)).ToArray();

			var stringFormat = new StringFormat();
			stringFormat.SetMeasurableCharacterRanges(ranges);

			// The whole name is drawn in the background colour; the coloured parts drawn next sit
			// on top of it.
			e.Graphics.DrawString(installation.Name, lstInstallations.Font, new SolidBrush(e.BackColor), e.Bounds, stringFormat);

			if (splits.Count > 0)
			{
				// MeasureCharacterRanges returns one region per range, in the order set, so
				// regions[i] belongs to splits[i].
				var regions = e.Graphics.MeasureCharacterRanges(installation.Name, lstInstallations.Font, e.Bounds, stringFormat);

				for (int i = 0; i < splits.Count; i++)
				{
					RectangleF rectangleF = regions[i].GetBounds(e.Graphics);
					RectangleF newRectangle = new RectangleF(rectangleF.X, rectangleF.Y, rectangleF.Width + 50, rectangleF.Height);

					// Compared ignoring case, matching the filter's case-insensitive search.
					if (splits[i].Part.ToLower() == txtSearch.Text.ToLower())
						e.Graphics.DrawString(splits[i].Part, lstInstallations.Font, Brushes.Red, newRectangle, stringFormat);
					else
						e.Graphics.DrawString(splits[i].Part, lstInstallations.Font, Brushes.Black, newRectangle, stringFormat);
				}
			}
		}

		#region Designer
		private IContainer components = null;
		private TableLayoutPanel tableLayoutPanel1;
		private PictureBox pictureBox1;
		private TableLayoutPanel tableLayoutPanel2;
		private TextBox txtUserName;
		private Label lblSystemIntegrator;
		private Label lblInstallations;
		private ListBox lstInstallations;
		private FlowLayoutPanel flowLayoutPanel2;
		private FlowLayoutPanel flowLayoutPanel1;
		private Button btnClose;
		private Button btnConnect;
		private TextBox txtSearch;
		private PictureBox pictureBox2;

		/// <summary>
		/// components is never assigned in InitializeComponent, so only the base disposal does any
		/// work.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout from the form's resources and wires DrawItem, MouseDoubleClick and
		/// both button clicks. txtSearch.TextChanged is wired in the constructor through the
		/// sampled observable instead.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FormInstallationsOfIntegrator));
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.pictureBox1 = new PictureBox();
			this.tableLayoutPanel2 = new TableLayoutPanel();
			this.txtUserName = new TextBox();
			this.lblSystemIntegrator = new Label();
			this.lblInstallations = new Label();
			this.lstInstallations = new ListBox();
			this.flowLayoutPanel2 = new FlowLayoutPanel();
			this.txtSearch = new TextBox();
			this.pictureBox2 = new PictureBox();
			this.flowLayoutPanel1 = new FlowLayoutPanel();
			this.btnClose = new Button();
			this.btnConnect = new Button();
			this.tableLayoutPanel1.SuspendLayout();
			((ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.tableLayoutPanel2.SuspendLayout();
			this.flowLayoutPanel2.SuspendLayout();
			((ISupportInitialize)(this.pictureBox2)).BeginInit();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.pictureBox1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 2);
			this.tableLayoutPanel1.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.txtUserName, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.lblSystemIntegrator, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.lblInstallations, 0, 3);
			this.tableLayoutPanel2.Controls.Add(this.lstInstallations, 0, 5);
			this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel2, 0, 4);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// txtUserName
			// 
			resources.ApplyResources(this.txtUserName, "txtUserName");
			this.txtUserName.Name = "txtUserName";
			this.txtUserName.ReadOnly = true;
			// 
			// lblSystemIntegrator
			// 
			resources.ApplyResources(this.lblSystemIntegrator, "lblSystemIntegrator");
			this.lblSystemIntegrator.Name = "lblSystemIntegrator";
			// 
			// lblInstallations
			// 
			resources.ApplyResources(this.lblInstallations, "lblInstallations");
			this.lblInstallations.Name = "lblInstallations";
			// 
			// lstInstallations
			// 
			resources.ApplyResources(this.lstInstallations, "lstInstallations");
			this.lstInstallations.DrawMode = DrawMode.OwnerDrawFixed;
			this.lstInstallations.FormattingEnabled = true;
			this.lstInstallations.Name = "lstInstallations";
			this.lstInstallations.DrawItem += new DrawItemEventHandler(this.lstInstallations_DrawItem);
			this.lstInstallations.MouseDoubleClick += new MouseEventHandler(this.lstInstallations_MouseDoubleClick);
			// 
			// flowLayoutPanel2
			// 
			this.flowLayoutPanel2.Controls.Add(this.txtSearch);
			this.flowLayoutPanel2.Controls.Add(this.pictureBox2);
			resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
			this.flowLayoutPanel2.Name = "flowLayoutPanel2";
			// 
			// txtSearch
			// 
			resources.ApplyResources(this.txtSearch, "txtSearch");
			this.txtSearch.Name = "txtSearch";
			// 
			// pictureBox2
			// 
			resources.ApplyResources(this.pictureBox2, "pictureBox2");
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.TabStop = false;
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Controls.Add(this.btnClose);
			this.flowLayoutPanel1.Controls.Add(this.btnConnect);
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// btnClose
			// 
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.Name = "btnClose";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new EventHandler(this.btnClose_Click);
			// 
			// btnConnect
			// 
			resources.ApplyResources(this.btnConnect, "btnConnect");
			this.btnConnect.Name = "btnConnect";
			this.btnConnect.UseVisualStyleBackColor = true;
			this.btnConnect.Click += new EventHandler(this.btnConnect_Click);
			// 
			// FormInstallationsOfIntegrator
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormInstallationsOfIntegrator";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.tableLayoutPanel1.ResumeLayout(false);
			((ISupportInitialize)(this.pictureBox1)).EndInit();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.flowLayoutPanel2.ResumeLayout(false);
			this.flowLayoutPanel2.PerformLayout();
			((ISupportInitialize)(this.pictureBox2)).EndInit();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
