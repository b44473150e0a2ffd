namespace be.cyladex.prosoft.avsoft.avsoft
{
    public partial class FrmRcvCodeDetails
    {
        #region WindowsFormsDesigner

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmRcvCodeDetails));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tbpLine2 = new System.Windows.Forms.TabPage();
            this.tlpLine2 = new System.Windows.Forms.TableLayoutPanel();
            this.grbLine2StraightForward = new System.Windows.Forms.GroupBox();
            this.tlpLine2Characters = new System.Windows.Forms.TableLayoutPanel();
            this.pnlLine2Characters = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.txbLine2CharsDisplayed = new System.Windows.Forms.TextBox();
            this.grbLine2Protocol = new System.Windows.Forms.GroupBox();
            this.tlpLine2Protocol = new System.Windows.Forms.TableLayoutPanel();
            this.pnlLine2Protocol = new System.Windows.Forms.Panel();
            this.label18 = new System.Windows.Forms.Label();
            this.cmbLine2Protocol = new be.cyladex.nbtbase.usercontrols.TTComboBox();
            this.grbLine2Delim = new System.Windows.Forms.GroupBox();
            this.tlpLine2Delimiter = new System.Windows.Forms.TableLayoutPanel();
            this.pnlLine2Delimiter5 = new System.Windows.Forms.Panel();
            this.label26 = new System.Windows.Forms.Label();
            this.pnlLine2Delimiter1 = new System.Windows.Forms.Panel();
            this.lblLine2Delim = new System.Windows.Forms.Label();
            this.pnlLine2Delimiter2 = new System.Windows.Forms.Panel();
            this.label23 = new System.Windows.Forms.Label();
            this.txbMaxLenLine2 = new System.Windows.Forms.TextBox();
            this.pnlLine2Delimiter3 = new System.Windows.Forms.Panel();
            this.lblLine2 = new System.Windows.Forms.Label();
            this.pnlLine2Delimiter4 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.txbLine2EndCodeDelim = new System.Windows.Forms.TextBox();
            this.txbLine2Delim = new System.Windows.Forms.TextBox();
            this.txbLine2NrDelimSkip = new System.Windows.Forms.TextBox();
            this.txbLine2NrPosSkip = new System.Windows.Forms.TextBox();
            this.grbLine2Pos = new System.Windows.Forms.GroupBox();
            this.tlpLine2Position = new System.Windows.Forms.TableLayoutPanel();
            this.pnlLine2Position = new System.Windows.Forms.Panel();
            this.label31 = new System.Windows.Forms.Label();
            this.txbLine2DisplayCharsFromPos = new System.Windows.Forms.TextBox();
            this.cmbLine1Protocol = new be.cyladex.nbtbase.usercontrols.TTComboBox();
            this.cmbZoneProtocol = new be.cyladex.nbtbase.usercontrols.TTComboBox();
            this.tbpSrc = new System.Windows.Forms.TabPage();
            this.tlpSource = new System.Windows.Forms.TableLayoutPanel();
            this.grbSrcDelim = new System.Windows.Forms.GroupBox();
            this.tlpSourceDelimiter = new System.Windows.Forms.TableLayoutPanel();
            this.txbSrcDelim = new System.Windows.Forms.TextBox();
            this.txbSrcEndDelim = new System.Windows.Forms.TextBox();
            this.txbMaxSrcLen = new System.Windows.Forms.TextBox();
            this.txbSrcNrDelimSkip = new System.Windows.Forms.TextBox();
            this.txbSrcNrPosSkip = new System.Windows.Forms.TextBox();
            this.pnlSourceDelimiter1 = new System.Windows.Forms.Panel();
            this.lblSourceDelimiter = new System.Windows.Forms.Label();
            this.pnlSourceDelimiter2 = new System.Windows.Forms.Panel();
            this.lblSourceStopCharacter = new System.Windows.Forms.Label();
            this.pnlSourceDelimiter3 = new System.Windows.Forms.Panel();
            this.lblSourceDelimiterCount = new System.Windows.Forms.Label();
            this.pnlSourceDelimiter4 = new System.Windows.Forms.Panel();
            this.lblSourceDelimiterSkip = new System.Windows.Forms.Label();
            this.pnlSourceDelimiter5 = new System.Windows.Forms.Panel();
            this.lblSourceMaxLength = new System.Windows.Forms.Label();
            this.grbSrcPos = new System.Windows.Forms.GroupBox();
            this.tlpSourcePosition = new System.Windows.Forms.TableLayoutPanel();
            this.pnlSourcePosition = new System.Windows.Forms.Panel();
            this.lblSrcPosition = new System.Windows.Forms.Label();
            this.txbSrcPosinCode = new System.Windows.Forms.TextBox();
            this.grbSrcValues = new System.Windows.Forms.GroupBox();
            this.dgvSrcSignatures = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.grbSourceProtocol = new System.Windows.Forms.GroupBox();
            this.tlpProtocolSource = new System.Windows.Forms.TableLayoutPanel();
            this.cmbSrcProtocol = new be.cyladex.nbtbase.usercontrols.TTComboBox();
            this.pnlProtocolSource = new System.Windows.Forms.Panel();
            this.lblSourceProtocol = new System.Windows.Forms.Label();
            this.grbSrcSinglePos = new System.Windows.Forms.GroupBox();
            this.tlpSrcSinglePos = new System.Windows.Forms.TableLayoutPanel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.labelSrcSinglePos = new System.Windows.Forms.Label();
            this.cmbSrcSinglePos = new be.cyladex.nbtbase.usercontrols.TTComboBox();
            this.tbpZone = new System.Windows.Forms.TabPage();
            this.tlpZone = new System.Windows.Forms.TableLayoutPanel();
            this.grbZoneProtocol = new System.Windows.Forms.GroupBox();
            this.tlpZoneProtocol = new System.Windows.Forms.TableLayoutPanel();
            this.pnlZoneProtocol = new System.Windows.Forms.Panel();
            this.lblZoneProtocol = new System.Windows.Forms.Label();
            this.grbZoneDelim = new System.Windows.Forms.GroupBox();
            this.tlpZoneDelimiter = new System.Windows.Forms.TableLayoutPanel();
            this.pnlZoneDelimiter1 = new System.Windows.Forms.Panel();
            this.lblZoneDelimiter = new System.Windows.Forms.Label();
            this.pnlZoneDelimiter2 = new System.Windows.Forms.Panel();
            this.lblZoneStopCharacter = new System.Windows.Forms.Label();
            this.pnlZoneDelimiter3 = new System.Windows.Forms.Panel();
            this.lblZoneDelimiterCount = new System.Windows.Forms.Label();
            this.txbMaxLenZone = new System.Windows.Forms.TextBox();
            this.pnlZoneDelimiter4 = new System.Windows.Forms.Panel();
            this.lblZoneDelimiterSkip = new System.Windows.Forms.Label();
            this.pnlZoneDelimiter5 = new System.Windows.Forms.Panel();
            this.lblZoneMaxLength = new System.Windows.Forms.Label();
            this.txbZoneEndDelim = new System.Windows.Forms.TextBox();
            this.txbZoneNrDelimSkip = new System.Windows.Forms.TextBox();
            this.txbZoneNrPosSkip = new System.Windows.Forms.TextBox();
            this.txbZoneDelim = new System.Windows.Forms.TextBox();
            this.grbZoneValues = new System.Windows.Forms.GroupBox();
            this.dgvZoneSignatures = new System.Windows.Forms.DataGridView();
            this.ClmnZone = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClmnSignature = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.grbZonePos = new System.Windows.Forms.GroupBox();
            this.tlpZonePositionInfo = new System.Windows.Forms.TableLayoutPanel();
            this.txbZonePosinCode = new System.Windows.Forms.TextBox();
            this.pnlZonePositionInfo1 = new System.Windows.Forms.Panel();
            this.lblZonePosition = new System.Windows.Forms.Label();
            this.grbZoneSinglePos = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.cmbZoneSinglePos = new be.cyladex.nbtbase.usercontrols.TTComboBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.labelZoneSinglePos = new System.Windows.Forms.Label();
            this.txbSampleCode = new System.Windows.Forms.TextBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tbpPwr = new System.Windows.Forms.TabPage();
            this.tlpPower = new System.Windows.Forms.TableLayoutPanel();
            this.grbPwrFix = new System.Windows.Forms.GroupBox();
            this.tlpPowerValue = new System.Windows.Forms.TableLayoutPanel();
            this.cmbPowerValue = new be.cyladex.nbtbase.usercontrols.TTComboBox();
            this.pnlPowerValue = new System.Windows.Forms.Panel();
            this.lblPwrValue = new System.Windows.Forms.Label();
            this.grbPwrPos = new System.Windows.Forms.GroupBox();
            this.tlpPowerPosition = new System.Windows.Forms.TableLayoutPanel();
            this.txbPwrPosinCode = new System.Windows.Forms.TextBox();
            this.pnlPowerPosition = new System.Windows.Forms.Panel();
            this.label25 = new System.Windows.Forms.Label();
            this.grbPwrDelim = new System.Windows.Forms.GroupBox();
            this.tlpPowerDelimiter = new System.Windows.Forms.TableLayoutPanel();
            this.pnlPowerDelimiter5 = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.pnlPowerDelimiter4 = new System.Windows.Forms.Panel();
            this.label45 = new System.Windows.Forms.Label();
            this.pnlPowerDelimiter3 = new System.Windows.Forms.Panel();
            this.label44 = new System.Windows.Forms.Label();
            this.pnlPowerDelimiter2 = new System.Windows.Forms.Panel();
            this.label42 = new System.Windows.Forms.Label();
            this.txbPwrDelim = new System.Windows.Forms.TextBox();
            this.txbPwrEndDelim = new System.Windows.Forms.TextBox();
            this.txbMaxLenPwr = new System.Windows.Forms.TextBox();
            this.txbPwrNrDelimSkip = new System.Windows.Forms.TextBox();
            this.txbPwrNrPosSkip = new System.Windows.Forms.TextBox();
            this.pnlPowerDelimiter1 = new System.Windows.Forms.Panel();
            this.label43 = new System.Windows.Forms.Label();
            this.grbProtocolPower = new System.Windows.Forms.GroupBox();
            this.tlpProtocolPower = new System.Windows.Forms.TableLayoutPanel();
            this.pnlProtocolPower = new System.Windows.Forms.Panel();
            this.lblProtocolPower = new System.Windows.Forms.Label();
            this.cmbPwrProtocol = new be.cyladex.nbtbase.usercontrols.TTComboBox();
            this.grbPowerConfig = new System.Windows.Forms.GroupBox();
            this.tlpPowerValues = new System.Windows.Forms.TableLayoutPanel();
            this.txbPwrONVal = new System.Windows.Forms.TextBox();
            this.txbPwrOFFVal = new System.Windows.Forms.TextBox();
            this.pnlPowerValues1 = new System.Windows.Forms.Panel();
            this.lblPwrON = new System.Windows.Forms.Label();
            this.pnlPowerValues2 = new System.Windows.Forms.Panel();
            this.lblPwrOFF = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.tbpVol = new System.Windows.Forms.TabPage();
            this.tlpVolume = new System.Windows.Forms.TableLayoutPanel();
            this.grbVolPosinCode = new System.Windows.Forms.GroupBox();
            this.tlpVolumePosition = new System.Windows.Forms.TableLayoutPanel();
            this.pnlVolumePosition = new System.Windows.Forms.Panel();
            this.lblVolPosinCode = new System.Windows.Forms.Label();
            this.txbVolPosinCode = new System.Windows.Forms.TextBox();
            this.grbVolFix = new System.Windows.Forms.GroupBox();
            this.tlpVolumeLevel = new System.Windows.Forms.TableLayoutPanel();
            this.pnlVolumeLevel = new System.Windows.Forms.Panel();
            this.lblVolValue = new System.Windows.Forms.Label();
            this.cmbVolValue = new System.Windows.Forms.ComboBox();
            this.grbProtocolVolume = new System.Windows.Forms.GroupBox();
            this.tlpVolumeProtocol = new System.Windows.Forms.TableLayoutPanel();
            this.cmbVolProtocol = new be.cyladex.nbtbase.usercontrols.TTComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label27 = new System.Windows.Forms.Label();
            this.grbVolDelim = new System.Windows.Forms.GroupBox();
            this.tlpVolumeDelimiter = new System.Windows.Forms.TableLayoutPanel();
            this.pnlVolumeDelimiter5 = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.pnlVolumeDelimiter4 = new System.Windows.Forms.Panel();
            this.label19 = new System.Windows.Forms.Label();
            this.pnlVolumeDelimiter3 = new System.Windows.Forms.Panel();
            this.label20 = new System.Windows.Forms.Label();
            this.pnlVolumeDelimiter2 = new System.Windows.Forms.Panel();
            this.label17 = new System.Windows.Forms.Label();
            this.txbVolDelim = new System.Windows.Forms.TextBox();
            this.txbVolEndDelim = new System.Windows.Forms.TextBox();
            this.txbMaxLenVol = new System.Windows.Forms.TextBox();
            this.txbVolNrDelimSkip = new System.Windows.Forms.TextBox();
            this.txbVolNrPosSkip = new System.Windows.Forms.TextBox();
            this.pnlVolumeDelimiter1 = new System.Windows.Forms.Panel();
            this.label21 = new System.Windows.Forms.Label();
            this.grbVolumeConfig = new System.Windows.Forms.GroupBox();
            this.tlpVolumeRange = new System.Windows.Forms.TableLayoutPanel();
            this.pnlVolumeMaximum = new System.Windows.Forms.Panel();
            this.label9 = new System.Windows.Forms.Label();
            this.pnlVolumeMinimum = new System.Windows.Forms.Panel();
            this.label14 = new System.Windows.Forms.Label();
            this.txbVolMinValue = new System.Windows.Forms.TextBox();
            this.txbVolMaxValue = new System.Windows.Forms.TextBox();
            this.tbpLine1 = new System.Windows.Forms.TabPage();
            this.tlpLine1 = new System.Windows.Forms.TableLayoutPanel();
            this.grbLine1StraightForward = new System.Windows.Forms.GroupBox();
            this.tlpLine1Characters = new System.Windows.Forms.TableLayoutPanel();
            this.txbLine1CharsDisplayed = new System.Windows.Forms.TextBox();
            this.pnlLine1Characters = new System.Windows.Forms.Panel();
            this.label16 = new System.Windows.Forms.Label();
            this.grbLine1Protocol = new System.Windows.Forms.GroupBox();
            this.tlpLine1Protocol = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label36 = new System.Windows.Forms.Label();
            this.grbLine1Pos = new System.Windows.Forms.GroupBox();
            this.tlpLine1Position = new System.Windows.Forms.TableLayoutPanel();
            this.txbLine1DisplayCharsFromPos = new System.Windows.Forms.TextBox();
            this.pnlLine1Position = new System.Windows.Forms.Panel();
            this.label15 = new System.Windows.Forms.Label();
            this.grbLine1Delim = new System.Windows.Forms.GroupBox();
            this.tlpLine1Delimiter = new System.Windows.Forms.TableLayoutPanel();
            this.pnlLine1Delimiter5 = new System.Windows.Forms.Panel();
            this.label24 = new System.Windows.Forms.Label();
            this.pnlLine1Delimiter4 = new System.Windows.Forms.Panel();
            this.label11 = new System.Windows.Forms.Label();
            this.pnlLine1Delimiter3 = new System.Windows.Forms.Panel();
            this.label12 = new System.Windows.Forms.Label();
            this.pnlLine1Delimiter2 = new System.Windows.Forms.Panel();
            this.label22 = new System.Windows.Forms.Label();
            this.txbLine1Delim = new System.Windows.Forms.TextBox();
            this.txbLine1EndCodeDelim = new System.Windows.Forms.TextBox();
            this.txbLine1NrDelimSkip = new System.Windows.Forms.TextBox();
            this.txbMaxLenLine1 = new System.Windows.Forms.TextBox();
            this.txbLine1NrPosSkip = new System.Windows.Forms.TextBox();
            this.pnlLine1Delimiter1 = new System.Windows.Forms.Panel();
            this.label10 = new System.Windows.Forms.Label();
            this.lblPwrPosinCode = new System.Windows.Forms.Label();
            this.txbSerialCodeName = new System.Windows.Forms.TextBox();
            this.lblCodeName = new System.Windows.Forms.Label();
            this.lblSample = new System.Windows.Forms.Label();
            this.dgvSampleCode = new System.Windows.Forms.DataGridView();
            this.cxtmnuSampleCode = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemDONTCARE = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemID = new System.Windows.Forms.ToolStripMenuItem();
            this.tlpMainContentPanel = new System.Windows.Forms.TableLayoutPanel();
            this.grbCodeDefinition = new System.Windows.Forms.GroupBox();
            this.tlpCodeDefinition = new System.Windows.Forms.TableLayoutPanel();
            this.pnlUnknown = new System.Windows.Forms.Panel();
            this.pnlFixID = new System.Windows.Forms.Panel();
            this.pnlCodeName = new System.Windows.Forms.Panel();
            this.pnlSampleCode = new System.Windows.Forms.Panel();
            this.pnlVariableOrDontCare = new System.Windows.Forms.Panel();
            this.lblVAR = new System.Windows.Forms.Label();
            this.pnlIdentifier = new System.Windows.Forms.Panel();
            this.lblFIXID = new System.Windows.Forms.Label();
            this.pnlOKCancel = new be.cyladex.nbtbase.usercontrols.OKCancelPanel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tbpLine2.SuspendLayout();
            this.tlpLine2.SuspendLayout();
            this.grbLine2StraightForward.SuspendLayout();
            this.tlpLine2Characters.SuspendLayout();
            this.pnlLine2Characters.SuspendLayout();
            this.grbLine2Protocol.SuspendLayout();
            this.tlpLine2Protocol.SuspendLayout();
            this.pnlLine2Protocol.SuspendLayout();
            this.grbLine2Delim.SuspendLayout();
            this.tlpLine2Delimiter.SuspendLayout();
            this.pnlLine2Delimiter5.SuspendLayout();
            this.pnlLine2Delimiter1.SuspendLayout();
            this.pnlLine2Delimiter2.SuspendLayout();
            this.pnlLine2Delimiter3.SuspendLayout();
            this.pnlLine2Delimiter4.SuspendLayout();
            this.grbLine2Pos.SuspendLayout();
            this.tlpLine2Position.SuspendLayout();
            this.pnlLine2Position.SuspendLayout();
            this.tbpSrc.SuspendLayout();
            this.tlpSource.SuspendLayout();
            this.grbSrcDelim.SuspendLayout();
            this.tlpSourceDelimiter.SuspendLayout();
            this.pnlSourceDelimiter1.SuspendLayout();
            this.pnlSourceDelimiter2.SuspendLayout();
            this.pnlSourceDelimiter3.SuspendLayout();
            this.pnlSourceDelimiter4.SuspendLayout();
            this.pnlSourceDelimiter5.SuspendLayout();
            this.grbSrcPos.SuspendLayout();
            this.tlpSourcePosition.SuspendLayout();
            this.pnlSourcePosition.SuspendLayout();
            this.grbSrcValues.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSrcSignatures)).BeginInit();
            this.grbSourceProtocol.SuspendLayout();
            this.tlpProtocolSource.SuspendLayout();
            this.pnlProtocolSource.SuspendLayout();
            this.grbSrcSinglePos.SuspendLayout();
            this.tlpSrcSinglePos.SuspendLayout();
            this.panel4.SuspendLayout();
            this.tbpZone.SuspendLayout();
            this.tlpZone.SuspendLayout();
            this.grbZoneProtocol.SuspendLayout();
            this.tlpZoneProtocol.SuspendLayout();
            this.pnlZoneProtocol.SuspendLayout();
            this.grbZoneDelim.SuspendLayout();
            this.tlpZoneDelimiter.SuspendLayout();
            this.pnlZoneDelimiter1.SuspendLayout();
            this.pnlZoneDelimiter2.SuspendLayout();
            this.pnlZoneDelimiter3.SuspendLayout();
            this.pnlZoneDelimiter4.SuspendLayout();
            this.pnlZoneDelimiter5.SuspendLayout();
            this.grbZoneValues.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvZoneSignatures)).BeginInit();
            this.grbZonePos.SuspendLayout();
            this.tlpZonePositionInfo.SuspendLayout();
            this.pnlZonePositionInfo1.SuspendLayout();
            this.grbZoneSinglePos.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tbpPwr.SuspendLayout();
            this.tlpPower.SuspendLayout();
            this.grbPwrFix.SuspendLayout();
            this.tlpPowerValue.SuspendLayout();
            this.pnlPowerValue.SuspendLayout();
            this.grbPwrPos.SuspendLayout();
            this.tlpPowerPosition.SuspendLayout();
            this.pnlPowerPosition.SuspendLayout();
            this.grbPwrDelim.SuspendLayout();
            this.tlpPowerDelimiter.SuspendLayout();
            this.pnlPowerDelimiter5.SuspendLayout();
            this.pnlPowerDelimiter4.SuspendLayout();
            this.pnlPowerDelimiter3.SuspendLayout();
            this.pnlPowerDelimiter2.SuspendLayout();
            this.pnlPowerDelimiter1.SuspendLayout();
            this.grbProtocolPower.SuspendLayout();
            this.tlpProtocolPower.SuspendLayout();
            this.pnlProtocolPower.SuspendLayout();
            this.grbPowerConfig.SuspendLayout();
            this.tlpPowerValues.SuspendLayout();
            this.pnlPowerValues1.SuspendLayout();
            this.pnlPowerValues2.SuspendLayout();
            this.tbpVol.SuspendLayout();
            this.tlpVolume.SuspendLayout();
            this.grbVolPosinCode.SuspendLayout();
            this.tlpVolumePosition.SuspendLayout();
            this.pnlVolumePosition.SuspendLayout();
            this.grbVolFix.SuspendLayout();
            this.tlpVolumeLevel.SuspendLayout();
            this.pnlVolumeLevel.SuspendLayout();
            this.grbProtocolVolume.SuspendLayout();
            this.tlpVolumeProtocol.SuspendLayout();
            this.panel1.SuspendLayout();
            this.grbVolDelim.SuspendLayout();
            this.tlpVolumeDelimiter.SuspendLayout();
            this.pnlVolumeDelimiter5.SuspendLayout();
            this.pnlVolumeDelimiter4.SuspendLayout();
            this.pnlVolumeDelimiter3.SuspendLayout();
            this.pnlVolumeDelimiter2.SuspendLayout();
            this.pnlVolumeDelimiter1.SuspendLayout();
            this.grbVolumeConfig.SuspendLayout();
            this.tlpVolumeRange.SuspendLayout();
            this.pnlVolumeMaximum.SuspendLayout();
            this.pnlVolumeMinimum.SuspendLayout();
            this.tbpLine1.SuspendLayout();
            this.tlpLine1.SuspendLayout();
            this.grbLine1StraightForward.SuspendLayout();
            this.tlpLine1Characters.SuspendLayout();
            this.pnlLine1Characters.SuspendLayout();
            this.grbLine1Protocol.SuspendLayout();
            this.tlpLine1Protocol.SuspendLayout();
            this.panel2.SuspendLayout();
            this.grbLine1Pos.SuspendLayout();
            this.tlpLine1Position.SuspendLayout();
            this.pnlLine1Position.SuspendLayout();
            this.grbLine1Delim.SuspendLayout();
            this.tlpLine1Delimiter.SuspendLayout();
            this.pnlLine1Delimiter5.SuspendLayout();
            this.pnlLine1Delimiter4.SuspendLayout();
            this.pnlLine1Delimiter3.SuspendLayout();
            this.pnlLine1Delimiter2.SuspendLayout();
            this.pnlLine1Delimiter1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSampleCode)).BeginInit();
            this.cxtmnuSampleCode.SuspendLayout();
            this.tlpMainContentPanel.SuspendLayout();
            this.grbCodeDefinition.SuspendLayout();
            this.tlpCodeDefinition.SuspendLayout();
            this.pnlCodeName.SuspendLayout();
            this.pnlSampleCode.SuspendLayout();
            this.pnlVariableOrDontCare.SuspendLayout();
            this.pnlIdentifier.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbpLine2
            // 
            resources.ApplyResources(this.tbpLine2, "tbpLine2");
            this.tbpLine2.Controls.Add(this.tlpLine2);
            this.tbpLine2.Name = "tbpLine2";
            this.tbpLine2.UseVisualStyleBackColor = true;
            this.tbpLine2.Enter += new System.EventHandler(this.tbpLine2_Enter);
            // 
            // tlpLine2
            // 
            resources.ApplyResources(this.tlpLine2, "tlpLine2");
            this.tlpLine2.Controls.Add(this.grbLine2StraightForward, 0, 1);
            this.tlpLine2.Controls.Add(this.grbLine2Protocol, 0, 0);
            this.tlpLine2.Controls.Add(this.grbLine2Delim, 0, 3);
            this.tlpLine2.Controls.Add(this.grbLine2Pos, 0, 2);
            this.tlpLine2.Name = "tlpLine2";
            // 
            // grbLine2StraightForward
            // 
            resources.ApplyResources(this.grbLine2StraightForward, "grbLine2StraightForward");
            this.grbLine2StraightForward.Controls.Add(this.tlpLine2Characters);
            this.grbLine2StraightForward.Name = "grbLine2StraightForward";
            this.grbLine2StraightForward.TabStop = false;
            // 
            // tlpLine2Characters
            // 
            resources.ApplyResources(this.tlpLine2Characters, "tlpLine2Characters");
            this.tlpLine2Characters.Controls.Add(this.pnlLine2Characters, 0, 0);
            this.tlpLine2Characters.Controls.Add(this.txbLine2CharsDisplayed, 1, 0);
            this.tlpLine2Characters.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tlpLine2Characters.Name = "tlpLine2Characters";
            // 
            // pnlLine2Characters
            // 
            resources.ApplyResources(this.pnlLine2Characters, "pnlLine2Characters");
            this.pnlLine2Characters.Controls.Add(this.label3);
            this.pnlLine2Characters.Name = "pnlLine2Characters";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // txbLine2CharsDisplayed
            // 
            resources.ApplyResources(this.txbLine2CharsDisplayed, "txbLine2CharsDisplayed");
            this.txbLine2CharsDisplayed.Name = "txbLine2CharsDisplayed";
            this.txbLine2CharsDisplayed.Leave += new System.EventHandler(this.txbLine2CharsDisplayed_Leave);
            // 
            // grbLine2Protocol
            // 
            resources.ApplyResources(this.grbLine2Protocol, "grbLine2Protocol");
            this.grbLine2Protocol.Controls.Add(this.tlpLine2Protocol);
            this.grbLine2Protocol.Name = "grbLine2Protocol";
            this.grbLine2Protocol.TabStop = false;
            // 
            // tlpLine2Protocol
            // 
            resources.ApplyResources(this.tlpLine2Protocol, "tlpLine2Protocol");
            this.tlpLine2Protocol.Controls.Add(this.pnlLine2Protocol, 0, 0);
            this.tlpLine2Protocol.Controls.Add(this.cmbLine2Protocol, 1, 0);
            this.tlpLine2Protocol.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tlpLine2Protocol.Name = "tlpLine2Protocol";
            // 
            // pnlLine2Protocol
            // 
            resources.ApplyResources(this.pnlLine2Protocol, "pnlLine2Protocol");
            this.pnlLine2Protocol.Controls.Add(this.label18);
            this.pnlLine2Protocol.Name = "pnlLine2Protocol";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // cmbLine2Protocol
            // 
            resources.ApplyResources(this.cmbLine2Protocol, "cmbLine2Protocol");
            this.cmbLine2Protocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLine2Protocol.FormattingEnabled = true;
            this.cmbLine2Protocol.Name = "cmbLine2Protocol";
            this.cmbLine2Protocol.SelectedItem = null;
            this.cmbLine2Protocol.SelectedKey = -1;
            this.cmbLine2Protocol.SelectedIndexChanged += new System.EventHandler(this.cmbLine2Protocol_SelectionChangeCommitted);
            // 
            // grbLine2Delim
            // 
            resources.ApplyResources(this.grbLine2Delim, "grbLine2Delim");
            this.grbLine2Delim.Controls.Add(this.tlpLine2Delimiter);
            this.grbLine2Delim.Name = "grbLine2Delim";
            this.grbLine2Delim.TabStop = false;
            this.grbLine2Delim.Tag = "isDELIM";
            // 
            // tlpLine2Delimiter
            // 
            resources.ApplyResources(this.tlpLine2Delimiter, "tlpLine2Delimiter");
            this.tlpLine2Delimiter.Controls.Add(this.pnlLine2Delimiter5, 0, 4);
            this.tlpLine2Delimiter.Controls.Add(this.pnlLine2Delimiter1, 0, 0);
            this.tlpLine2Delimiter.Controls.Add(this.pnlLine2Delimiter2, 0, 1);
            this.tlpLine2Delimiter.Controls.Add(this.txbMaxLenLine2, 1, 4);
            this.tlpLine2Delimiter.Controls.Add(this.pnlLine2Delimiter3, 0, 2);
            this.tlpLine2Delimiter.Controls.Add(this.pnlLine2Delimiter4, 0, 3);
            this.tlpLine2Delimiter.Controls.Add(this.txbLine2EndCodeDelim, 1, 1);
            this.tlpLine2Delimiter.Controls.Add(this.txbLine2Delim, 1, 0);
            this.tlpLine2Delimiter.Controls.Add(this.txbLine2NrDelimSkip, 1, 2);
            this.tlpLine2Delimiter.Controls.Add(this.txbLine2NrPosSkip, 1, 3);
            this.tlpLine2Delimiter.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tlpLine2Delimiter.Name = "tlpLine2Delimiter";
            // 
            // pnlLine2Delimiter5
            // 
            resources.ApplyResources(this.pnlLine2Delimiter5, "pnlLine2Delimiter5");
            this.pnlLine2Delimiter5.Controls.Add(this.label26);
            this.pnlLine2Delimiter5.Name = "pnlLine2Delimiter5";
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            // 
            // pnlLine2Delimiter1
            // 
            resources.ApplyResources(this.pnlLine2Delimiter1, "pnlLine2Delimiter1");
            this.pnlLine2Delimiter1.Controls.Add(this.lblLine2Delim);
            this.pnlLine2Delimiter1.Name = "pnlLine2Delimiter1";
            // 
            // lblLine2Delim
            // 
            resources.ApplyResources(this.lblLine2Delim, "lblLine2Delim");
            this.lblLine2Delim.Name = "lblLine2Delim";
            // 
            // pnlLine2Delimiter2
            // 
            resources.ApplyResources(this.pnlLine2Delimiter2, "pnlLine2Delimiter2");
            this.pnlLine2Delimiter2.Controls.Add(this.label23);
            this.pnlLine2Delimiter2.Name = "pnlLine2Delimiter2";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // txbMaxLenLine2
            // 
            resources.ApplyResources(this.txbMaxLenLine2, "txbMaxLenLine2");
            this.txbMaxLenLine2.Name = "txbMaxLenLine2";
            this.txbMaxLenLine2.Leave += new System.EventHandler(this.txbMaxLenLine2_Leave);
            // 
            // pnlLine2Delimiter3
            // 
            resources.ApplyResources(this.pnlLine2Delimiter3, "pnlLine2Delimiter3");
            this.pnlLine2Delimiter3.Controls.Add(this.lblLine2);
            this.pnlLine2Delimiter3.Name = "pnlLine2Delimiter3";
            // 
            // lblLine2
            // 
            resources.ApplyResources(this.lblLine2, "lblLine2");
            this.lblLine2.Name = "lblLine2";
            // 
            // pnlLine2Delimiter4
            // 
            resources.ApplyResources(this.pnlLine2Delimiter4, "pnlLine2Delimiter4");
            this.pnlLine2Delimiter4.Controls.Add(this.label4);
            this.pnlLine2Delimiter4.Name = "pnlLine2Delimiter4";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // txbLine2EndCodeDelim
            // 
            resources.ApplyResources(this.txbLine2EndCodeDelim, "txbLine2EndCodeDelim");
            this.txbLine2EndCodeDelim.Name = "txbLine2EndCodeDelim";
            this.txbLine2EndCodeDelim.Leave += new System.EventHandler(this.txbLine2EndCodeDelim_Leave);
            // 
            // txbLine2Delim
            // 
            resources.ApplyResources(this.txbLine2Delim, "txbLine2Delim");
            this.txbLine2Delim.Name = "txbLine2Delim";
            this.txbLine2Delim.Leave += new System.EventHandler(this.txbLine2Delim_Leave);
            // 
            // txbLine2NrDelimSkip
            // 
            resources.ApplyResources(this.txbLine2NrDelimSkip, "txbLine2NrDelimSkip");
            this.txbLine2NrDelimSkip.Name = "txbLine2NrDelimSkip";
            this.txbLine2NrDelimSkip.Leave += new System.EventHandler(this.txbLine2NrDelimSkip_Leave);
            // 
            // txbLine2NrPosSkip
            // 
            resources.ApplyResources(this.txbLine2NrPosSkip, "txbLine2NrPosSkip");
            this.txbLine2NrPosSkip.Name = "txbLine2NrPosSkip";
            this.txbLine2NrPosSkip.Leave += new System.EventHandler(this.txbLine2NrPosSkip_Leave);
            // 
            // grbLine2Pos
            // 
            resources.ApplyResources(this.grbLine2Pos, "grbLine2Pos");
            this.grbLine2Pos.Controls.Add(this.tlpLine2Position);
            this.grbLine2Pos.Name = "grbLine2Pos";
            this.grbLine2Pos.TabStop = false;
            // 
            // tlpLine2Position
            // 
            resources.ApplyResources(this.tlpLine2Position, "tlpLine2Position");
            this.tlpLine2Position.Controls.Add(this.pnlLine2Position, 0, 0);
            this.tlpLine2Position.Controls.Add(this.txbLine2DisplayCharsFromPos, 1, 0);
            this.tlpLine2Position.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tlpLine2Position.Name = "tlpLine2Position";
            // 
            // pnlLine2Position
            // 
            resources.ApplyResources(this.pnlLine2Position, "pnlLine2Position");
            this.pnlLine2Position.Controls.Add(this.label31);
            this.pnlLine2Position.Name = "pnlLine2Position";
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            // 
            // txbLine2DisplayCharsFromPos
            // 
            resources.ApplyResources(this.txbLine2DisplayCharsFromPos, "txbLine2DisplayCharsFromPos");
            this.txbLine2DisplayCharsFromPos.Name = "txbLine2DisplayCharsFromPos";
            this.txbLine2DisplayCharsFromPos.Leave += new System.EventHandler(this.txbLine2DisplayCharsFromPos_Leave);
            // 
            // cmbLine1Protocol
            // 
            resources.ApplyResources(this.cmbLine1Protocol, "cmbLine1Protocol");
            this.cmbLine1Protocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLine1Protocol.Name = "cmbLine1Protocol";
            this.cmbLine1Protocol.SelectedItem = null;
            this.cmbLine1Protocol.SelectedKey = -1;
            this.cmbLine1Protocol.SelectedIndexChanged += new System.EventHandler(this.cmbLine1Protocol_SelectionChangeCommitted_1);
            // 
            // cmbZoneProtocol
            // 
            resources.ApplyResources(this.cmbZoneProtocol, "cmbZoneProtocol");
            this.cmbZoneProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbZoneProtocol.Name = "cmbZoneProtocol";
            this.cmbZoneProtocol.SelectedItem = null;
            this.cmbZoneProtocol.SelectedKey = -1;
            this.toolTip1.SetToolTip(this.cmbZoneProtocol, resources.GetString("cmbZoneProtocol.ToolTip"));
            this.cmbZoneProtocol.SelectedIndexChanged += new System.EventHandler(this.cmbZoneProtocol_SelectionChangeCommitted_1);
            // 
            // tbpSrc
            // 
            this.tbpSrc.Controls.Add(this.tlpSource);
            resources.ApplyResources(this.tbpSrc, "tbpSrc");
            this.tbpSrc.Name = "tbpSrc";
            this.tbpSrc.UseVisualStyleBackColor = true;
            this.tbpSrc.Enter += new System.EventHandler(this.tbpSrc_Enter);
            // 
            // tlpSource
            // 
            resources.ApplyResources(this.tlpSource, "tlpSource");
            this.tlpSource.Controls.Add(this.grbSrcDelim, 0, 2);
            this.tlpSource.Controls.Add(this.grbSrcPos, 0, 1);
            this.tlpSource.Controls.Add(this.grbSrcValues, 0, 4);
            this.tlpSource.Controls.Add(this.grbSourceProtocol, 0, 0);
            this.tlpSource.Controls.Add(this.grbSrcSinglePos, 0, 3);
            this.tlpSource.Name = "tlpSource";
            // 
            // grbSrcDelim
            // 
            resources.ApplyResources(this.grbSrcDelim, "grbSrcDelim");
            this.grbSrcDelim.Controls.Add(this.tlpSourceDelimiter);
            this.grbSrcDelim.Name = "grbSrcDelim";
            this.grbSrcDelim.TabStop = false;
            this.grbSrcDelim.Tag = "isDELIM";
            // 
            // tlpSourceDelimiter
            // 
            resources.ApplyResources(this.tlpSourceDelimiter, "tlpSourceDelimiter");
            this.tlpSourceDelimiter.Controls.Add(this.txbSrcDelim, 1, 0);
            this.tlpSourceDelimiter.Controls.Add(this.txbSrcEndDelim, 1, 1);
            this.tlpSourceDelimiter.Controls.Add(this.txbMaxSrcLen, 1, 4);
            this.tlpSourceDelimiter.Controls.Add(this.txbSrcNrDelimSkip, 1, 2);
            this.tlpSourceDelimiter.Controls.Add(this.txbSrcNrPosSkip, 1, 3);
            this.tlpSourceDelimiter.Controls.Add(this.pnlSourceDelimiter1, 0, 0);
            this.tlpSourceDelimiter.Controls.Add(this.pnlSourceDelimiter2, 0, 1);
            this.tlpSourceDelimiter.Controls.Add(this.pnlSourceDelimiter3, 0, 2);
            this.tlpSourceDelimiter.Controls.Add(this.pnlSourceDelimiter4, 0, 3);
            this.tlpSourceDelimiter.Controls.Add(this.pnlSourceDelimiter5, 0, 4);
            this.tlpSourceDelimiter.Name = "tlpSourceDelimiter";
            // 
            // txbSrcDelim
            // 
            resources.ApplyResources(this.txbSrcDelim, "txbSrcDelim");
            this.txbSrcDelim.Name = "txbSrcDelim";
            this.txbSrcDelim.Leave += new System.EventHandler(this.txbSrcDelim_Leave);
            // 
            // txbSrcEndDelim
            // 
            resources.ApplyResources(this.txbSrcEndDelim, "txbSrcEndDelim");
            this.txbSrcEndDelim.Name = "txbSrcEndDelim";
            this.txbSrcEndDelim.Leave += new System.EventHandler(this.txbSrcEndDelim_Leave);
            // 
            // txbMaxSrcLen
            // 
            resources.ApplyResources(this.txbMaxSrcLen, "txbMaxSrcLen");
            this.txbMaxSrcLen.Name = "txbMaxSrcLen";
            this.txbMaxSrcLen.Leave += new System.EventHandler(this.txbMaxSrcLen_Leave);
            // 
            // txbSrcNrDelimSkip
            // 
            resources.ApplyResources(this.txbSrcNrDelimSkip, "txbSrcNrDelimSkip");
            this.txbSrcNrDelimSkip.Name = "txbSrcNrDelimSkip";
            this.txbSrcNrDelimSkip.Leave += new System.EventHandler(this.txbSrcNrDelimSkip_Leave);
            // 
            // txbSrcNrPosSkip
            // 
            resources.ApplyResources(this.txbSrcNrPosSkip, "txbSrcNrPosSkip");
            this.txbSrcNrPosSkip.Name = "txbSrcNrPosSkip";
            this.txbSrcNrPosSkip.Leave += new System.EventHandler(this.txbSrcNrPosSkip_Leave);
            // 
            // pnlSourceDelimiter1
            // 
            resources.ApplyResources(this.pnlSourceDelimiter1, "pnlSourceDelimiter1");
            this.pnlSourceDelimiter1.Controls.Add(this.lblSourceDelimiter);
            this.pnlSourceDelimiter1.Name = "pnlSourceDelimiter1";
            // 
            // lblSourceDelimiter
            // 
            resources.ApplyResources(this.lblSourceDelimiter, "lblSourceDelimiter");
            this.lblSourceDelimiter.Name = "lblSourceDelimiter";
            // 
            // pnlSourceDelimiter2
            // 
            resources.ApplyResources(this.pnlSourceDelimiter2, "pnlSourceDelimiter2");
            this.pnlSourceDelimiter2.Controls.Add(this.lblSourceStopCharacter);
            this.pnlSourceDelimiter2.Name = "pnlSourceDelimiter2";
            // 
            // lblSourceStopCharacter
            // 
            resources.ApplyResources(this.lblSourceStopCharacter, "lblSourceStopCharacter");
            this.lblSourceStopCharacter.Name = "lblSourceStopCharacter";
            // 
            // pnlSourceDelimiter3
            // 
            resources.ApplyResources(this.pnlSourceDelimiter3, "pnlSourceDelimiter3");
            this.pnlSourceDelimiter3.Controls.Add(this.lblSourceDelimiterCount);
            this.pnlSourceDelimiter3.Name = "pnlSourceDelimiter3";
            // 
            // lblSourceDelimiterCount
            // 
            resources.ApplyResources(this.lblSourceDelimiterCount, "lblSourceDelimiterCount");
            this.lblSourceDelimiterCount.Name = "lblSourceDelimiterCount";
            // 
            // pnlSourceDelimiter4
            // 
            resources.ApplyResources(this.pnlSourceDelimiter4, "pnlSourceDelimiter4");
            this.pnlSourceDelimiter4.Controls.Add(this.lblSourceDelimiterSkip);
            this.pnlSourceDelimiter4.Name = "pnlSourceDelimiter4";
            // 
            // lblSourceDelimiterSkip
            // 
            resources.ApplyResources(this.lblSourceDelimiterSkip, "lblSourceDelimiterSkip");
            this.lblSourceDelimiterSkip.Name = "lblSourceDelimiterSkip";
            // 
            // pnlSourceDelimiter5
            // 
            resources.ApplyResources(this.pnlSourceDelimiter5, "pnlSourceDelimiter5");
            this.pnlSourceDelimiter5.Controls.Add(this.lblSourceMaxLength);
            this.pnlSourceDelimiter5.Name = "pnlSourceDelimiter5";
            // 
            // lblSourceMaxLength
            // 
            resources.ApplyResources(this.lblSourceMaxLength, "lblSourceMaxLength");
            this.lblSourceMaxLength.Name = "lblSourceMaxLength";
            // 
            // grbSrcPos
            // 
            resources.ApplyResources(this.grbSrcPos, "grbSrcPos");
            this.grbSrcPos.Controls.Add(this.tlpSourcePosition);
            this.grbSrcPos.Name = "grbSrcPos";
            this.grbSrcPos.TabStop = false;
            // 
            // tlpSourcePosition
            // 
            resources.ApplyResources(this.tlpSourcePosition, "tlpSourcePosition");
            this.tlpSourcePosition.Controls.Add(this.pnlSourcePosition, 0, 0);
            this.tlpSourcePosition.Controls.Add(this.txbSrcPosinCode, 1, 0);
            this.tlpSourcePosition.Name = "tlpSourcePosition";
            // 
            // pnlSourcePosition
            // 
            resources.ApplyResources(this.pnlSourcePosition, "pnlSourcePosition");
            this.pnlSourcePosition.Controls.Add(this.lblSrcPosition);
            this.pnlSourcePosition.Name = "pnlSourcePosition";
            // 
            // lblSrcPosition
            // 
            resources.ApplyResources(this.lblSrcPosition, "lblSrcPosition");
            this.lblSrcPosition.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblSrcPosition.Name = "lblSrcPosition";
            // 
            // txbSrcPosinCode
            // 
            resources.ApplyResources(this.txbSrcPosinCode, "txbSrcPosinCode");
            this.txbSrcPosinCode.Name = "txbSrcPosinCode";
            this.txbSrcPosinCode.Leave += new System.EventHandler(this.txbSrcPosinCode_Leave);
            // 
            // grbSrcValues
            // 
            resources.ApplyResources(this.grbSrcValues, "grbSrcValues");
            this.grbSrcValues.Controls.Add(this.dgvSrcSignatures);
            this.grbSrcValues.Name = "grbSrcValues";
            this.grbSrcValues.TabStop = false;
            // 
            // dgvSrcSignatures
            // 
            this.dgvSrcSignatures.AllowUserToAddRows = false;
            this.dgvSrcSignatures.AllowUserToDeleteRows = false;
            this.dgvSrcSignatures.AllowUserToResizeColumns = false;
            this.dgvSrcSignatures.AllowUserToResizeRows = false;
            this.dgvSrcSignatures.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvSrcSignatures.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCellsExceptHeaders;
            this.dgvSrcSignatures.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.Raised;
            this.dgvSrcSignatures.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSrcSignatures.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2});
            resources.ApplyResources(this.dgvSrcSignatures, "dgvSrcSignatures");
            this.dgvSrcSignatures.Name = "dgvSrcSignatures";
            this.dgvSrcSignatures.RowHeadersVisible = false;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewTextBoxColumn1.FillWeight = 80.67834F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewTextBoxColumn2.FillWeight = 117.9921F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // grbSourceProtocol
            // 
            resources.ApplyResources(this.grbSourceProtocol, "grbSourceProtocol");
            this.grbSourceProtocol.Controls.Add(this.tlpProtocolSource);
            this.grbSourceProtocol.Name = "grbSourceProtocol";
            this.grbSourceProtocol.TabStop = false;
            // 
            // tlpProtocolSource
            // 
            resources.ApplyResources(this.tlpProtocolSource, "tlpProtocolSource");
            this.tlpProtocolSource.Controls.Add(this.cmbSrcProtocol, 1, 0);
            this.tlpProtocolSource.Controls.Add(this.pnlProtocolSource, 0, 0);
            this.tlpProtocolSource.Name = "tlpProtocolSource";
            // 
            // cmbSrcProtocol
            // 
            resources.ApplyResources(this.cmbSrcProtocol, "cmbSrcProtocol");
            this.cmbSrcProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSrcProtocol.Name = "cmbSrcProtocol";
            this.cmbSrcProtocol.SelectedItem = null;
            this.cmbSrcProtocol.SelectedKey = -1;
            this.cmbSrcProtocol.SelectedIndexChanged += new System.EventHandler(this.cmbSrcProtocol_SelectionChangeCommitted_1);
            // 
            // pnlProtocolSource
            // 
            resources.ApplyResources(this.pnlProtocolSource, "pnlProtocolSource");
            this.pnlProtocolSource.Controls.Add(this.lblSourceProtocol);
            this.pnlProtocolSource.Name = "pnlProtocolSource";
            // 
            // lblSourceProtocol
            // 
            resources.ApplyResources(this.lblSourceProtocol, "lblSourceProtocol");
            this.lblSourceProtocol.Name = "lblSourceProtocol";
            // 
            // grbSrcSinglePos
            // 
            resources.ApplyResources(this.grbSrcSinglePos, "grbSrcSinglePos");
            this.grbSrcSinglePos.Controls.Add(this.tlpSrcSinglePos);
            this.grbSrcSinglePos.Name = "grbSrcSinglePos";
            this.grbSrcSinglePos.TabStop = false;
            // 
            // tlpSrcSinglePos
            // 
            resources.ApplyResources(this.tlpSrcSinglePos, "tlpSrcSinglePos");
            this.tlpSrcSinglePos.Controls.Add(this.panel4, 0, 0);
            this.tlpSrcSinglePos.Controls.Add(this.cmbSrcSinglePos, 1, 0);
            this.tlpSrcSinglePos.Name = "tlpSrcSinglePos";
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Controls.Add(this.labelSrcSinglePos);
            this.panel4.Name = "panel4";
            // 
            // labelSrcSinglePos
            // 
            resources.ApplyResources(this.labelSrcSinglePos, "labelSrcSinglePos");
            this.labelSrcSinglePos.Name = "labelSrcSinglePos";
            // 
            // cmbSrcSinglePos
            // 
            resources.ApplyResources(this.cmbSrcSinglePos, "cmbSrcSinglePos");
            this.cmbSrcSinglePos.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSrcSinglePos.FormattingEnabled = true;
            this.cmbSrcSinglePos.Name = "cmbSrcSinglePos";
            this.cmbSrcSinglePos.SelectedItem = null;
            this.cmbSrcSinglePos.SelectedKey = -1;
            this.cmbSrcSinglePos.SelectionChangeCommitted += new System.EventHandler(this.cmbSrcSinglePos_SelectionChangeCommitted);
            // 
            // tbpZone
            // 
            resources.ApplyResources(this.tbpZone, "tbpZone");
            this.tbpZone.Controls.Add(this.tlpZone);
            this.tbpZone.Name = "tbpZone";
            this.tbpZone.UseVisualStyleBackColor = true;
            this.tbpZone.Enter += new System.EventHandler(this.tbpZone_Enter);
            // 
            // tlpZone
            // 
            resources.ApplyResources(this.tlpZone, "tlpZone");
            this.tlpZone.Controls.Add(this.grbZoneProtocol, 0, 0);
            this.tlpZone.Controls.Add(this.grbZoneDelim, 0, 2);
            this.tlpZone.Controls.Add(this.grbZoneValues, 0, 4);
            this.tlpZone.Controls.Add(this.grbZonePos, 0, 1);
            this.tlpZone.Controls.Add(this.grbZoneSinglePos, 0, 3);
            this.tlpZone.Name = "tlpZone";
            // 
            // grbZoneProtocol
            // 
            resources.ApplyResources(this.grbZoneProtocol, "grbZoneProtocol");
            this.grbZoneProtocol.Controls.Add(this.tlpZoneProtocol);
            this.grbZoneProtocol.Name = "grbZoneProtocol";
            this.grbZoneProtocol.TabStop = false;
            // 
            // tlpZoneProtocol
            // 
            resources.ApplyResources(this.tlpZoneProtocol, "tlpZoneProtocol");
            this.tlpZoneProtocol.Controls.Add(this.pnlZoneProtocol, 0, 0);
            this.tlpZoneProtocol.Controls.Add(this.cmbZoneProtocol, 1, 0);
            this.tlpZoneProtocol.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tlpZoneProtocol.Name = "tlpZoneProtocol";
            // 
            // pnlZoneProtocol
            // 
            resources.ApplyResources(this.pnlZoneProtocol, "pnlZoneProtocol");
            this.pnlZoneProtocol.Controls.Add(this.lblZoneProtocol);
            this.pnlZoneProtocol.Name = "pnlZoneProtocol";
            // 
            // lblZoneProtocol
            // 
            resources.ApplyResources(this.lblZoneProtocol, "lblZoneProtocol");
            this.lblZoneProtocol.Name = "lblZoneProtocol";
            // 
            // grbZoneDelim
            // 
            resources.ApplyResources(this.grbZoneDelim, "grbZoneDelim");
            this.grbZoneDelim.Controls.Add(this.tlpZoneDelimiter);
            this.grbZoneDelim.Name = "grbZoneDelim";
            this.grbZoneDelim.TabStop = false;
            this.grbZoneDelim.Tag = "isDELIM";
            // 
            // tlpZoneDelimiter
            // 
            resources.ApplyResources(this.tlpZoneDelimiter, "tlpZoneDelimiter");
            this.tlpZoneDelimiter.Controls.Add(this.pnlZoneDelimiter1, 0, 0);
            this.tlpZoneDelimiter.Controls.Add(this.pnlZoneDelimiter2, 0, 1);
            this.tlpZoneDelimiter.Controls.Add(this.pnlZoneDelimiter3, 0, 2);
            this.tlpZoneDelimiter.Controls.Add(this.txbMaxLenZone, 1, 4);
            this.tlpZoneDelimiter.Controls.Add(this.pnlZoneDelimiter4, 0, 3);
            this.tlpZoneDelimiter.Controls.Add(this.pnlZoneDelimiter5, 0, 4);
            this.tlpZoneDelimiter.Controls.Add(this.txbZoneEndDelim, 1, 1);
            this.tlpZoneDelimiter.Controls.Add(this.txbZoneNrDelimSkip, 1, 2);
            this.tlpZoneDelimiter.Controls.Add(this.txbZoneNrPosSkip, 1, 3);
            this.tlpZoneDelimiter.Controls.Add(this.txbZoneDelim, 1, 0);
            this.tlpZoneDelimiter.Name = "tlpZoneDelimiter";
            // 
            // pnlZoneDelimiter1
            // 
            resources.ApplyResources(this.pnlZoneDelimiter1, "pnlZoneDelimiter1");
            this.pnlZoneDelimiter1.Controls.Add(this.lblZoneDelimiter);
            this.pnlZoneDelimiter1.Name = "pnlZoneDelimiter1";
            // 
            // lblZoneDelimiter
            // 
            resources.ApplyResources(this.lblZoneDelimiter, "lblZoneDelimiter");
            this.lblZoneDelimiter.Name = "lblZoneDelimiter";
            // 
            // pnlZoneDelimiter2
            // 
            resources.ApplyResources(this.pnlZoneDelimiter2, "pnlZoneDelimiter2");
            this.pnlZoneDelimiter2.Controls.Add(this.lblZoneStopCharacter);
            this.pnlZoneDelimiter2.Name = "pnlZoneDelimiter2";
            // 
            // lblZoneStopCharacter
            // 
            resources.ApplyResources(this.lblZoneStopCharacter, "lblZoneStopCharacter");
            this.lblZoneStopCharacter.Name = "lblZoneStopCharacter";
            // 
            // pnlZoneDelimiter3
            // 
            resources.ApplyResources(this.pnlZoneDelimiter3, "pnlZoneDelimiter3");
            this.pnlZoneDelimiter3.Controls.Add(this.lblZoneDelimiterCount);
            this.pnlZoneDelimiter3.Name = "pnlZoneDelimiter3";
            // 
            // lblZoneDelimiterCount
            // 
            resources.ApplyResources(this.lblZoneDelimiterCount, "lblZoneDelimiterCount");
            this.lblZoneDelimiterCount.Name = "lblZoneDelimiterCount";
            // 
            // txbMaxLenZone
            // 
            resources.ApplyResources(this.txbMaxLenZone, "txbMaxLenZone");
            this.txbMaxLenZone.Name = "txbMaxLenZone";
            this.txbMaxLenZone.Leave += new System.EventHandler(this.txbMaxLenZone_Leave);
            // 
            // pnlZoneDelimiter4
            // 
            resources.ApplyResources(this.pnlZoneDelimiter4, "pnlZoneDelimiter4");
            this.pnlZoneDelimiter4.Controls.Add(this.lblZoneDelimiterSkip);
            this.pnlZoneDelimiter4.Name = "pnlZoneDelimiter4";
            // 
            // lblZoneDelimiterSkip
            // 
            resources.ApplyResources(this.lblZoneDelimiterSkip, "lblZoneDelimiterSkip");
            this.lblZoneDelimiterSkip.Name = "lblZoneDelimiterSkip";
            // 
            // pnlZoneDelimiter5
            // 
            resources.ApplyResources(this.pnlZoneDelimiter5, "pnlZoneDelimiter5");
            this.pnlZoneDelimiter5.Controls.Add(this.lblZoneMaxLength);
            this.pnlZoneDelimiter5.Name = "pnlZoneDelimiter5";
            // 
            // lblZoneMaxLength
            // 
            resources.ApplyResources(this.lblZoneMaxLength, "lblZoneMaxLength");
            this.lblZoneMaxLength.Name = "lblZoneMaxLength";
            // 
            // txbZoneEndDelim
            // 
            resources.ApplyResources(this.txbZoneEndDelim, "txbZoneEndDelim");
            this.txbZoneEndDelim.Name = "txbZoneEndDelim";
            this.txbZoneEndDelim.Leave += new System.EventHandler(this.txbZoneEndDelim_Leave);
            // 
            // txbZoneNrDelimSkip
            // 
            resources.ApplyResources(this.txbZoneNrDelimSkip, "txbZoneNrDelimSkip");
            this.txbZoneNrDelimSkip.Name = "txbZoneNrDelimSkip";
            this.txbZoneNrDelimSkip.Leave += new System.EventHandler(this.txbZoneNrDelimSkip_Leave);
            // 
            // txbZoneNrPosSkip
            // 
            resources.ApplyResources(this.txbZoneNrPosSkip, "txbZoneNrPosSkip");
            this.txbZoneNrPosSkip.Name = "txbZoneNrPosSkip";
            this.txbZoneNrPosSkip.Leave += new System.EventHandler(this.txbZoneNrPosSkip_Leave);
            // 
            // txbZoneDelim
            // 
            resources.ApplyResources(this.txbZoneDelim, "txbZoneDelim");
            this.txbZoneDelim.Name = "txbZoneDelim";
            this.txbZoneDelim.Leave += new System.EventHandler(this.txbZoneDelim_Leave);
            // 
            // grbZoneValues
            // 
            resources.ApplyResources(this.grbZoneValues, "grbZoneValues");
            this.grbZoneValues.Controls.Add(this.dgvZoneSignatures);
            this.grbZoneValues.Name = "grbZoneValues";
            this.grbZoneValues.TabStop = false;
            // 
            // dgvZoneSignatures
            // 
            this.dgvZoneSignatures.AllowUserToAddRows = false;
            this.dgvZoneSignatures.AllowUserToDeleteRows = false;
            this.dgvZoneSignatures.AllowUserToResizeColumns = false;
            this.dgvZoneSignatures.AllowUserToResizeRows = false;
            this.dgvZoneSignatures.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvZoneSignatures.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvZoneSignatures.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.Raised;
            this.dgvZoneSignatures.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvZoneSignatures.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ClmnZone,
            this.ClmnSignature});
            resources.ApplyResources(this.dgvZoneSignatures, "dgvZoneSignatures");
            this.dgvZoneSignatures.Name = "dgvZoneSignatures";
            this.dgvZoneSignatures.RowHeadersVisible = false;
            this.dgvZoneSignatures.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            // 
            // ClmnZone
            // 
            this.ClmnZone.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.ClmnZone.DefaultCellStyle = dataGridViewCellStyle3;
            this.ClmnZone.FillWeight = 80.67834F;
            resources.ApplyResources(this.ClmnZone, "ClmnZone");
            this.ClmnZone.Name = "ClmnZone";
            this.ClmnZone.ReadOnly = true;
            this.ClmnZone.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ClmnZone.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ClmnSignature
            // 
            this.ClmnSignature.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.ClmnSignature.DefaultCellStyle = dataGridViewCellStyle4;
            this.ClmnSignature.FillWeight = 117.9921F;
            resources.ApplyResources(this.ClmnSignature, "ClmnSignature");
            this.ClmnSignature.Name = "ClmnSignature";
            this.ClmnSignature.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // grbZonePos
            // 
            resources.ApplyResources(this.grbZonePos, "grbZonePos");
            this.grbZonePos.Controls.Add(this.tlpZonePositionInfo);
            this.grbZonePos.Name = "grbZonePos";
            this.grbZonePos.TabStop = false;
            // 
            // tlpZonePositionInfo
            // 
            resources.ApplyResources(this.tlpZonePositionInfo, "tlpZonePositionInfo");
            this.tlpZonePositionInfo.Controls.Add(this.txbZonePosinCode, 1, 0);
            this.tlpZonePositionInfo.Controls.Add(this.pnlZonePositionInfo1, 0, 0);
            this.tlpZonePositionInfo.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tlpZonePositionInfo.Name = "tlpZonePositionInfo";
            // 
            // txbZonePosinCode
            // 
            resources.ApplyResources(this.txbZonePosinCode, "txbZonePosinCode");
            this.txbZonePosinCode.Name = "txbZonePosinCode";
            this.txbZonePosinCode.Leave += new System.EventHandler(this.txbZonePosinCode_Leave);
            // 
            // pnlZonePositionInfo1
            // 
            resources.ApplyResources(this.pnlZonePositionInfo1, "pnlZonePositionInfo1");
            this.pnlZonePositionInfo1.Controls.Add(this.lblZonePosition);
            this.pnlZonePositionInfo1.Name = "pnlZonePositionInfo1";
            // 
            // lblZonePosition
            // 
            resources.ApplyResources(this.lblZonePosition, "lblZonePosition");
            this.lblZonePosition.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblZonePosition.Name = "lblZonePosition";
            // 
            // grbZoneSinglePos
            // 
            resources.ApplyResources(this.grbZoneSinglePos, "grbZoneSinglePos");
            this.grbZoneSinglePos.Controls.Add(this.tableLayoutPanel1);
            this.grbZoneSinglePos.Name = "grbZoneSinglePos";
            this.grbZoneSinglePos.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.cmbZoneSinglePos, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel3, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // cmbZoneSinglePos
            // 
            resources.ApplyResources(this.cmbZoneSinglePos, "cmbZoneSinglePos");
            this.cmbZoneSinglePos.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbZoneSinglePos.FormattingEnabled = true;
            this.cmbZoneSinglePos.Name = "cmbZoneSinglePos";
            this.cmbZoneSinglePos.SelectedItem = null;
            this.cmbZoneSinglePos.SelectedKey = -1;
            this.cmbZoneSinglePos.SelectedIndexChanged += new System.EventHandler(this.cmbZoneSinglePos_SelectionChangeCommitted);
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.labelZoneSinglePos);
            this.panel3.Name = "panel3";
            // 
            // labelZoneSinglePos
            // 
            resources.ApplyResources(this.labelZoneSinglePos, "labelZoneSinglePos");
            this.labelZoneSinglePos.Name = "labelZoneSinglePos";
            // 
            // txbSampleCode
            // 
            resources.ApplyResources(this.txbSampleCode, "txbSampleCode");
            this.txbSampleCode.Name = "txbSampleCode";
            this.toolTip1.SetToolTip(this.txbSampleCode, resources.GetString("txbSampleCode.ToolTip"));
            this.txbSampleCode.TextChanged += new System.EventHandler(this.txtSampleCode_TextChanged);
            this.txbSampleCode.Leave += new System.EventHandler(this.txtSampleCode_Leave);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tbpZone);
            this.tabControl1.Controls.Add(this.tbpSrc);
            this.tabControl1.Controls.Add(this.tbpPwr);
            this.tabControl1.Controls.Add(this.tbpVol);
            this.tabControl1.Controls.Add(this.tbpLine1);
            this.tabControl1.Controls.Add(this.tbpLine2);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tbpPwr
            // 
            this.tbpPwr.Controls.Add(this.tlpPower);
            this.tbpPwr.Controls.Add(this.flowLayoutPanel1);
            resources.ApplyResources(this.tbpPwr, "tbpPwr");
            this.tbpPwr.Name = "tbpPwr";
            this.tbpPwr.UseVisualStyleBackColor = true;
            this.tbpPwr.Enter += new System.EventHandler(this.tbpPwr_Enter);
            // 
            // tlpPower
            // 
            resources.ApplyResources(this.tlpPower, "tlpPower");
            this.tlpPower.Controls.Add(this.grbPwrFix, 0, 3);
            this.tlpPower.Controls.Add(this.grbPwrPos, 0, 2);
            this.tlpPower.Controls.Add(this.grbPwrDelim, 0, 1);
            this.tlpPower.Controls.Add(this.grbProtocolPower, 0, 0);
            this.tlpPower.Controls.Add(this.grbPowerConfig, 0, 4);
            this.tlpPower.Name = "tlpPower";
            // 
            // grbPwrFix
            // 
            resources.ApplyResources(this.grbPwrFix, "grbPwrFix");
            this.grbPwrFix.Controls.Add(this.tlpPowerValue);
            this.grbPwrFix.Name = "grbPwrFix";
            this.grbPwrFix.TabStop = false;
            // 
            // tlpPowerValue
            // 
            resources.ApplyResources(this.tlpPowerValue, "tlpPowerValue");
            this.tlpPowerValue.Controls.Add(this.cmbPowerValue, 1, 0);
            this.tlpPowerValue.Controls.Add(this.pnlPowerValue, 0, 0);
            this.tlpPowerValue.Name = "tlpPowerValue";
            // 
            // cmbPowerValue
            // 
            resources.ApplyResources(this.cmbPowerValue, "cmbPowerValue");
            this.cmbPowerValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPowerValue.FormattingEnabled = true;
            this.cmbPowerValue.Name = "cmbPowerValue";
            this.cmbPowerValue.SelectedItem = null;
            this.cmbPowerValue.SelectedKey = -1;
            this.cmbPowerValue.SelectedIndexChanged += new System.EventHandler(this.cmbPwrValue_SelectionChangeCommitted);
            // 
            // pnlPowerValue
            // 
            resources.ApplyResources(this.pnlPowerValue, "pnlPowerValue");
            this.pnlPowerValue.Controls.Add(this.lblPwrValue);
            this.pnlPowerValue.Name = "pnlPowerValue";
            // 
            // lblPwrValue
            // 
            resources.ApplyResources(this.lblPwrValue, "lblPwrValue");
            this.lblPwrValue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPwrValue.Name = "lblPwrValue";
            // 
            // grbPwrPos
            // 
            resources.ApplyResources(this.grbPwrPos, "grbPwrPos");
            this.grbPwrPos.Controls.Add(this.tlpPowerPosition);
            this.grbPwrPos.Name = "grbPwrPos";
            this.grbPwrPos.TabStop = false;
            // 
            // tlpPowerPosition
            // 
            resources.ApplyResources(this.tlpPowerPosition, "tlpPowerPosition");
            this.tlpPowerPosition.Controls.Add(this.txbPwrPosinCode, 1, 0);
            this.tlpPowerPosition.Controls.Add(this.pnlPowerPosition, 0, 0);
            this.tlpPowerPosition.Name = "tlpPowerPosition";
            // 
            // txbPwrPosinCode
            // 
            resources.ApplyResources(this.txbPwrPosinCode, "txbPwrPosinCode");
            this.txbPwrPosinCode.Name = "txbPwrPosinCode";
            this.txbPwrPosinCode.Leave += new System.EventHandler(this.txbPwrPosinCode_Leave);
            // 
            // pnlPowerPosition
            // 
            resources.ApplyResources(this.pnlPowerPosition, "pnlPowerPosition");
            this.pnlPowerPosition.Controls.Add(this.label25);
            this.pnlPowerPosition.Name = "pnlPowerPosition";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label25.Name = "label25";
            // 
            // grbPwrDelim
            // 
            resources.ApplyResources(this.grbPwrDelim, "grbPwrDelim");
            this.grbPwrDelim.Controls.Add(this.tlpPowerDelimiter);
            this.grbPwrDelim.Name = "grbPwrDelim";
            this.grbPwrDelim.TabStop = false;
            this.grbPwrDelim.Tag = "isDELIM";
            // 
            // tlpPowerDelimiter
            // 
            resources.ApplyResources(this.tlpPowerDelimiter, "tlpPowerDelimiter");
            this.tlpPowerDelimiter.Controls.Add(this.pnlPowerDelimiter5, 0, 4);
            this.tlpPowerDelimiter.Controls.Add(this.pnlPowerDelimiter4, 0, 3);
            this.tlpPowerDelimiter.Controls.Add(this.pnlPowerDelimiter3, 0, 2);
            this.tlpPowerDelimiter.Controls.Add(this.pnlPowerDelimiter2, 0, 1);
            this.tlpPowerDelimiter.Controls.Add(this.txbPwrDelim, 1, 0);
            this.tlpPowerDelimiter.Controls.Add(this.txbPwrEndDelim, 1, 1);
            this.tlpPowerDelimiter.Controls.Add(this.txbMaxLenPwr, 1, 4);
            this.tlpPowerDelimiter.Controls.Add(this.txbPwrNrDelimSkip, 1, 2);
            this.tlpPowerDelimiter.Controls.Add(this.txbPwrNrPosSkip, 1, 3);
            this.tlpPowerDelimiter.Controls.Add(this.pnlPowerDelimiter1, 0, 0);
            this.tlpPowerDelimiter.Name = "tlpPowerDelimiter";
            // 
            // pnlPowerDelimiter5
            // 
            resources.ApplyResources(this.pnlPowerDelimiter5, "pnlPowerDelimiter5");
            this.pnlPowerDelimiter5.Controls.Add(this.label7);
            this.pnlPowerDelimiter5.Name = "pnlPowerDelimiter5";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // pnlPowerDelimiter4
            // 
            resources.ApplyResources(this.pnlPowerDelimiter4, "pnlPowerDelimiter4");
            this.pnlPowerDelimiter4.Controls.Add(this.label45);
            this.pnlPowerDelimiter4.Name = "pnlPowerDelimiter4";
            // 
            // label45
            // 
            resources.ApplyResources(this.label45, "label45");
            this.label45.Name = "label45";
            // 
            // pnlPowerDelimiter3
            // 
            resources.ApplyResources(this.pnlPowerDelimiter3, "pnlPowerDelimiter3");
            this.pnlPowerDelimiter3.Controls.Add(this.label44);
            this.pnlPowerDelimiter3.Name = "pnlPowerDelimiter3";
            // 
            // label44
            // 
            resources.ApplyResources(this.label44, "label44");
            this.label44.Name = "label44";
            // 
            // pnlPowerDelimiter2
            // 
            resources.ApplyResources(this.pnlPowerDelimiter2, "pnlPowerDelimiter2");
            this.pnlPowerDelimiter2.Controls.Add(this.label42);
            this.pnlPowerDelimiter2.Name = "pnlPowerDelimiter2";
            // 
            // label42
            // 
            resources.ApplyResources(this.label42, "label42");
            this.label42.Name = "label42";
            // 
            // txbPwrDelim
            // 
            resources.ApplyResources(this.txbPwrDelim, "txbPwrDelim");
            this.txbPwrDelim.Name = "txbPwrDelim";
            this.txbPwrDelim.Leave += new System.EventHandler(this.txbPwrDelim_Leave);
            // 
            // txbPwrEndDelim
            // 
            resources.ApplyResources(this.txbPwrEndDelim, "txbPwrEndDelim");
            this.txbPwrEndDelim.Name = "txbPwrEndDelim";
            this.txbPwrEndDelim.Leave += new System.EventHandler(this.txbPwrEndDelim_Leave);
            // 
            // txbMaxLenPwr
            // 
            resources.ApplyResources(this.txbMaxLenPwr, "txbMaxLenPwr");
            this.txbMaxLenPwr.Name = "txbMaxLenPwr";
            this.txbMaxLenPwr.Leave += new System.EventHandler(this.txbMaxLenPwr_Leave);
            // 
            // txbPwrNrDelimSkip
            // 
            resources.ApplyResources(this.txbPwrNrDelimSkip, "txbPwrNrDelimSkip");
            this.txbPwrNrDelimSkip.Name = "txbPwrNrDelimSkip";
            this.txbPwrNrDelimSkip.Leave += new System.EventHandler(this.txbPwrNrDelimSkip_Leave);
            // 
            // txbPwrNrPosSkip
            // 
            resources.ApplyResources(this.txbPwrNrPosSkip, "txbPwrNrPosSkip");
            this.txbPwrNrPosSkip.Name = "txbPwrNrPosSkip";
            this.txbPwrNrPosSkip.Leave += new System.EventHandler(this.txbPwrNrPosSkip_Leave);
            // 
            // pnlPowerDelimiter1
            // 
            resources.ApplyResources(this.pnlPowerDelimiter1, "pnlPowerDelimiter1");
            this.pnlPowerDelimiter1.Controls.Add(this.label43);
            this.pnlPowerDelimiter1.Name = "pnlPowerDelimiter1";
            // 
            // label43
            // 
            resources.ApplyResources(this.label43, "label43");
            this.label43.Name = "label43";
            // 
            // grbProtocolPower
            // 
            resources.ApplyResources(this.grbProtocolPower, "grbProtocolPower");
            this.grbProtocolPower.Controls.Add(this.tlpProtocolPower);
            this.grbProtocolPower.Name = "grbProtocolPower";
            this.grbProtocolPower.TabStop = false;
            // 
            // tlpProtocolPower
            // 
            resources.ApplyResources(this.tlpProtocolPower, "tlpProtocolPower");
            this.tlpProtocolPower.Controls.Add(this.pnlProtocolPower, 0, 0);
            this.tlpProtocolPower.Controls.Add(this.cmbPwrProtocol, 1, 0);
            this.tlpProtocolPower.Name = "tlpProtocolPower";
            // 
            // pnlProtocolPower
            // 
            resources.ApplyResources(this.pnlProtocolPower, "pnlProtocolPower");
            this.pnlProtocolPower.Controls.Add(this.lblProtocolPower);
            this.pnlProtocolPower.Name = "pnlProtocolPower";
            // 
            // lblProtocolPower
            // 
            resources.ApplyResources(this.lblProtocolPower, "lblProtocolPower");
            this.lblProtocolPower.Name = "lblProtocolPower";
            // 
            // cmbPwrProtocol
            // 
            resources.ApplyResources(this.cmbPwrProtocol, "cmbPwrProtocol");
            this.cmbPwrProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPwrProtocol.Name = "cmbPwrProtocol";
            this.cmbPwrProtocol.SelectedItem = null;
            this.cmbPwrProtocol.SelectedKey = -1;
            this.cmbPwrProtocol.SelectedIndexChanged += new System.EventHandler(this.cmbPwrProtocol_SelectionChangeCommitted_1);
            // 
            // grbPowerConfig
            // 
            resources.ApplyResources(this.grbPowerConfig, "grbPowerConfig");
            this.grbPowerConfig.Controls.Add(this.tlpPowerValues);
            this.grbPowerConfig.Name = "grbPowerConfig";
            this.grbPowerConfig.TabStop = false;
            // 
            // tlpPowerValues
            // 
            resources.ApplyResources(this.tlpPowerValues, "tlpPowerValues");
            this.tlpPowerValues.Controls.Add(this.txbPwrONVal, 1, 0);
            this.tlpPowerValues.Controls.Add(this.txbPwrOFFVal, 1, 1);
            this.tlpPowerValues.Controls.Add(this.pnlPowerValues1, 0, 0);
            this.tlpPowerValues.Controls.Add(this.pnlPowerValues2, 0, 1);
            this.tlpPowerValues.Name = "tlpPowerValues";
            // 
            // txbPwrONVal
            // 
            resources.ApplyResources(this.txbPwrONVal, "txbPwrONVal");
            this.txbPwrONVal.Name = "txbPwrONVal";
            this.txbPwrONVal.Leave += new System.EventHandler(this.txbPwrONVal_Leave);
            // 
            // txbPwrOFFVal
            // 
            resources.ApplyResources(this.txbPwrOFFVal, "txbPwrOFFVal");
            this.txbPwrOFFVal.Name = "txbPwrOFFVal";
            this.txbPwrOFFVal.Leave += new System.EventHandler(this.txbPwrOFFVal_Leave);
            // 
            // pnlPowerValues1
            // 
            resources.ApplyResources(this.pnlPowerValues1, "pnlPowerValues1");
            this.pnlPowerValues1.Controls.Add(this.lblPwrON);
            this.pnlPowerValues1.Name = "pnlPowerValues1";
            // 
            // lblPwrON
            // 
            resources.ApplyResources(this.lblPwrON, "lblPwrON");
            this.lblPwrON.Name = "lblPwrON";
            // 
            // pnlPowerValues2
            // 
            resources.ApplyResources(this.pnlPowerValues2, "pnlPowerValues2");
            this.pnlPowerValues2.Controls.Add(this.lblPwrOFF);
            this.pnlPowerValues2.Name = "pnlPowerValues2";
            // 
            // lblPwrOFF
            // 
            resources.ApplyResources(this.lblPwrOFF, "lblPwrOFF");
            this.lblPwrOFF.Name = "lblPwrOFF";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // tbpVol
            // 
            resources.ApplyResources(this.tbpVol, "tbpVol");
            this.tbpVol.Controls.Add(this.tlpVolume);
            this.tbpVol.Name = "tbpVol";
            this.tbpVol.UseVisualStyleBackColor = true;
            this.tbpVol.Enter += new System.EventHandler(this.tbpVol_Enter);
            // 
            // tlpVolume
            // 
            resources.ApplyResources(this.tlpVolume, "tlpVolume");
            this.tlpVolume.Controls.Add(this.grbVolPosinCode, 0, 2);
            this.tlpVolume.Controls.Add(this.grbVolFix, 0, 3);
            this.tlpVolume.Controls.Add(this.grbProtocolVolume, 0, 0);
            this.tlpVolume.Controls.Add(this.grbVolDelim, 0, 1);
            this.tlpVolume.Controls.Add(this.grbVolumeConfig, 0, 4);
            this.tlpVolume.Name = "tlpVolume";
            // 
            // grbVolPosinCode
            // 
            resources.ApplyResources(this.grbVolPosinCode, "grbVolPosinCode");
            this.grbVolPosinCode.Controls.Add(this.tlpVolumePosition);
            this.grbVolPosinCode.Name = "grbVolPosinCode";
            this.grbVolPosinCode.TabStop = false;
            // 
            // tlpVolumePosition
            // 
            resources.ApplyResources(this.tlpVolumePosition, "tlpVolumePosition");
            this.tlpVolumePosition.Controls.Add(this.pnlVolumePosition, 0, 0);
            this.tlpVolumePosition.Controls.Add(this.txbVolPosinCode, 1, 0);
            this.tlpVolumePosition.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tlpVolumePosition.Name = "tlpVolumePosition";
            // 
            // pnlVolumePosition
            // 
            resources.ApplyResources(this.pnlVolumePosition, "pnlVolumePosition");
            this.pnlVolumePosition.Controls.Add(this.lblVolPosinCode);
            this.pnlVolumePosition.Name = "pnlVolumePosition";
            // 
            // lblVolPosinCode
            // 
            resources.ApplyResources(this.lblVolPosinCode, "lblVolPosinCode");
            this.lblVolPosinCode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblVolPosinCode.Name = "lblVolPosinCode";
            // 
            // txbVolPosinCode
            // 
            resources.ApplyResources(this.txbVolPosinCode, "txbVolPosinCode");
            this.txbVolPosinCode.Name = "txbVolPosinCode";
            this.txbVolPosinCode.Leave += new System.EventHandler(this.txbVolPosinCode_Leave);
            // 
            // grbVolFix
            // 
            resources.ApplyResources(this.grbVolFix, "grbVolFix");
            this.grbVolFix.Controls.Add(this.tlpVolumeLevel);
            this.grbVolFix.Name = "grbVolFix";
            this.grbVolFix.TabStop = false;
            // 
            // tlpVolumeLevel
            // 
            resources.ApplyResources(this.tlpVolumeLevel, "tlpVolumeLevel");
            this.tlpVolumeLevel.Controls.Add(this.pnlVolumeLevel, 0, 0);
            this.tlpVolumeLevel.Controls.Add(this.cmbVolValue, 1, 0);
            this.tlpVolumeLevel.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tlpVolumeLevel.Name = "tlpVolumeLevel";
            // 
            // pnlVolumeLevel
            // 
            resources.ApplyResources(this.pnlVolumeLevel, "pnlVolumeLevel");
            this.pnlVolumeLevel.Controls.Add(this.lblVolValue);
            this.pnlVolumeLevel.Name = "pnlVolumeLevel";
            // 
            // lblVolValue
            // 
            resources.ApplyResources(this.lblVolValue, "lblVolValue");
            this.lblVolValue.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblVolValue.Name = "lblVolValue";
            // 
            // cmbVolValue
            // 
            resources.ApplyResources(this.cmbVolValue, "cmbVolValue");
            this.cmbVolValue.FormattingEnabled = true;
            this.cmbVolValue.Items.AddRange(new object[] {
            resources.GetString("cmbVolValue.Items"),
            resources.GetString("cmbVolValue.Items1")});
            this.cmbVolValue.Name = "cmbVolValue";
            this.cmbVolValue.SelectionChangeCommitted += new System.EventHandler(this.cmbVolValue_SelectionChangeCommitted);
            // 
            // grbProtocolVolume
            // 
            resources.ApplyResources(this.grbProtocolVolume, "grbProtocolVolume");
            this.grbProtocolVolume.Controls.Add(this.tlpVolumeProtocol);
            this.grbProtocolVolume.Name = "grbProtocolVolume";
            this.grbProtocolVolume.TabStop = false;
            // 
            // tlpVolumeProtocol
            // 
            resources.ApplyResources(this.tlpVolumeProtocol, "tlpVolumeProtocol");
            this.tlpVolumeProtocol.Controls.Add(this.cmbVolProtocol, 1, 0);
            this.tlpVolumeProtocol.Controls.Add(this.panel1, 0, 0);
            this.tlpVolumeProtocol.Name = "tlpVolumeProtocol";
            // 
            // cmbVolProtocol
            // 
            resources.ApplyResources(this.cmbVolProtocol, "cmbVolProtocol");
            this.cmbVolProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbVolProtocol.Name = "cmbVolProtocol";
            this.cmbVolProtocol.SelectedItem = null;
            this.cmbVolProtocol.SelectedKey = -1;
            this.toolTip1.SetToolTip(this.cmbVolProtocol, resources.GetString("cmbVolProtocol.ToolTip"));
            this.cmbVolProtocol.SelectedIndexChanged += new System.EventHandler(this.cmbVolProtocol_SelectionChangeCommitted_1);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.label27);
            this.panel1.Name = "panel1";
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            // 
            // grbVolDelim
            // 
            resources.ApplyResources(this.grbVolDelim, "grbVolDelim");
            this.grbVolDelim.Controls.Add(this.tlpVolumeDelimiter);
            this.grbVolDelim.Name = "grbVolDelim";
            this.grbVolDelim.TabStop = false;
            this.grbVolDelim.Tag = "isDELIM";
            // 
            // tlpVolumeDelimiter
            // 
            resources.ApplyResources(this.tlpVolumeDelimiter, "tlpVolumeDelimiter");
            this.tlpVolumeDelimiter.Controls.Add(this.pnlVolumeDelimiter5, 0, 4);
            this.tlpVolumeDelimiter.Controls.Add(this.pnlVolumeDelimiter4, 0, 3);
            this.tlpVolumeDelimiter.Controls.Add(this.pnlVolumeDelimiter3, 0, 2);
            this.tlpVolumeDelimiter.Controls.Add(this.pnlVolumeDelimiter2, 0, 1);
            this.tlpVolumeDelimiter.Controls.Add(this.txbVolDelim, 1, 0);
            this.tlpVolumeDelimiter.Controls.Add(this.txbVolEndDelim, 1, 1);
            this.tlpVolumeDelimiter.Controls.Add(this.txbMaxLenVol, 1, 4);
            this.tlpVolumeDelimiter.Controls.Add(this.txbVolNrDelimSkip, 1, 2);
            this.tlpVolumeDelimiter.Controls.Add(this.txbVolNrPosSkip, 1, 3);
            this.tlpVolumeDelimiter.Controls.Add(this.pnlVolumeDelimiter1, 0, 0);
            this.tlpVolumeDelimiter.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tlpVolumeDelimiter.Name = "tlpVolumeDelimiter";
            // 
            // pnlVolumeDelimiter5
            // 
            resources.ApplyResources(this.pnlVolumeDelimiter5, "pnlVolumeDelimiter5");
            this.pnlVolumeDelimiter5.Controls.Add(this.label8);
            this.pnlVolumeDelimiter5.Name = "pnlVolumeDelimiter5";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // pnlVolumeDelimiter4
            // 
            resources.ApplyResources(this.pnlVolumeDelimiter4, "pnlVolumeDelimiter4");
            this.pnlVolumeDelimiter4.Controls.Add(this.label19);
            this.pnlVolumeDelimiter4.Name = "pnlVolumeDelimiter4";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // pnlVolumeDelimiter3
            // 
            resources.ApplyResources(this.pnlVolumeDelimiter3, "pnlVolumeDelimiter3");
            this.pnlVolumeDelimiter3.Controls.Add(this.label20);
            this.pnlVolumeDelimiter3.Name = "pnlVolumeDelimiter3";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // pnlVolumeDelimiter2
            // 
            resources.ApplyResources(this.pnlVolumeDelimiter2, "pnlVolumeDelimiter2");
            this.pnlVolumeDelimiter2.Controls.Add(this.label17);
            this.pnlVolumeDelimiter2.Name = "pnlVolumeDelimiter2";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // txbVolDelim
            // 
            resources.ApplyResources(this.txbVolDelim, "txbVolDelim");
            this.txbVolDelim.Name = "txbVolDelim";
            this.txbVolDelim.Leave += new System.EventHandler(this.txbVolDelim_Leave);
            // 
            // txbVolEndDelim
            // 
            resources.ApplyResources(this.txbVolEndDelim, "txbVolEndDelim");
            this.txbVolEndDelim.Name = "txbVolEndDelim";
            this.txbVolEndDelim.Leave += new System.EventHandler(this.txbVolEndDelim_Leave);
            // 
            // txbMaxLenVol
            // 
            resources.ApplyResources(this.txbMaxLenVol, "txbMaxLenVol");
            this.txbMaxLenVol.Name = "txbMaxLenVol";
            this.txbMaxLenVol.Leave += new System.EventHandler(this.txbMaxLenVol_Leave);
            // 
            // txbVolNrDelimSkip
            // 
            resources.ApplyResources(this.txbVolNrDelimSkip, "txbVolNrDelimSkip");
            this.txbVolNrDelimSkip.Name = "txbVolNrDelimSkip";
            this.txbVolNrDelimSkip.Leave += new System.EventHandler(this.txbVolNrDelimSkip_Leave);
            // 
            // txbVolNrPosSkip
            // 
            resources.ApplyResources(this.txbVolNrPosSkip, "txbVolNrPosSkip");
            this.txbVolNrPosSkip.Name = "txbVolNrPosSkip";
            this.txbVolNrPosSkip.Leave += new System.EventHandler(this.txbVolNrPosSkip_Leave);
            // 
            // pnlVolumeDelimiter1
            // 
            resources.ApplyResources(this.pnlVolumeDelimiter1, "pnlVolumeDelimiter1");
            this.pnlVolumeDelimiter1.Controls.Add(this.label21);
            this.pnlVolumeDelimiter1.Name = "pnlVolumeDelimiter1";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // grbVolumeConfig
            // 
            resources.ApplyResources(this.grbVolumeConfig, "grbVolumeConfig");
            this.grbVolumeConfig.Controls.Add(this.tlpVolumeRange);
            this.grbVolumeConfig.Name = "grbVolumeConfig";
            this.grbVolumeConfig.TabStop = false;
            // 
            // tlpVolumeRange
            // 
            resources.ApplyResources(this.tlpVolumeRange, "tlpVolumeRange");
            this.tlpVolumeRange.Controls.Add(this.pnlVolumeMaximum, 0, 1);
            this.tlpVolumeRange.Controls.Add(this.pnlVolumeMinimum, 0, 0);
            this.tlpVolumeRange.Controls.Add(this.txbVolMinValue, 1, 0);
            this.tlpVolumeRange.Controls.Add(this.txbVolMaxValue, 1, 1);
            this.tlpVolumeRange.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tlpVolumeRange.Name = "tlpVolumeRange";
            // 
            // pnlVolumeMaximum
            // 
            resources.ApplyResources(this.pnlVolumeMaximum, "pnlVolumeMaximum");
            this.pnlVolumeMaximum.Controls.Add(this.label9);
            this.pnlVolumeMaximum.Name = "pnlVolumeMaximum";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // pnlVolumeMinimum
            // 
            resources.ApplyResources(this.pnlVolumeMinimum, "pnlVolumeMinimum");
            this.pnlVolumeMinimum.Controls.Add(this.label14);
            this.pnlVolumeMinimum.Name = "pnlVolumeMinimum";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // txbVolMinValue
            // 
            resources.ApplyResources(this.txbVolMinValue, "txbVolMinValue");
            this.txbVolMinValue.Name = "txbVolMinValue";
            // 
            // txbVolMaxValue
            // 
            resources.ApplyResources(this.txbVolMaxValue, "txbVolMaxValue");
            this.txbVolMaxValue.Name = "txbVolMaxValue";
            // 
            // tbpLine1
            // 
            resources.ApplyResources(this.tbpLine1, "tbpLine1");
            this.tbpLine1.Controls.Add(this.tlpLine1);
            this.tbpLine1.Name = "tbpLine1";
            this.tbpLine1.UseVisualStyleBackColor = true;
            this.tbpLine1.Enter += new System.EventHandler(this.tbpLine1_Enter);
            // 
            // tlpLine1
            // 
            resources.ApplyResources(this.tlpLine1, "tlpLine1");
            this.tlpLine1.Controls.Add(this.grbLine1StraightForward, 0, 1);
            this.tlpLine1.Controls.Add(this.grbLine1Protocol, 0, 0);
            this.tlpLine1.Controls.Add(this.grbLine1Pos, 0, 2);
            this.tlpLine1.Controls.Add(this.grbLine1Delim, 0, 3);
            this.tlpLine1.Name = "tlpLine1";
            // 
            // grbLine1StraightForward
            // 
            resources.ApplyResources(this.grbLine1StraightForward, "grbLine1StraightForward");
            this.grbLine1StraightForward.Controls.Add(this.tlpLine1Characters);
            this.grbLine1StraightForward.Name = "grbLine1StraightForward";
            this.grbLine1StraightForward.TabStop = false;
            // 
            // tlpLine1Characters
            // 
            resources.ApplyResources(this.tlpLine1Characters, "tlpLine1Characters");
            this.tlpLine1Characters.Controls.Add(this.txbLine1CharsDisplayed, 1, 0);
            this.tlpLine1Characters.Controls.Add(this.pnlLine1Characters, 0, 0);
            this.tlpLine1Characters.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tlpLine1Characters.Name = "tlpLine1Characters";
            // 
            // txbLine1CharsDisplayed
            // 
            resources.ApplyResources(this.txbLine1CharsDisplayed, "txbLine1CharsDisplayed");
            this.txbLine1CharsDisplayed.Name = "txbLine1CharsDisplayed";
            this.txbLine1CharsDisplayed.Leave += new System.EventHandler(this.txbLine1CharsDisplayed_Leave);
            // 
            // pnlLine1Characters
            // 
            resources.ApplyResources(this.pnlLine1Characters, "pnlLine1Characters");
            this.pnlLine1Characters.Controls.Add(this.label16);
            this.pnlLine1Characters.Name = "pnlLine1Characters";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // grbLine1Protocol
            // 
            resources.ApplyResources(this.grbLine1Protocol, "grbLine1Protocol");
            this.grbLine1Protocol.Controls.Add(this.tlpLine1Protocol);
            this.grbLine1Protocol.Name = "grbLine1Protocol";
            this.grbLine1Protocol.TabStop = false;
            // 
            // tlpLine1Protocol
            // 
            resources.ApplyResources(this.tlpLine1Protocol, "tlpLine1Protocol");
            this.tlpLine1Protocol.Controls.Add(this.cmbLine1Protocol, 1, 0);
            this.tlpLine1Protocol.Controls.Add(this.panel2, 0, 0);
            this.tlpLine1Protocol.Name = "tlpLine1Protocol";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.label36);
            this.panel2.Name = "panel2";
            // 
            // label36
            // 
            resources.ApplyResources(this.label36, "label36");
            this.label36.Name = "label36";
            // 
            // grbLine1Pos
            // 
            resources.ApplyResources(this.grbLine1Pos, "grbLine1Pos");
            this.grbLine1Pos.Controls.Add(this.tlpLine1Position);
            this.grbLine1Pos.Name = "grbLine1Pos";
            this.grbLine1Pos.TabStop = false;
            // 
            // tlpLine1Position
            // 
            resources.ApplyResources(this.tlpLine1Position, "tlpLine1Position");
            this.tlpLine1Position.Controls.Add(this.txbLine1DisplayCharsFromPos, 1, 0);
            this.tlpLine1Position.Controls.Add(this.pnlLine1Position, 0, 0);
            this.tlpLine1Position.Name = "tlpLine1Position";
            // 
            // txbLine1DisplayCharsFromPos
            // 
            resources.ApplyResources(this.txbLine1DisplayCharsFromPos, "txbLine1DisplayCharsFromPos");
            this.txbLine1DisplayCharsFromPos.Name = "txbLine1DisplayCharsFromPos";
            this.txbLine1DisplayCharsFromPos.Leave += new System.EventHandler(this.txbLine1DisplayCharsFromPos_Leave);
            // 
            // pnlLine1Position
            // 
            resources.ApplyResources(this.pnlLine1Position, "pnlLine1Position");
            this.pnlLine1Position.Controls.Add(this.label15);
            this.pnlLine1Position.Name = "pnlLine1Position";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // grbLine1Delim
            // 
            resources.ApplyResources(this.grbLine1Delim, "grbLine1Delim");
            this.grbLine1Delim.Controls.Add(this.tlpLine1Delimiter);
            this.grbLine1Delim.Name = "grbLine1Delim";
            this.grbLine1Delim.TabStop = false;
            this.grbLine1Delim.Tag = "isDELIM";
            // 
            // tlpLine1Delimiter
            // 
            resources.ApplyResources(this.tlpLine1Delimiter, "tlpLine1Delimiter");
            this.tlpLine1Delimiter.Controls.Add(this.pnlLine1Delimiter5, 0, 4);
            this.tlpLine1Delimiter.Controls.Add(this.pnlLine1Delimiter4, 0, 3);
            this.tlpLine1Delimiter.Controls.Add(this.pnlLine1Delimiter3, 0, 2);
            this.tlpLine1Delimiter.Controls.Add(this.pnlLine1Delimiter2, 0, 1);
            this.tlpLine1Delimiter.Controls.Add(this.txbLine1Delim, 1, 0);
            this.tlpLine1Delimiter.Controls.Add(this.txbLine1EndCodeDelim, 1, 1);
            this.tlpLine1Delimiter.Controls.Add(this.txbLine1NrDelimSkip, 1, 2);
            this.tlpLine1Delimiter.Controls.Add(this.txbMaxLenLine1, 1, 4);
            this.tlpLine1Delimiter.Controls.Add(this.txbLine1NrPosSkip, 1, 3);
            this.tlpLine1Delimiter.Controls.Add(this.pnlLine1Delimiter1, 0, 0);
            this.tlpLine1Delimiter.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tlpLine1Delimiter.Name = "tlpLine1Delimiter";
            // 
            // pnlLine1Delimiter5
            // 
            resources.ApplyResources(this.pnlLine1Delimiter5, "pnlLine1Delimiter5");
            this.pnlLine1Delimiter5.Controls.Add(this.label24);
            this.pnlLine1Delimiter5.Name = "pnlLine1Delimiter5";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // pnlLine1Delimiter4
            // 
            resources.ApplyResources(this.pnlLine1Delimiter4, "pnlLine1Delimiter4");
            this.pnlLine1Delimiter4.Controls.Add(this.label11);
            this.pnlLine1Delimiter4.Name = "pnlLine1Delimiter4";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // pnlLine1Delimiter3
            // 
            resources.ApplyResources(this.pnlLine1Delimiter3, "pnlLine1Delimiter3");
            this.pnlLine1Delimiter3.Controls.Add(this.label12);
            this.pnlLine1Delimiter3.Name = "pnlLine1Delimiter3";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // pnlLine1Delimiter2
            // 
            resources.ApplyResources(this.pnlLine1Delimiter2, "pnlLine1Delimiter2");
            this.pnlLine1Delimiter2.Controls.Add(this.label22);
            this.pnlLine1Delimiter2.Name = "pnlLine1Delimiter2";
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // txbLine1Delim
            // 
            resources.ApplyResources(this.txbLine1Delim, "txbLine1Delim");
            this.txbLine1Delim.Name = "txbLine1Delim";
            this.txbLine1Delim.Leave += new System.EventHandler(this.txbLine1Delim_Leave);
            // 
            // txbLine1EndCodeDelim
            // 
            resources.ApplyResources(this.txbLine1EndCodeDelim, "txbLine1EndCodeDelim");
            this.txbLine1EndCodeDelim.Name = "txbLine1EndCodeDelim";
            this.txbLine1EndCodeDelim.Leave += new System.EventHandler(this.txbLine1EndCodeDelim_Leave);
            // 
            // txbLine1NrDelimSkip
            // 
            resources.ApplyResources(this.txbLine1NrDelimSkip, "txbLine1NrDelimSkip");
            this.txbLine1NrDelimSkip.Name = "txbLine1NrDelimSkip";
            this.txbLine1NrDelimSkip.Leave += new System.EventHandler(this.txbLine1NrDelimSkip_Leave);
            // 
            // txbMaxLenLine1
            // 
            resources.ApplyResources(this.txbMaxLenLine1, "txbMaxLenLine1");
            this.txbMaxLenLine1.Name = "txbMaxLenLine1";
            this.txbMaxLenLine1.Leave += new System.EventHandler(this.txbMaxLenLine1_Leave);
            // 
            // txbLine1NrPosSkip
            // 
            resources.ApplyResources(this.txbLine1NrPosSkip, "txbLine1NrPosSkip");
            this.txbLine1NrPosSkip.Name = "txbLine1NrPosSkip";
            this.txbLine1NrPosSkip.Leave += new System.EventHandler(this.txbLine1NrPosSkip_Leave);
            // 
            // pnlLine1Delimiter1
            // 
            resources.ApplyResources(this.pnlLine1Delimiter1, "pnlLine1Delimiter1");
            this.pnlLine1Delimiter1.Controls.Add(this.label10);
            this.pnlLine1Delimiter1.Name = "pnlLine1Delimiter1";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // lblPwrPosinCode
            // 
            resources.ApplyResources(this.lblPwrPosinCode, "lblPwrPosinCode");
            this.lblPwrPosinCode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblPwrPosinCode.Name = "lblPwrPosinCode";
            // 
            // txbSerialCodeName
            // 
            resources.ApplyResources(this.txbSerialCodeName, "txbSerialCodeName");
            this.txbSerialCodeName.Name = "txbSerialCodeName";
            this.toolTip1.SetToolTip(this.txbSerialCodeName, resources.GetString("txbSerialCodeName.ToolTip"));
            // 
            // lblCodeName
            // 
            resources.ApplyResources(this.lblCodeName, "lblCodeName");
            this.lblCodeName.Name = "lblCodeName";
            // 
            // lblSample
            // 
            resources.ApplyResources(this.lblSample, "lblSample");
            this.lblSample.Name = "lblSample";
            // 
            // dgvSampleCode
            // 
            this.dgvSampleCode.AllowUserToAddRows = false;
            this.dgvSampleCode.AllowUserToDeleteRows = false;
            this.dgvSampleCode.AllowUserToResizeColumns = false;
            this.dgvSampleCode.AllowUserToResizeRows = false;
            this.dgvSampleCode.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.tlpCodeDefinition.SetColumnSpan(this.dgvSampleCode, 4);
            this.dgvSampleCode.ContextMenuStrip = this.cxtmnuSampleCode;
            resources.ApplyResources(this.dgvSampleCode, "dgvSampleCode");
            this.dgvSampleCode.Name = "dgvSampleCode";
            this.dgvSampleCode.RowHeadersVisible = false;
            this.dgvSampleCode.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvSampleCode.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvSampleCode.ShowCellToolTips = false;
            this.dgvSampleCode.ShowRowErrors = false;
            this.toolTip1.SetToolTip(this.dgvSampleCode, resources.GetString("dgvSampleCode.ToolTip"));
            this.dgvSampleCode.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dgvSampleCode_KeyUp);
            this.dgvSampleCode.Leave += new System.EventHandler(this.dgvSampleCode_Leave);
            this.dgvSampleCode.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dgvSampleCode_MouseDown);
            // 
            // cxtmnuSampleCode
            // 
            this.cxtmnuSampleCode.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemDONTCARE,
            this.toolStripMenuItemID});
            this.cxtmnuSampleCode.Name = "contextMenuStrip1";
            resources.ApplyResources(this.cxtmnuSampleCode, "cxtmnuSampleCode");
            this.cxtmnuSampleCode.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.cxtmnuSampleCode_ItemClicked);
            // 
            // toolStripMenuItemDONTCARE
            // 
            this.toolStripMenuItemDONTCARE.CheckOnClick = true;
            this.toolStripMenuItemDONTCARE.Name = "toolStripMenuItemDONTCARE";
            resources.ApplyResources(this.toolStripMenuItemDONTCARE, "toolStripMenuItemDONTCARE");
            this.toolStripMenuItemDONTCARE.Tag = "1";
            // 
            // toolStripMenuItemID
            // 
            this.toolStripMenuItemID.Name = "toolStripMenuItemID";
            resources.ApplyResources(this.toolStripMenuItemID, "toolStripMenuItemID");
            this.toolStripMenuItemID.Tag = "2";
            // 
            // tlpMainContentPanel
            // 
            resources.ApplyResources(this.tlpMainContentPanel, "tlpMainContentPanel");
            this.tlpMainContentPanel.Controls.Add(this.tabControl1, 0, 1);
            this.tlpMainContentPanel.Controls.Add(this.grbCodeDefinition, 0, 0);
            this.tlpMainContentPanel.Name = "tlpMainContentPanel";
            // 
            // grbCodeDefinition
            // 
            resources.ApplyResources(this.grbCodeDefinition, "grbCodeDefinition");
            this.grbCodeDefinition.Controls.Add(this.tlpCodeDefinition);
            this.grbCodeDefinition.Name = "grbCodeDefinition";
            this.grbCodeDefinition.TabStop = false;
            // 
            // tlpCodeDefinition
            // 
            resources.ApplyResources(this.tlpCodeDefinition, "tlpCodeDefinition");
            this.tlpCodeDefinition.Controls.Add(this.pnlUnknown, 2, 0);
            this.tlpCodeDefinition.Controls.Add(this.pnlFixID, 2, 1);
            this.tlpCodeDefinition.Controls.Add(this.txbSampleCode, 1, 1);
            this.tlpCodeDefinition.Controls.Add(this.dgvSampleCode, 0, 2);
            this.tlpCodeDefinition.Controls.Add(this.txbSerialCodeName, 1, 0);
            this.tlpCodeDefinition.Controls.Add(this.pnlCodeName, 0, 0);
            this.tlpCodeDefinition.Controls.Add(this.pnlSampleCode, 0, 1);
            this.tlpCodeDefinition.Controls.Add(this.pnlVariableOrDontCare, 3, 0);
            this.tlpCodeDefinition.Controls.Add(this.pnlIdentifier, 3, 1);
            this.tlpCodeDefinition.Name = "tlpCodeDefinition";
            // 
            // pnlUnknown
            // 
            resources.ApplyResources(this.pnlUnknown, "pnlUnknown");
            this.pnlUnknown.BackColor = System.Drawing.Color.White;
            this.pnlUnknown.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlUnknown.Name = "pnlUnknown";
            this.pnlUnknown.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pnlUnknown_MouseClick);
            // 
            // pnlFixID
            // 
            resources.ApplyResources(this.pnlFixID, "pnlFixID");
            this.pnlFixID.BackColor = System.Drawing.Color.LightGray;
            this.pnlFixID.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlFixID.Name = "pnlFixID";
            this.pnlFixID.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pnlFixID_MouseClick);
            // 
            // pnlCodeName
            // 
            resources.ApplyResources(this.pnlCodeName, "pnlCodeName");
            this.pnlCodeName.Controls.Add(this.lblCodeName);
            this.pnlCodeName.Name = "pnlCodeName";
            // 
            // pnlSampleCode
            // 
            resources.ApplyResources(this.pnlSampleCode, "pnlSampleCode");
            this.pnlSampleCode.Controls.Add(this.lblSample);
            this.pnlSampleCode.Name = "pnlSampleCode";
            // 
            // pnlVariableOrDontCare
            // 
            resources.ApplyResources(this.pnlVariableOrDontCare, "pnlVariableOrDontCare");
            this.pnlVariableOrDontCare.Controls.Add(this.lblVAR);
            this.pnlVariableOrDontCare.Name = "pnlVariableOrDontCare";
            // 
            // lblVAR
            // 
            resources.ApplyResources(this.lblVAR, "lblVAR");
            this.lblVAR.Name = "lblVAR";
            // 
            // pnlIdentifier
            // 
            resources.ApplyResources(this.pnlIdentifier, "pnlIdentifier");
            this.pnlIdentifier.Controls.Add(this.lblFIXID);
            this.pnlIdentifier.Name = "pnlIdentifier";
            // 
            // lblFIXID
            // 
            resources.ApplyResources(this.lblFIXID, "lblFIXID");
            this.lblFIXID.Name = "lblFIXID";
            // 
            // pnlOKCancel
            // 
            resources.ApplyResources(this.pnlOKCancel, "pnlOKCancel");
            this.pnlOKCancel.CancelVisible = true;
            this.pnlOKCancel.Name = "pnlOKCancel";
            this.pnlOKCancel.OKButtonText = "OK";
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle5;
            this.dataGridViewTextBoxColumn3.FillWeight = 80.67834F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            this.dataGridViewTextBoxColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dataGridViewTextBoxColumn4.DefaultCellStyle = dataGridViewCellStyle6;
            this.dataGridViewTextBoxColumn4.FillWeight = 117.9921F;
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // FrmRcvCodeDetails
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlpMainContentPanel);
            this.Controls.Add(this.pnlOKCancel);
            this.MinimizeBox = false;
            this.Name = "FrmRcvCodeDetails";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmRcvCodeDetails_FormClosing);
            this.tbpLine2.ResumeLayout(false);
            this.tlpLine2.ResumeLayout(false);
            this.tlpLine2.PerformLayout();
            this.grbLine2StraightForward.ResumeLayout(false);
            this.grbLine2StraightForward.PerformLayout();
            this.tlpLine2Characters.ResumeLayout(false);
            this.tlpLine2Characters.PerformLayout();
            this.pnlLine2Characters.ResumeLayout(false);
            this.pnlLine2Characters.PerformLayout();
            this.grbLine2Protocol.ResumeLayout(false);
            this.grbLine2Protocol.PerformLayout();
            this.tlpLine2Protocol.ResumeLayout(false);
            this.tlpLine2Protocol.PerformLayout();
            this.pnlLine2Protocol.ResumeLayout(false);
            this.pnlLine2Protocol.PerformLayout();
            this.grbLine2Delim.ResumeLayout(false);
            this.grbLine2Delim.PerformLayout();
            this.tlpLine2Delimiter.ResumeLayout(false);
            this.tlpLine2Delimiter.PerformLayout();
            this.pnlLine2Delimiter5.ResumeLayout(false);
            this.pnlLine2Delimiter5.PerformLayout();
            this.pnlLine2Delimiter1.ResumeLayout(false);
            this.pnlLine2Delimiter1.PerformLayout();
            this.pnlLine2Delimiter2.ResumeLayout(false);
            this.pnlLine2Delimiter2.PerformLayout();
            this.pnlLine2Delimiter3.ResumeLayout(false);
            this.pnlLine2Delimiter3.PerformLayout();
            this.pnlLine2Delimiter4.ResumeLayout(false);
            this.pnlLine2Delimiter4.PerformLayout();
            this.grbLine2Pos.ResumeLayout(false);
            this.grbLine2Pos.PerformLayout();
            this.tlpLine2Position.ResumeLayout(false);
            this.tlpLine2Position.PerformLayout();
            this.pnlLine2Position.ResumeLayout(false);
            this.pnlLine2Position.PerformLayout();
            this.tbpSrc.ResumeLayout(false);
            this.tbpSrc.PerformLayout();
            this.tlpSource.ResumeLayout(false);
            this.tlpSource.PerformLayout();
            this.grbSrcDelim.ResumeLayout(false);
            this.grbSrcDelim.PerformLayout();
            this.tlpSourceDelimiter.ResumeLayout(false);
            this.tlpSourceDelimiter.PerformLayout();
            this.pnlSourceDelimiter1.ResumeLayout(false);
            this.pnlSourceDelimiter1.PerformLayout();
            this.pnlSourceDelimiter2.ResumeLayout(false);
            this.pnlSourceDelimiter2.PerformLayout();
            this.pnlSourceDelimiter3.ResumeLayout(false);
            this.pnlSourceDelimiter3.PerformLayout();
            this.pnlSourceDelimiter4.ResumeLayout(false);
            this.pnlSourceDelimiter4.PerformLayout();
            this.pnlSourceDelimiter5.ResumeLayout(false);
            this.pnlSourceDelimiter5.PerformLayout();
            this.grbSrcPos.ResumeLayout(false);
            this.grbSrcPos.PerformLayout();
            this.tlpSourcePosition.ResumeLayout(false);
            this.tlpSourcePosition.PerformLayout();
            this.pnlSourcePosition.ResumeLayout(false);
            this.pnlSourcePosition.PerformLayout();
            this.grbSrcValues.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvSrcSignatures)).EndInit();
            this.grbSourceProtocol.ResumeLayout(false);
            this.grbSourceProtocol.PerformLayout();
            this.tlpProtocolSource.ResumeLayout(false);
            this.tlpProtocolSource.PerformLayout();
            this.pnlProtocolSource.ResumeLayout(false);
            this.pnlProtocolSource.PerformLayout();
            this.grbSrcSinglePos.ResumeLayout(false);
            this.grbSrcSinglePos.PerformLayout();
            this.tlpSrcSinglePos.ResumeLayout(false);
            this.tlpSrcSinglePos.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.tbpZone.ResumeLayout(false);
            this.tlpZone.ResumeLayout(false);
            this.tlpZone.PerformLayout();
            this.grbZoneProtocol.ResumeLayout(false);
            this.grbZoneProtocol.PerformLayout();
            this.tlpZoneProtocol.ResumeLayout(false);
            this.tlpZoneProtocol.PerformLayout();
            this.pnlZoneProtocol.ResumeLayout(false);
            this.pnlZoneProtocol.PerformLayout();
            this.grbZoneDelim.ResumeLayout(false);
            this.grbZoneDelim.PerformLayout();
            this.tlpZoneDelimiter.ResumeLayout(false);
            this.tlpZoneDelimiter.PerformLayout();
            this.pnlZoneDelimiter1.ResumeLayout(false);
            this.pnlZoneDelimiter1.PerformLayout();
            this.pnlZoneDelimiter2.ResumeLayout(false);
            this.pnlZoneDelimiter2.PerformLayout();
            this.pnlZoneDelimiter3.ResumeLayout(false);
            this.pnlZoneDelimiter3.PerformLayout();
            this.pnlZoneDelimiter4.ResumeLayout(false);
            this.pnlZoneDelimiter4.PerformLayout();
            this.pnlZoneDelimiter5.ResumeLayout(false);
            this.pnlZoneDelimiter5.PerformLayout();
            this.grbZoneValues.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvZoneSignatures)).EndInit();
            this.grbZonePos.ResumeLayout(false);
            this.grbZonePos.PerformLayout();
            this.tlpZonePositionInfo.ResumeLayout(false);
            this.tlpZonePositionInfo.PerformLayout();
            this.pnlZonePositionInfo1.ResumeLayout(false);
            this.pnlZonePositionInfo1.PerformLayout();
            this.grbZoneSinglePos.ResumeLayout(false);
            this.grbZoneSinglePos.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tbpPwr.ResumeLayout(false);
            this.tbpPwr.PerformLayout();
            this.tlpPower.ResumeLayout(false);
            this.tlpPower.PerformLayout();
            this.grbPwrFix.ResumeLayout(false);
            this.grbPwrFix.PerformLayout();
            this.tlpPowerValue.ResumeLayout(false);
            this.tlpPowerValue.PerformLayout();
            this.pnlPowerValue.ResumeLayout(false);
            this.pnlPowerValue.PerformLayout();
            this.grbPwrPos.ResumeLayout(false);
            this.grbPwrPos.PerformLayout();
            this.tlpPowerPosition.ResumeLayout(false);
            this.tlpPowerPosition.PerformLayout();
            this.pnlPowerPosition.ResumeLayout(false);
            this.pnlPowerPosition.PerformLayout();
            this.grbPwrDelim.ResumeLayout(false);
            this.grbPwrDelim.PerformLayout();
            this.tlpPowerDelimiter.ResumeLayout(false);
            this.tlpPowerDelimiter.PerformLayout();
            this.pnlPowerDelimiter5.ResumeLayout(false);
            this.pnlPowerDelimiter5.PerformLayout();
            this.pnlPowerDelimiter4.ResumeLayout(false);
            this.pnlPowerDelimiter4.PerformLayout();
            this.pnlPowerDelimiter3.ResumeLayout(false);
            this.pnlPowerDelimiter3.PerformLayout();
            this.pnlPowerDelimiter2.ResumeLayout(false);
            this.pnlPowerDelimiter2.PerformLayout();
            this.pnlPowerDelimiter1.ResumeLayout(false);
            this.pnlPowerDelimiter1.PerformLayout();
            this.grbProtocolPower.ResumeLayout(false);
            this.grbProtocolPower.PerformLayout();
            this.tlpProtocolPower.ResumeLayout(false);
            this.tlpProtocolPower.PerformLayout();
            this.pnlProtocolPower.ResumeLayout(false);
            this.pnlProtocolPower.PerformLayout();
            this.grbPowerConfig.ResumeLayout(false);
            this.grbPowerConfig.PerformLayout();
            this.tlpPowerValues.ResumeLayout(false);
            this.tlpPowerValues.PerformLayout();
            this.pnlPowerValues1.ResumeLayout(false);
            this.pnlPowerValues1.PerformLayout();
            this.pnlPowerValues2.ResumeLayout(false);
            this.pnlPowerValues2.PerformLayout();
            this.tbpVol.ResumeLayout(false);
            this.tlpVolume.ResumeLayout(false);
            this.tlpVolume.PerformLayout();
            this.grbVolPosinCode.ResumeLayout(false);
            this.grbVolPosinCode.PerformLayout();
            this.tlpVolumePosition.ResumeLayout(false);
            this.tlpVolumePosition.PerformLayout();
            this.pnlVolumePosition.ResumeLayout(false);
            this.pnlVolumePosition.PerformLayout();
            this.grbVolFix.ResumeLayout(false);
            this.grbVolFix.PerformLayout();
            this.tlpVolumeLevel.ResumeLayout(false);
            this.tlpVolumeLevel.PerformLayout();
            this.pnlVolumeLevel.ResumeLayout(false);
            this.pnlVolumeLevel.PerformLayout();
            this.grbProtocolVolume.ResumeLayout(false);
            this.grbProtocolVolume.PerformLayout();
            this.tlpVolumeProtocol.ResumeLayout(false);
            this.tlpVolumeProtocol.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.grbVolDelim.ResumeLayout(false);
            this.grbVolDelim.PerformLayout();
            this.tlpVolumeDelimiter.ResumeLayout(false);
            this.tlpVolumeDelimiter.PerformLayout();
            this.pnlVolumeDelimiter5.ResumeLayout(false);
            this.pnlVolumeDelimiter5.PerformLayout();
            this.pnlVolumeDelimiter4.ResumeLayout(false);
            this.pnlVolumeDelimiter4.PerformLayout();
            this.pnlVolumeDelimiter3.ResumeLayout(false);
            this.pnlVolumeDelimiter3.PerformLayout();
            this.pnlVolumeDelimiter2.ResumeLayout(false);
            this.pnlVolumeDelimiter2.PerformLayout();
            this.pnlVolumeDelimiter1.ResumeLayout(false);
            this.pnlVolumeDelimiter1.PerformLayout();
            this.grbVolumeConfig.ResumeLayout(false);
            this.grbVolumeConfig.PerformLayout();
            this.tlpVolumeRange.ResumeLayout(false);
            this.tlpVolumeRange.PerformLayout();
            this.pnlVolumeMaximum.ResumeLayout(false);
            this.pnlVolumeMaximum.PerformLayout();
            this.pnlVolumeMinimum.ResumeLayout(false);
            this.pnlVolumeMinimum.PerformLayout();
            this.tbpLine1.ResumeLayout(false);
            this.tlpLine1.ResumeLayout(false);
            this.tlpLine1.PerformLayout();
            this.grbLine1StraightForward.ResumeLayout(false);
            this.grbLine1StraightForward.PerformLayout();
            this.tlpLine1Characters.ResumeLayout(false);
            this.tlpLine1Characters.PerformLayout();
            this.pnlLine1Characters.ResumeLayout(false);
            this.pnlLine1Characters.PerformLayout();
            this.grbLine1Protocol.ResumeLayout(false);
            this.grbLine1Protocol.PerformLayout();
            this.tlpLine1Protocol.ResumeLayout(false);
            this.tlpLine1Protocol.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.grbLine1Pos.ResumeLayout(false);
            this.grbLine1Pos.PerformLayout();
            this.tlpLine1Position.ResumeLayout(false);
            this.tlpLine1Position.PerformLayout();
            this.pnlLine1Position.ResumeLayout(false);
            this.pnlLine1Position.PerformLayout();
            this.grbLine1Delim.ResumeLayout(false);
            this.grbLine1Delim.PerformLayout();
            this.tlpLine1Delimiter.ResumeLayout(false);
            this.tlpLine1Delimiter.PerformLayout();
            this.pnlLine1Delimiter5.ResumeLayout(false);
            this.pnlLine1Delimiter5.PerformLayout();
            this.pnlLine1Delimiter4.ResumeLayout(false);
            this.pnlLine1Delimiter4.PerformLayout();
            this.pnlLine1Delimiter3.ResumeLayout(false);
            this.pnlLine1Delimiter3.PerformLayout();
            this.pnlLine1Delimiter2.ResumeLayout(false);
            this.pnlLine1Delimiter2.PerformLayout();
            this.pnlLine1Delimiter1.ResumeLayout(false);
            this.pnlLine1Delimiter1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSampleCode)).EndInit();
            this.cxtmnuSampleCode.ResumeLayout(false);
            this.tlpMainContentPanel.ResumeLayout(false);
            this.tlpMainContentPanel.PerformLayout();
            this.grbCodeDefinition.ResumeLayout(false);
            this.grbCodeDefinition.PerformLayout();
            this.tlpCodeDefinition.ResumeLayout(false);
            this.tlpCodeDefinition.PerformLayout();
            this.pnlCodeName.ResumeLayout(false);
            this.pnlCodeName.PerformLayout();
            this.pnlSampleCode.ResumeLayout(false);
            this.pnlSampleCode.PerformLayout();
            this.pnlVariableOrDontCare.ResumeLayout(false);
            this.pnlVariableOrDontCare.PerformLayout();
            this.pnlIdentifier.ResumeLayout(false);
            this.pnlIdentifier.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
