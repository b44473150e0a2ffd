namespace be.cyladex.prosoft.forms
{
    using be.cyladex.nbtbase.classes;
    using be.cyladex.nbtfile.doip;
    using be.cyladex.prosoft.Properties;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Zone 
    /// Detailed editing and entering of a zone.
    /// </summary>
	public class FormRoom : Form
	{
		private NBTTABLE.Room mRoom;
		private bool mNew = false;
		private int mKey;
		private FormList FrmList;
		private ShortNames _shortNames;
		private System.Resources.ResourceManager _listFormResourceManager;
		private System.Resources.ResourceManager _prosoftResourceManager;
		private GroupBox grbName;
		private GroupBox grbData;
		private Label lblAudioZone;
		private Label lblSensorZone;
		private TextBox txbName;
		private ComboBox cmbAudioZone;
		private ComboBox cmbSens4;
		private ComboBox cmbSens3;
		private ComboBox cmbSens2;
		private ComboBox cmbSens1;
		private ComboBox cmbSens0;
		private ComboBox cmbRoomGroup;
		private GroupBox grbSection;
		private FlowLayoutPanel flowLayoutPanel2;
		private Button btnOK;
		private Button btnCancel;
		private TableLayoutPanel tableLayoutPanel1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Creation of the form.
		/// </summary>
		public FormRoom( FormList parent, ShortNames shortNames, System.Resources.ResourceManager listFormResourceManager, System.Resources.ResourceManager prosoftResourceManager, int Key)
		{
			this.mKey = Key;
			this.FrmList = parent;
			this._shortNames = shortNames;
			this._listFormResourceManager = listFormResourceManager;
			this._prosoftResourceManager = prosoftResourceManager;

			this.InitializeComponent();

			// does the object exist already or have to be created
			if( this.mKey == -1)
			{
				this.mNew = true;
				this.mKey = WorkspaceContext.Current.DoipTableManager.DoipTable.RoomFree();

				if( this.mKey == -1)
					throw new System.Exception( this._listFormResourceManager.GetString( "msbText5"));

				this.mRoom = new NBTTABLE.Room( this._shortNames.FncShort[101] + this.mKey.ToString());
			}
			else
				this.mRoom = WorkspaceContext.Current.DoipTableManager.DoipTable.rooms[ this.mKey].Clone();//clone existing object

			this.txbName.Text = this.mRoom.Name;

			this.fillRoomGroups();
			this.fillAudioZones();
			this.fillSensorZones( this.cmbSens0);
			this.fillSensorZones( this.cmbSens1);
			this.fillSensorZones( this.cmbSens2);
			this.fillSensorZones( this.cmbSens3);
			this.fillSensorZones( this.cmbSens4);
		}
		
		/// <summary>
		/// Zone data correct, store it in the table.
		/// </summary>
		private void btnOK_Click( object sender, System.EventArgs e)
		{
			this.btnOK.Focus();
			
			if( this.mNew)
				WorkspaceContext.Current.DoipTableManager.DoipTable.rooms.Add( this.mKey, this.mRoom);
			else 
				WorkspaceContext.Current.DoipTableManager.DoipTable.rooms[ this.mKey] = this.mRoom;

			if( this.FrmList != null)
			{
				this.FrmList.FillDataGrid( this.mKey);
				this.FrmList.FrmMain.SetSaved( false);
			}

			this.Visible = false;
			this.Dispose();
		}
		
		private void txbName_Leave( object sender, System.EventArgs e)
		{
			if( !this.txbName.Text.Equals( ""))
				this.mRoom.Name = this.txbName.Text;
			else
				this.txbName.Text = this.mRoom.Name;
		}
		
		private void cmbAudioZone_SelectedIndexChanged( object sender, System.EventArgs e)
		{
			this.mRoom.SetAudioZone(( ( CmbObject)this.cmbAudioZone.SelectedItem).Index);
		}
		
		private void cmbSens_SelectedIndexChanged( object sender, System.EventArgs e)
		{
			int Sensor = int.Parse( (( ComboBox)sender).Tag.ToString());
			int SensorZone = ( ( CmbObject)(( ComboBox)sender).SelectedItem).Index;
			
			this.mRoom.SetSensorZone( Sensor, SensorZone);
		}
		
		private void fillAudioZones()
		{
			TTDeviceList<int, TTAudioZone> AudioZones = WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones;
			
			this.cmbAudioZone.Items.Add( new CmbObject( 0, this._prosoftResourceManager.GetString( "IDS_NoFnc")));

			for( int AZ = 0; AZ < AudioZones.Count; AZ++)
				this.cmbAudioZone.Items.Add(new CmbObject( AudioZones.Keys[ AZ], ( AudioZones.Values[ AZ]).Name));

			for( int i = 0; i < this.cmbAudioZone.Items.Count; i++)
				if( ( ( CmbObject)this.cmbAudioZone.Items[ i]).Index == this.mRoom.GetAudioZone())
				{
					this.cmbAudioZone.SelectedIndex = i;
					break;
				}
		}
		
		private void fillRoomGroups()
		{
			TTSortedList<int, TTRoomGroup> mRoomGroups = WorkspaceContext.Current.DoipTableManager.DoipTable.roomGroups;
			
			if( mRoomGroups.Count < 3)
			{
				this.grbSection.Visible = false;
			}
			
			for( int i = 0; i < mRoomGroups.Count; i++)
				this.cmbRoomGroup.Items.Add( new CmbObject( mRoomGroups.Keys[ i], mRoomGroups.Values[ i].Name));
			
			if( mRoomGroups.Count == 0)
				this.cmbRoomGroup.Items.Add( new CmbObject( 0, "None"));
			
			for( int i = 0; i < this.cmbRoomGroup.Items.Count; i++)
				if( ( ( CmbObject)this.cmbRoomGroup.Items[ i]).Index == this.mRoom.mRoomGroup)
				{
					this.cmbRoomGroup.SelectedIndex = i;
					break;
				}
			
			if( mRoomGroups.Count < 3)
			{
				this.grbSection.Visible = false;
			}
		}
		
		private void fillSensorZones( ComboBox cmbSens)
		{
			TTDeviceList<int, TTSensor> Sensors = WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors;
			
			cmbSens.Items.Add( new CmbObject( 0, this._prosoftResourceManager.GetString( "IDS_NoFnc")));

			for( int Sens = 0; Sens < Sensors.Count; Sens++)
				cmbSens.Items.Add( new CmbObject( Sensors.Keys[ Sens], ( Sensors.Values[ Sens]).Name));

			int Sensor = int.Parse( cmbSens.Tag.ToString());

			for( int i = 0; i < cmbSens.Items.Count; i++)
				if( ( ( CmbObject)cmbSens.Items[ i]).Index == this.mRoom.GetSensorZone( Sensor))
				{
					cmbSens.SelectedIndex = i;
					break;
				}
		}
		
		private void FormRoom_Load( object sender, System.EventArgs e)
		{
		}

		private void cmbRoomGroup_SelectedIndexChanged( object sender, System.EventArgs e)
		{
			this.mRoom.mRoomGroup = ( ( CmbObject)this.cmbRoomGroup.SelectedItem).Index;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing)
		{
			if( disposing && components != null)
				components.Dispose();

			base.Dispose( disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRoom));
            this.grbName = new System.Windows.Forms.GroupBox();
            this.txbName = new System.Windows.Forms.TextBox();
            this.grbData = new System.Windows.Forms.GroupBox();
            this.cmbSens4 = new System.Windows.Forms.ComboBox();
            this.cmbSens3 = new System.Windows.Forms.ComboBox();
            this.cmbSens2 = new System.Windows.Forms.ComboBox();
            this.cmbSens1 = new System.Windows.Forms.ComboBox();
            this.cmbSens0 = new System.Windows.Forms.ComboBox();
            this.cmbAudioZone = new System.Windows.Forms.ComboBox();
            this.lblSensorZone = new System.Windows.Forms.Label();
            this.lblAudioZone = new System.Windows.Forms.Label();
            this.cmbRoomGroup = new System.Windows.Forms.ComboBox();
            this.grbSection = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.grbName.SuspendLayout();
            this.grbData.SuspendLayout();
            this.grbSection.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grbName
            // 
            this.grbName.Controls.Add(this.txbName);
            resources.ApplyResources(this.grbName, "grbName");
            this.grbName.Name = "grbName";
            this.grbName.TabStop = false;
            // 
            // txbName
            // 
            resources.ApplyResources(this.txbName, "txbName");
            this.txbName.Name = "txbName";
            this.txbName.Leave += new System.EventHandler(this.txbName_Leave);
            // 
            // grbData
            // 
            this.grbData.Controls.Add(this.cmbSens4);
            this.grbData.Controls.Add(this.cmbSens3);
            this.grbData.Controls.Add(this.cmbSens2);
            this.grbData.Controls.Add(this.cmbSens1);
            this.grbData.Controls.Add(this.cmbSens0);
            this.grbData.Controls.Add(this.cmbAudioZone);
            this.grbData.Controls.Add(this.lblSensorZone);
            this.grbData.Controls.Add(this.lblAudioZone);
            resources.ApplyResources(this.grbData, "grbData");
            this.grbData.Name = "grbData";
            this.grbData.TabStop = false;
            // 
            // cmbSens4
            // 
            this.cmbSens4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSens4.FormattingEnabled = true;
            resources.ApplyResources(this.cmbSens4, "cmbSens4");
            this.cmbSens4.Name = "cmbSens4";
            this.cmbSens4.Tag = "4";
            this.cmbSens4.SelectedIndexChanged += new System.EventHandler(this.cmbSens_SelectedIndexChanged);
            // 
            // cmbSens3
            // 
            this.cmbSens3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSens3.FormattingEnabled = true;
            resources.ApplyResources(this.cmbSens3, "cmbSens3");
            this.cmbSens3.Name = "cmbSens3";
            this.cmbSens3.Tag = "3";
            this.cmbSens3.SelectedIndexChanged += new System.EventHandler(this.cmbSens_SelectedIndexChanged);
            // 
            // cmbSens2
            // 
            this.cmbSens2.DisplayMember = "2";
            this.cmbSens2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSens2.FormattingEnabled = true;
            resources.ApplyResources(this.cmbSens2, "cmbSens2");
            this.cmbSens2.Name = "cmbSens2";
            this.cmbSens2.Tag = "2";
            this.cmbSens2.SelectedIndexChanged += new System.EventHandler(this.cmbSens_SelectedIndexChanged);
            // 
            // cmbSens1
            // 
            this.cmbSens1.DisplayMember = "1";
            this.cmbSens1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSens1.FormattingEnabled = true;
            resources.ApplyResources(this.cmbSens1, "cmbSens1");
            this.cmbSens1.Name = "cmbSens1";
            this.cmbSens1.Tag = "1";
            this.cmbSens1.SelectedIndexChanged += new System.EventHandler(this.cmbSens_SelectedIndexChanged);
            // 
            // cmbSens0
            // 
            this.cmbSens0.DisplayMember = "0";
            this.cmbSens0.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSens0.FormattingEnabled = true;
            resources.ApplyResources(this.cmbSens0, "cmbSens0");
            this.cmbSens0.Name = "cmbSens0";
            this.cmbSens0.Tag = "0";
            this.cmbSens0.SelectedIndexChanged += new System.EventHandler(this.cmbSens_SelectedIndexChanged);
            // 
            // cmbAudioZone
            // 
            this.cmbAudioZone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAudioZone.FormattingEnabled = true;
            resources.ApplyResources(this.cmbAudioZone, "cmbAudioZone");
            this.cmbAudioZone.Name = "cmbAudioZone";
            this.cmbAudioZone.SelectedIndexChanged += new System.EventHandler(this.cmbAudioZone_SelectedIndexChanged);
            // 
            // lblSensorZone
            // 
            resources.ApplyResources(this.lblSensorZone, "lblSensorZone");
            this.lblSensorZone.Name = "lblSensorZone";
            // 
            // lblAudioZone
            // 
            resources.ApplyResources(this.lblAudioZone, "lblAudioZone");
            this.lblAudioZone.Name = "lblAudioZone";
            // 
            // cmbRoomGroup
            // 
            this.cmbRoomGroup.FormattingEnabled = true;
            resources.ApplyResources(this.cmbRoomGroup, "cmbRoomGroup");
            this.cmbRoomGroup.Name = "cmbRoomGroup";
            this.cmbRoomGroup.SelectedIndexChanged += new System.EventHandler(this.cmbRoomGroup_SelectedIndexChanged);
            // 
            // grbSection
            // 
            resources.ApplyResources(this.grbSection, "grbSection");
            this.grbSection.Controls.Add(this.cmbRoomGroup);
            this.grbSection.Name = "grbSection";
            this.grbSection.TabStop = false;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.btnCancel);
            this.flowLayoutPanel2.Controls.Add(this.btnOK);
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel2, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.grbSection, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.grbData, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.grbName, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // FormRoom
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormRoom";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.FormRoom_Load);
            this.grbName.ResumeLayout(false);
            this.grbName.PerformLayout();
            this.grbData.ResumeLayout(false);
            this.grbSection.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
	}
}
