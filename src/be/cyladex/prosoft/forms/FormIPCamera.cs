/*
 * Edits one video door phone entry of the DoipTable in a modal dialog. The constructor builds a
 * working object, either a new one from CreateIPCamera or the Clone of the entry at the given key.
 * It binds the text boxes and several Enabled flags to that object's properties and sets the video
 * mode buttons from its flags. Edits change only that object until OK stores it into
 * videoDoorPhones, marks the workspace unsaved, refreshes the calling list and closes. Url edits
 * drive which video modes can be chosen, and the function selector writes its set back into the
 * object.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Windows.Threading;
using be.cyladex.prosoft.forms;
using be.cyladex.prosoft.Classes;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtbase.usercontrols;
using VideoImageProvider;
using CameraAdvancedOptions = be.cyladex.prosoft.forms.CameraAdvancedOptions;

namespace be.cyladex.prosoft.forms
{
    /// <summary>
    /// Summary description for FormIPCamera.
    /// </summary>
    public class FormIPCamera : System.Windows.Forms.Form
    {
        /// <summary>
        /// List form that opened this dialog; OK marks its main form unsaved and refreshes its
        /// grid, and nested dialogs and messages take FrmMain and Rsm from it.
        /// </summary>
        private FormList mFormList;
        
        /// <summary>
        /// Object the controls are bound to; the table only sees it when OK stores it.
        /// </summary>
        private TTVideoDoorPhone mIPCamera = null;
        /// <summary>
        /// Index into videoDoorPhones, or -1 for a new camera until OK adds it and replaces this
        /// with its Load value.
        /// </summary>
        private short mKey;

        private be.cyladex.nbtbase.usercontrols.OKCancelPanel okCancelPanel1;
        private System.Windows.Forms.TableLayoutPanel tlpMainContent;
        private System.Windows.Forms.GroupBox grbGeneral;
        private System.Windows.Forms.TextBox txbName;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.GroupBox grbVideoSettings;
        private System.Windows.Forms.Button btnTestVideo;
        private System.Windows.Forms.TextBox txbPassword;
        private System.Windows.Forms.TextBox txbUserName;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.Label lblAuthentication;
        private System.Windows.Forms.RadioButton rdbServerStreaming;
        private System.Windows.Forms.Label lblVideoMode;
        private System.Windows.Forms.RadioButton rdbStillImage;
        private System.Windows.Forms.TextBox txbUrl;
        private System.Windows.Forms.Label lblUrl;
        private System.Windows.Forms.GroupBox grbPhoneSettings;
        private System.Windows.Forms.Label lblCallID;
        private System.Windows.Forms.GroupBox grbDoorSettings;
        private System.Windows.Forms.TextBox txbDtmfTalk;
        private System.Windows.Forms.Label lblDtmfTalk;
        private System.Windows.Forms.TextBox txbCallID;
        private System.Windows.Forms.Label lblFunction;
        private System.Windows.Forms.TextBox txbDtmfDoor;
        private System.Windows.Forms.Label lblDtmfDoor;
        private be.cyladex.nbtfile.usercontrols.FncSelector fncSelector1;
        private Button btnRooms;
        private Panel pnlExtraCameraProperties;
        private TextBox txbDTMFStopCode;
        private Label lblDtmfStopTalk;
        private TextBox txbCloudAccessPort;
        private Label lblCloudAccessPort;
        private RadioButton rdbH264;
        private Button btnAdvanced;
        private ToolTip toolTip1;
    


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// key is -1 to create a new camera, otherwise the key of an existing entry in
        /// videoDoorPhones.
        /// </summary>
        public FormIPCamera(FormList formList, short key)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            toolTip1.SetToolTip(btnAdvanced, "An option that only applies to the stream directly before it and that overrides previous settings");

            AcceptButton = okCancelPanel1.OKButton;
            CancelButton = okCancelPanel1.CancelButton;
            okCancelPanel1.OKButton.Click += OKButton_Click;

            mFormList = formList;

            // Must run before the bindings and setFncSet below, which all read mIPCamera.
            makeTempIPCamera(key);
            fncSelector1.setParentFnc(155);
            fncSelector1.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);

            // Changed copies the selector's function set into mIPCamera; TableChanged reloads the
            // selector's tables.
            fncSelector1.Changed += new be.cyladex.nbtfile.usercontrols.FncSelectorHandler(fncSelector1_Changed);
            fncSelector1.TableChanged += new be.cyladex.nbtfile.usercontrols.FncSelectorHandler(fncSelector1_TableChanged);
            
            fncSelector1.New_Button_Clicked += new be.cyladex.nbtfile.usercontrols.FncSelectorHandler(fncSelector_New_Button_Clicked);
            fncSelector1.Edit_Button_Clicked += new be.cyladex.nbtfile.usercontrols.FncSelectorHandler(fncSelector_Edit_Button_Clicked);
            
            fncSelector1.setFncSet(mIPCamera.mFncSet, -1);
            
            // Bindings without an update mode push their value on validation; Url and CallID push
            // on every keystroke, so each Url edit raises PropertyChanged and reaches
            // MIPCamera_PropertyChanged.
            txbName.DataBindings.Add("Text", mIPCamera, "Name");
            txbUrl.DataBindings.Add("Text", mIPCamera, "Url", false, DataSourceUpdateMode.OnPropertyChanged);
            txbCloudAccessPort.DataBindings.Add("Text", mIPCamera, "CloudPort");
            txbUserName.DataBindings.Add("Text", mIPCamera, "UserName");
            txbPassword.DataBindings.Add("Text", mIPCamera, "PassWord");
            txbCallID.DataBindings.Add("Text", mIPCamera, "CallID", false, DataSourceUpdateMode.OnPropertyChanged);
            txbDtmfDoor.DataBindings.Add("Text", mIPCamera, "DTMFDoor");
            txbDtmfTalk.DataBindings.Add("Text", mIPCamera, "DTMFTalk");
            txbDTMFStopCode.DataBindings.Add("Text", mIPCamera, "DTMFStop");
            // Camera controls follow HasCamera and the DTMF controls follow HasPhone on the bound
            // object.
            btnTestVideo.DataBindings.Add("Enabled", mIPCamera, "HasCamera");
            pnlExtraCameraProperties.DataBindings.Add("Enabled", mIPCamera, "HasCamera");
            txbDtmfTalk.DataBindings.Add("Enabled", mIPCamera, "HasPhone");
            txbDTMFStopCode.DataBindings.Add("Enabled", mIPCamera, "HasPhone");
            txbDtmfDoor.DataBindings.Add("Enabled", mIPCamera, "HasPhone");
            lblDtmfTalk.DataBindings.Add("Enabled", mIPCamera, "HasPhone");
            lblDtmfDoor.DataBindings.Add("Enabled", mIPCamera, "HasPhone");
            lblDtmfStopTalk.DataBindings.Add("Enabled", mIPCamera, "HasPhone");

            // Still image and JPEG stream can be switched between each other with H264 disabled,
            // while H264 disables the other two.
            if (mIPCamera.IsStillImage)
            {
                rdbH264.Enabled = false;
                // Checking a radio button raises its CheckedChanged handler, which sets the same
                // flag on mIPCamera again.
                rdbStillImage.Checked = true;
                rdbStillImage.Enabled = true;
                rdbServerStreaming.Enabled = true;
            }
            else if (mIPCamera.IsJpegStream)
            {
                rdbH264.Enabled = false;
                rdbServerStreaming.Checked = true;
                rdbStillImage.Enabled = true;
                rdbServerStreaming.Enabled = true;
            }
            else if (mIPCamera.IsH264)
            {
                rdbH264.Enabled = true;
                rdbH264.Checked = true;
                rdbStillImage.Enabled = false;
                rdbServerStreaming.Enabled = false;
            }
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            // Moving focus to OK validates the text box being edited, so bindings that update on
            // validation write their last value into mIPCamera before it is stored.
            okCancelPanel1.OKButton.Focus();

            if (mKey == (-1))
            {
                // A new camera is added under its Load value, and mKey takes that value so
                // FillDataGrid gets the new entry's key.
                WorkspaceContext.Current.DoipTableManager.DoipTable.videoDoorPhones.Add(mIPCamera.Load, mIPCamera);
                mKey = mIPCamera.Load;
            }
            else
            {
                // The edited object replaces the stored entry, so every change made in the dialog
                // takes effect here at once.
                WorkspaceContext.Current.DoipTableManager.DoipTable.videoDoorPhones[(int)mKey] = mIPCamera;
            }

            mFormList.FrmMain.SetSaved(false);
            mFormList.FillDataGrid((int)mKey);
            base.Close();
        }

        /// <summary>
        /// Sets mIPCamera and mKey from key and subscribes to its PropertyChanged so Url edits can
        /// reset the video mode buttons.
        /// </summary>
        private void makeTempIPCamera(short key)
        {
            if (key == -1)
            {
                mIPCamera = WorkspaceContext.Current.DoipTableManager.DoipTable.CreateIPCamera();
            }
            else
            {
                // Edits go to the object returned by Clone; the stored entry is only replaced when
                // OK is pressed.
                mIPCamera = (TTVideoDoorPhone)WorkspaceContext.Current.DoipTableManager.DoipTable.videoDoorPhones[key].Clone();
            }

            mKey = key;
            mIPCamera.PropertyChanged += MIPCamera_PropertyChanged;
        }

        private void MIPCamera_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only Url changes matter here; other bound properties need no extra updates.
            if (e.PropertyName != nameof(TTVideoDoorPhone.Url))
                return;

            // HasCamera follows Url; Mono does not refresh the Enabled bindings on it, so the
            // camera panel and its Test video button are set here too.
            pnlExtraCameraProperties.Enabled = btnTestVideo.Enabled = mIPCamera.HasCamera;

            if (mIPCamera.Url.StartsWith("rtsp"))
            {
                rdbServerStreaming.Enabled = false;
                rdbStillImage.Enabled = false;
                rdbH264.Enabled = true;
                // Checking H264 unchecks the other two buttons in the same panel and sets IsH264
                // through rdbH264_CheckedChanged.
                rdbH264.Checked = true;
            }
            else
            {
                rdbServerStreaming.Enabled = true;
                rdbStillImage.Enabled = true;

                rdbH264.Enabled = false;
                // When H264 was checked, still image becomes the default; checking it unchecks
                // H264 and sets IsStillImage through its handler.
                if(!rdbServerStreaming.Checked && !rdbStillImage.Checked)
                    rdbStillImage.Checked = true;
            }
        }

        private void fncSelector1_Changed(Object sender)
        {
            // Reads the whole set from the selector each time it changes.
            mIPCamera.mFncSet = fncSelector1.GetTTFncSet();
        }

        private void fncSelector1_TableChanged(Object sender)
        {
            // Reloads the selector from the current DoipTable after its tables change.
            fncSelector1.setTables(WorkspaceContext.Current.DoipTableManager.DoipTable);
        }

        private void fncSelector_New_Button_Clicked(be.cyladex.nbtfile.usercontrols.FncSelector sender)
        {
            // Starts creating a new function of the selected set's mFnc type, using a new FormList
            // on the same main form.
            FunctionSelectorButtonHandler.Handle_New_Press(WorkspaceContext.Current.DoipTableManager.DoipTable, new FormList(mFormList.FrmMain, 0), sender.GetTTFncSet().mFnc, null);
        }

        private void fncSelector_Edit_Button_Clicked(be.cyladex.nbtfile.usercontrols.FncSelector sender)
        {
            TTFncSet fset = sender.GetTTFncSet();

            // Opens the edit flow for the selected set, passing its function type, Load and
            // Centrale.
            FunctionSelectorButtonHandler.TryHandle_Edit_Press(WorkspaceContext.Current.DoipTableManager.DoipTable, new FormList(mFormList.FrmMain, 0), fset.mFnc, fset.Load, fset.Centrale);
        }

        private void btnRooms_Click(object sender, EventArgs e)
        {
            // The room dialog gets the camera's Room and the table's room list.
            FormSelectRoom frmSelectRoom = new FormSelectRoom( mIPCamera.Room, WorkspaceContext.Current.DoipTableManager.DoipTable.rooms);
            frmSelectRoom.ShowDialog();
        }

        private void btnTestVideo_Click(object sender, System.EventArgs e)
        {
            // Runs before the Url is read for the provider below.
            mIPCamera.CheckUrl();

            this.btnTestVideo.Focus();

            var preview = new CameraPreview();

            // The provider gets the Url, credentials, codec and VideoArguments of the object being
            // edited, so unsaved edits can be tested; the using block disposes it after the
            // preview closes.
            using (IBitmapProvider bp = SourceProviderFactory.CreateBitmapProvider(mIPCamera.Url, mIPCamera.UserName, mIPCamera.PassWord, Dispatcher.CurrentDispatcher, mIPCamera.getCodec(), mIPCamera.VideoArguments))
            {
                preview.BitmapProvider = bp;
                bp.Start();
                // ShowDialog blocks until the preview closes, so the provider keeps running for
                // the whole preview.
                preview.ShowDialog();
            }
        }

        private void cam_LargeUrlEvent()
        {
            // Warning built from the msbText9 resource string of the list form.
            TTMessageBox.Show(mFormList.Rsm.GetString("msbText9"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
        }

        private void cam_LargeImageEvent()
        {
            // Warning built from the msbText8 resource string of the list form.
            TTMessageBox.Show(mFormList.Rsm.GetString("msbText8"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
        }

        private void rdbStillImage_CheckedChanged(object sender, EventArgs e)
        {
            // Only the button being checked acts; the one being unchecked also raises
            // CheckedChanged but is ignored, as the newly checked button sets its own flag.
            if(rdbStillImage.Checked)
                mIPCamera.IsStillImage = true;
        }

        private void rdbServerStreaming_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbServerStreaming.Checked)
                mIPCamera.IsJpegStream = true;
        }

        private void rdbH264_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbH264.Checked)
                mIPCamera.IsH264 = true;
        }

        private void btnAdvanced_Click(object sender, EventArgs e)
        {
            var dlg = new CameraAdvancedOptions();

            dlg.StartPosition = FormStartPosition.CenterParent;
            // The dialog starts from the current arguments; only OK writes them back, so Cancel
            // leaves them unchanged.
            dlg.Arguments = mIPCamera.VideoArguments;

            if(dlg.ShowDialog(this) == DialogResult.OK)
                mIPCamera.VideoArguments = dlg.Arguments;

            // A form shown with ShowDialog is not disposed on close, so it is disposed here.
            dlg.Dispose();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // components holds toolTip1, created with this container in InitializeComponent.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            // Always runs, whether or not disposing is true, so the base form releases its own
            // resources.
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormIPCamera));
            this.tlpMainContent = new System.Windows.Forms.TableLayoutPanel();
            this.grbGeneral = new System.Windows.Forms.GroupBox();
            this.btnRooms = new System.Windows.Forms.Button();
            this.txbName = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.grbVideoSettings = new System.Windows.Forms.GroupBox();
            this.btnAdvanced = new System.Windows.Forms.Button();
            this.txbCloudAccessPort = new System.Windows.Forms.TextBox();
            this.lblCloudAccessPort = new System.Windows.Forms.Label();
            this.pnlExtraCameraProperties = new System.Windows.Forms.Panel();
            this.rdbH264 = new System.Windows.Forms.RadioButton();
            this.btnTestVideo = new System.Windows.Forms.Button();
            this.txbPassword = new System.Windows.Forms.TextBox();
            this.lblVideoMode = new System.Windows.Forms.Label();
            this.txbUserName = new System.Windows.Forms.TextBox();
            this.rdbStillImage = new System.Windows.Forms.RadioButton();
            this.lblPassword = new System.Windows.Forms.Label();
            this.rdbServerStreaming = new System.Windows.Forms.RadioButton();
            this.lblUserName = new System.Windows.Forms.Label();
            this.lblAuthentication = new System.Windows.Forms.Label();
            this.txbUrl = new System.Windows.Forms.TextBox();
            this.lblUrl = new System.Windows.Forms.Label();
            this.grbPhoneSettings = new System.Windows.Forms.GroupBox();
            this.txbDTMFStopCode = new System.Windows.Forms.TextBox();
            this.lblDtmfStopTalk = new System.Windows.Forms.Label();
            this.txbDtmfTalk = new System.Windows.Forms.TextBox();
            this.lblDtmfTalk = new System.Windows.Forms.Label();
            this.txbCallID = new System.Windows.Forms.TextBox();
            this.lblCallID = new System.Windows.Forms.Label();
            this.grbDoorSettings = new System.Windows.Forms.GroupBox();
            this.fncSelector1 = new be.cyladex.nbtfile.usercontrols.FncSelector();
            this.lblFunction = new System.Windows.Forms.Label();
            this.txbDtmfDoor = new System.Windows.Forms.TextBox();
            this.lblDtmfDoor = new System.Windows.Forms.Label();
            this.okCancelPanel1 = new be.cyladex.nbtbase.usercontrols.OKCancelPanel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tlpMainContent.SuspendLayout();
            this.grbGeneral.SuspendLayout();
            this.grbVideoSettings.SuspendLayout();
            this.pnlExtraCameraProperties.SuspendLayout();
            this.grbPhoneSettings.SuspendLayout();
            this.grbDoorSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpMainContent
            // 
            resources.ApplyResources(this.tlpMainContent, "tlpMainContent");
            this.tlpMainContent.Controls.Add(this.grbGeneral, 0, 0);
            this.tlpMainContent.Controls.Add(this.grbVideoSettings, 0, 1);
            this.tlpMainContent.Controls.Add(this.grbPhoneSettings, 0, 2);
            this.tlpMainContent.Controls.Add(this.grbDoorSettings, 0, 3);
            this.tlpMainContent.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tlpMainContent.Name = "tlpMainContent";
            // 
            // grbGeneral
            // 
            resources.ApplyResources(this.grbGeneral, "grbGeneral");
            this.grbGeneral.Controls.Add(this.btnRooms);
            this.grbGeneral.Controls.Add(this.txbName);
            this.grbGeneral.Controls.Add(this.lblName);
            this.grbGeneral.Name = "grbGeneral";
            this.grbGeneral.TabStop = false;
            // 
            // btnRooms
            // 
            resources.ApplyResources(this.btnRooms, "btnRooms");
            this.btnRooms.Name = "btnRooms";
            this.btnRooms.UseVisualStyleBackColor = true;
            this.btnRooms.Click += new System.EventHandler(this.btnRooms_Click);
            // 
            // txbName
            // 
            resources.ApplyResources(this.txbName, "txbName");
            this.txbName.Name = "txbName";
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.Name = "lblName";
            // 
            // grbVideoSettings
            // 
            resources.ApplyResources(this.grbVideoSettings, "grbVideoSettings");
            this.grbVideoSettings.Controls.Add(this.btnAdvanced);
            this.grbVideoSettings.Controls.Add(this.txbCloudAccessPort);
            this.grbVideoSettings.Controls.Add(this.lblCloudAccessPort);
            this.grbVideoSettings.Controls.Add(this.pnlExtraCameraProperties);
            this.grbVideoSettings.Controls.Add(this.txbUrl);
            this.grbVideoSettings.Controls.Add(this.lblUrl);
            this.grbVideoSettings.Name = "grbVideoSettings";
            this.grbVideoSettings.TabStop = false;
            // 
            // btnAdvanced
            // 
            resources.ApplyResources(this.btnAdvanced, "btnAdvanced");
            this.btnAdvanced.Name = "btnAdvanced";
            this.btnAdvanced.UseVisualStyleBackColor = true;
            this.btnAdvanced.Click += new System.EventHandler(this.btnAdvanced_Click);
            // 
            // txbCloudAccessPort
            // 
            resources.ApplyResources(this.txbCloudAccessPort, "txbCloudAccessPort");
            this.txbCloudAccessPort.Name = "txbCloudAccessPort";
            // 
            // lblCloudAccessPort
            // 
            resources.ApplyResources(this.lblCloudAccessPort, "lblCloudAccessPort");
            this.lblCloudAccessPort.Name = "lblCloudAccessPort";
            // 
            // pnlExtraCameraProperties
            // 
            this.pnlExtraCameraProperties.Controls.Add(this.rdbH264);
            this.pnlExtraCameraProperties.Controls.Add(this.btnTestVideo);
            this.pnlExtraCameraProperties.Controls.Add(this.txbPassword);
            this.pnlExtraCameraProperties.Controls.Add(this.lblVideoMode);
            this.pnlExtraCameraProperties.Controls.Add(this.txbUserName);
            this.pnlExtraCameraProperties.Controls.Add(this.rdbStillImage);
            this.pnlExtraCameraProperties.Controls.Add(this.lblPassword);
            this.pnlExtraCameraProperties.Controls.Add(this.rdbServerStreaming);
            this.pnlExtraCameraProperties.Controls.Add(this.lblUserName);
            this.pnlExtraCameraProperties.Controls.Add(this.lblAuthentication);
            resources.ApplyResources(this.pnlExtraCameraProperties, "pnlExtraCameraProperties");
            this.pnlExtraCameraProperties.Name = "pnlExtraCameraProperties";
            // 
            // rdbH264
            // 
            resources.ApplyResources(this.rdbH264, "rdbH264");
            this.rdbH264.Name = "rdbH264";
            this.rdbH264.UseVisualStyleBackColor = true;
            this.rdbH264.CheckedChanged += new System.EventHandler(this.rdbH264_CheckedChanged);
            // 
            // btnTestVideo
            // 
            resources.ApplyResources(this.btnTestVideo, "btnTestVideo");
            this.btnTestVideo.Name = "btnTestVideo";
            this.btnTestVideo.UseVisualStyleBackColor = true;
            this.btnTestVideo.Click += new System.EventHandler(this.btnTestVideo_Click);
            // 
            // txbPassword
            // 
            resources.ApplyResources(this.txbPassword, "txbPassword");
            this.txbPassword.Name = "txbPassword";
            this.txbPassword.UseSystemPasswordChar = true;
            // 
            // lblVideoMode
            // 
            resources.ApplyResources(this.lblVideoMode, "lblVideoMode");
            this.lblVideoMode.Name = "lblVideoMode";
            // 
            // txbUserName
            // 
            resources.ApplyResources(this.txbUserName, "txbUserName");
            this.txbUserName.Name = "txbUserName";
            // 
            // rdbStillImage
            // 
            resources.ApplyResources(this.rdbStillImage, "rdbStillImage");
            this.rdbStillImage.Name = "rdbStillImage";
            this.rdbStillImage.UseVisualStyleBackColor = true;
            this.rdbStillImage.CheckedChanged += new System.EventHandler(this.rdbStillImage_CheckedChanged);
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // rdbServerStreaming
            // 
            resources.ApplyResources(this.rdbServerStreaming, "rdbServerStreaming");
            this.rdbServerStreaming.Name = "rdbServerStreaming";
            this.rdbServerStreaming.UseVisualStyleBackColor = true;
            this.rdbServerStreaming.CheckedChanged += new System.EventHandler(this.rdbServerStreaming_CheckedChanged);
            // 
            // lblUserName
            // 
            resources.ApplyResources(this.lblUserName, "lblUserName");
            this.lblUserName.Name = "lblUserName";
            // 
            // lblAuthentication
            // 
            resources.ApplyResources(this.lblAuthentication, "lblAuthentication");
            this.lblAuthentication.Name = "lblAuthentication";
            // 
            // txbUrl
            // 
            resources.ApplyResources(this.txbUrl, "txbUrl");
            this.txbUrl.Name = "txbUrl";
            // 
            // lblUrl
            // 
            resources.ApplyResources(this.lblUrl, "lblUrl");
            this.lblUrl.Name = "lblUrl";
            // 
            // grbPhoneSettings
            // 
            resources.ApplyResources(this.grbPhoneSettings, "grbPhoneSettings");
            this.grbPhoneSettings.Controls.Add(this.txbDTMFStopCode);
            this.grbPhoneSettings.Controls.Add(this.lblDtmfStopTalk);
            this.grbPhoneSettings.Controls.Add(this.txbDtmfTalk);
            this.grbPhoneSettings.Controls.Add(this.lblDtmfTalk);
            this.grbPhoneSettings.Controls.Add(this.txbCallID);
            this.grbPhoneSettings.Controls.Add(this.lblCallID);
            this.grbPhoneSettings.Name = "grbPhoneSettings";
            this.grbPhoneSettings.TabStop = false;
            // 
            // txbDTMFStopCode
            // 
            resources.ApplyResources(this.txbDTMFStopCode, "txbDTMFStopCode");
            this.txbDTMFStopCode.Name = "txbDTMFStopCode";
            // 
            // lblDtmfStopTalk
            // 
            resources.ApplyResources(this.lblDtmfStopTalk, "lblDtmfStopTalk");
            this.lblDtmfStopTalk.Name = "lblDtmfStopTalk";
            // 
            // txbDtmfTalk
            // 
            resources.ApplyResources(this.txbDtmfTalk, "txbDtmfTalk");
            this.txbDtmfTalk.Name = "txbDtmfTalk";
            // 
            // lblDtmfTalk
            // 
            resources.ApplyResources(this.lblDtmfTalk, "lblDtmfTalk");
            this.lblDtmfTalk.Name = "lblDtmfTalk";
            // 
            // txbCallID
            // 
            resources.ApplyResources(this.txbCallID, "txbCallID");
            this.txbCallID.Name = "txbCallID";
            // 
            // lblCallID
            // 
            resources.ApplyResources(this.lblCallID, "lblCallID");
            this.lblCallID.Name = "lblCallID";
            // 
            // grbDoorSettings
            // 
            resources.ApplyResources(this.grbDoorSettings, "grbDoorSettings");
            this.grbDoorSettings.Controls.Add(this.fncSelector1);
            this.grbDoorSettings.Controls.Add(this.lblFunction);
            this.grbDoorSettings.Controls.Add(this.txbDtmfDoor);
            this.grbDoorSettings.Controls.Add(this.lblDtmfDoor);
            this.grbDoorSettings.Name = "grbDoorSettings";
            this.grbDoorSettings.TabStop = false;
            // 
            // fncSelector1
            // 
            this.fncSelector1.ColorVisible = true;
            this.fncSelector1.DelayVisible = false;
            this.fncSelector1.FadeEnabled = false;
            this.fncSelector1.FncSelectorMode = be.cyladex.nbtfile.usercontrols.FncSelectorMode.Full;
            this.fncSelector1.LayOut = "Service";
            this.fncSelector1.LevelVisible = false;
            resources.ApplyResources(this.fncSelector1, "fncSelector1");
            this.fncSelector1.Name = "fncSelector1";
            // 
            // lblFunction
            // 
            resources.ApplyResources(this.lblFunction, "lblFunction");
            this.lblFunction.Name = "lblFunction";
            // 
            // txbDtmfDoor
            // 
            resources.ApplyResources(this.txbDtmfDoor, "txbDtmfDoor");
            this.txbDtmfDoor.Name = "txbDtmfDoor";
            // 
            // lblDtmfDoor
            // 
            resources.ApplyResources(this.lblDtmfDoor, "lblDtmfDoor");
            this.lblDtmfDoor.Name = "lblDtmfDoor";
            // 
            // okCancelPanel1
            // 
            resources.ApplyResources(this.okCancelPanel1, "okCancelPanel1");
            this.okCancelPanel1.CancelVisible = true;
            this.okCancelPanel1.Name = "okCancelPanel1";
            this.okCancelPanel1.OKButtonText = "OK";
            // 
            // FormIPCamera
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpMainContent);
            this.Controls.Add(this.okCancelPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormIPCamera";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.tlpMainContent.ResumeLayout(false);
            this.tlpMainContent.PerformLayout();
            this.grbGeneral.ResumeLayout(false);
            this.grbGeneral.PerformLayout();
            this.grbVideoSettings.ResumeLayout(false);
            this.grbVideoSettings.PerformLayout();
            this.pnlExtraCameraProperties.ResumeLayout(false);
            this.pnlExtraCameraProperties.PerformLayout();
            this.grbPhoneSettings.ResumeLayout(false);
            this.grbPhoneSettings.PerformLayout();
            this.grbDoorSettings.ResumeLayout(false);
            this.grbDoorSettings.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
