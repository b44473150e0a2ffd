/*
 * A WinForms panel that shows and edits a TTPowerFetDimmer's lamp type, curve type, leading or
 * trailing edge and minimum dim level. The constructor fills both combo boxes from the workspace's
 * lamp and curve type services. Assigning a dimmer then copies its values into the controls, and
 * control events write user changes back into that dimmer. Three skip flags mute those write-back
 * handlers while the code itself moves controls. Picking a lamp type copies that lamp's preset
 * curve, edge and minimum level into the dimmer and may lock the curve and edge controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.prosoft.Extensions;
using be.cyladex.prosoft.forms.IInterfaces;

namespace be.cyladex.prosoft.forms.gui.OutputOptions
{
    [OutputOptions(typeof(TTPowerFetDimmer), true)]
    public partial class DefaultPowerFetDimmerOptions : UserControl, TTInterfaceScreenPart
    {
        private TTPowerFetDimmer _powerFetDimmer;
        private MinDimLevelSupport _minimumDimLevelSupportType;
        /// <summary>
        /// Supplies the curve icons that cmbAdvCurveType_DrawItem loads by key; until
        /// SetPictureResource is called it is null.
        /// </summary>
        private ResourceManager PictureResource { get; set; }

        public Interface TTinterface { get; set; }
		/// <summary>
		/// The setter accepts only a TTPowerFetDimmer instance; anything else, null included, fails
		/// the type test and throws InvalidCastException.
		/// </summary>
		public object DataModel 
		{
			get
			{
				return PowerFetDimmer;
			}
			set
			{
				if (value is TTPowerFetDimmer)
					PowerFetDimmer = (TTPowerFetDimmer) value;
				else
					throw new InvalidCastException(String.Format("Data model must by an instance of {0}", "TTPowerFetDimmer"));
			}
		}
        /// <summary>
        /// Only a real change pushes the new type to nudMinDimLevel; the numeric value already
        /// shown is not re-read from the dimmer here.
        /// </summary>
        private MinDimLevelSupport MinimumDimLevelSupportType
        {
            get { return _minimumDimLevelSupportType; }
            set
            {
                if (value == _minimumDimLevelSupportType)
                    return;

                _minimumDimLevelSupportType = value;
                OnMinimumDimLevelSupportTypeChanged();
            }
        }

        /// <summary>
        /// Assigning the dimmer already held returns early, so the controls are not reloaded from
        /// it.
        /// </summary>
        public TTPowerFetDimmer PowerFetDimmer
        {
            get { return _powerFetDimmer; }
            set
            {
                if (value == _powerFetDimmer)
                    return;

                BeforePowerFetDimmerChange();
                _powerFetDimmer = value;
                AfterPowerFetDimmerChange();
            }
        }

        /// <summary>
        /// Both lists are filled before any dimmer arrives so AfterPowerFetDimmerChange can find
        /// matching items; the last call pushes the default support type to the numeric box.
        /// </summary>
        public DefaultPowerFetDimmerOptions()
        {
            InitializeComponent();
            FillCmbLampTypes();
            FillCmbCurveTypes();
            OnMinimumDimLevelSupportTypeChanged();
        }

        public void OnActivation(params object[] paramaterObject)
        {

        }

        /// <summary>
        /// Loads the controls from the dimmer: lamp and curve are matched by Id among the combo
        /// items, the edge sets a radio button, and the lamp's settings decide which controls are
        /// enabled.
        /// </summary>
        private void AfterPowerFetDimmerChange()
        {
            if (PowerFetDimmer == null)
                return;

            try
            {
                // Without these flags, selecting items below would fire the handlers and write
                // values back; a lamp selection would even overwrite the dimmer's curve, edge and
                // level with the lamp presets.
                skipLampChange = true;
                skipEdgeChange = true;
                skipCurveChange = true;

                // select lamp type
                if (PowerFetDimmer.LampTypeId > 0)
                    cmbLampType.SelectedItem = (CmbObject)cmbLampType.Items.OfType<ResourceCmbObjectT<LampType>>().FirstOrDefault(x => x.DataObject.Id == PowerFetDimmer.LampTypeId);
                else 
                    cmbLampType.SelectedItem = null;

                // select curve type
                if (PowerFetDimmer.CurveType != null)
                    cmbAdvCurveType.SelectedItem = (CmbObject)cmbAdvCurveType.Items.OfType<ResourceCmbObjectT<CurveType>>().FirstOrDefault(x => x.DataObject.Id == PowerFetDimmer.CurveType.Id);
                else
                    cmbAdvCurveType.SelectedItem = null;
                
                // edge type
                if (PowerFetDimmer.EdgeType == EdgeType.Undifined )
                {
                    rbLeadingEdge.Checked = false;
                    rbTrailingEdge.Checked = false;
                }
                else if (PowerFetDimmer.EdgeType == EdgeType.LeadingEdge)
                    rbLeadingEdge.Checked = true;
                else if (PowerFetDimmer.EdgeType == EdgeType.TrailingEdg)
                    rbTrailingEdge.Checked = true;

                // Enabled states change only when the selected lamp has settings; otherwise they
                // keep whatever they were.
                if (cmbLampType.SelectedItem != null)
                {
                    var selectedLampType = cmbLampType.SelectedItem as ResourceCmbObjectT<LampType>;
                    if (selectedLampType != null)
                    {
                        if (selectedLampType.DataObject != null
                            && selectedLampType.DataObject.LampTypeSettings != null)
                        {
                            if (selectedLampType.DataObject.LampTypeSettings.IsCurveTypeFixed)
                                cmbAdvCurveType.Enabled = false;
                            else
                                cmbAdvCurveType.Enabled = true;


                            if (selectedLampType.DataObject.LampTypeSettings.IsEdgeTypeFixed)
                            {
                                rbLeadingEdge.Enabled = false;
                                rbTrailingEdge.Enabled = false;
                            }
                            else
                            {
                                rbLeadingEdge.Enabled = true;
                                rbTrailingEdge.Enabled = true;
                            }
                        }
                    }
                }

            }
            finally
            {
                // The flags are cleared before the default-lamp fallback, so a dimmer with
                // LampTypeId 0 or an Id not in the list gets the default lamp selected through the
                // live handler, which writes that lamp's presets into the dimmer.
                skipCurveChange = false;
                skipEdgeChange = false;
                skipLampChange = false;
            }

            // select default lamp type
            if (cmbLampType.SelectedItem == null)
                cmbLampType.SelectedItem =
                    (CmbObject)cmbLampType.Items.OfType<ResourceCmbObjectT<LampType>>().FirstOrDefault(x => x.DataObject.IsDefault);

            // Set last and not guarded by a flag, so nudMinDimLevel_ValueChanged writes the value
            // straight back through SetMinimumDimValueInVolt.
            nudMinDimLevel.Value = PowerFetDimmer.GetMinimumDimValue(MinimumDimLevelSupportType);
        }

        private void BeforePowerFetDimmerChange()
        {

        }

        /// <summary>
        /// Each item's index is its position in the service's list, not the lamp Id; selections are
        /// matched by DataObject.Id elsewhere.
        /// </summary>
        private void FillCmbLampTypes()
        {
            cmbLampType.ClearItems();
            var index = 0;
            foreach (LampType lampType in WorkspaceContext.Current.DoipTableManager.LampTypeService.GetLampTypes())
            {
                cmbLampType.Items.Add(new ResourceCmbObjectT<LampType>(index, lampType.Description, lampType,
                    WorkspaceContext.Current.TranslationResourceService));
                index++;
            }
        }


        /// <summary>
        /// Items are sorted by Order before indexing, so index 0 is the lowest Order, not the
        /// lowest Id.
        /// </summary>
        private void FillCmbCurveTypes()
        {
            cmbAdvCurveType.Items.Clear();
            var index = 0;
            foreach (CurveType curveType in WorkspaceContext.Current.DoipTableManager.CurveTypeService.GetCurveTypes().OrderBy(x => x.Order))
            {
                cmbAdvCurveType.Items.Add(new ResourceCmbObjectT<CurveType>(index, curveType.Description, curveType, WorkspaceContext.Current.TranslationResourceService));
                index++;
            }
        }

        /// <summary>
        /// Decides how minimum dim values are converted between the dimmer and the volt box.
        /// </summary>
        public void SetMinDimLevelSupportType(MinDimLevelSupport minimumDimLevelSupportType)
        {
            MinimumDimLevelSupportType = minimumDimLevelSupportType;
        }

        public void SetPictureResource(ResourceManager pictureResourceManager)
        {
            PictureResource = pictureResourceManager;
        }
        /// <summary>
        /// Draws each curve item as a square icon with the item's height at the left, followed by
        /// its text. With bounds X 0 and height 16, the icon fills 0 to 16 and the text starts at X
        /// 16. Any exception, such as a null PictureResource, is swallowed, leaving only the
        /// background and focus rectangle.
        /// </summary>
        private void cmbAdvCurveType_DrawItem(object sender, DrawItemEventArgs ea)
        {
            ea.DrawBackground();
            ea.DrawFocusRectangle();

            try
            {
                if (ea.Index != -1)
                {
                    ResourceCmbObjectT<CurveType> c = cmbAdvCurveType.Items[ea.Index] as ResourceCmbObjectT<CurveType>;
                    if (c == null)
                        return;
                    CurveType ct = c.DataObject;
                    if (ct == null)
                        return;

                    // The key is "curvetype" plus the Id, so curve Id 3 looks up "curvetype3".
                    ea.Graphics.DrawImage(
                        (Image)PictureResource.GetObject("curvetype" + ct.Id),
                        ea.Bounds.X, ea.Bounds.Y, ea.Bounds.Height, ea.Bounds.Height);

                    ea.Graphics.DrawString(c.ToString(), this.Font, Brushes.Black,
                        new RectangleF(ea.Bounds.X + ea.Bounds.Height, ea.Bounds.Y, ea.Bounds.Width, ea.Bounds.Height));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each flag, while true, makes its matching handler return without touching the dimmer.
        /// </summary>
        private bool skipEdgeChange = false;
        private bool skipCurveChange = false;
        private bool skipLampChange = false;

        /// <summary>
        /// Writes the chosen curve into the dimmer unless a skip flag is set or the item has no
        /// curve.
        /// </summary>
        private void cmbAdvCurveType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (skipCurveChange)
                return;

            ResourceCmbObjectT<CurveType> c = cmbAdvCurveType.SelectedItem as ResourceCmbObjectT<CurveType>;
            if (c == null)
                return;
            CurveType ct = c.DataObject;
            if (ct == null)
                return;
            PowerFetDimmer.CurveType = ct;
        }

        /// <summary>
        /// Applies the chosen lamp's presets to the dimmer, then syncs the controls. The edge and
        /// curve flags stop those syncing steps from writing back again; the finally block clears
        /// them even on failure.
        /// </summary>
        private void cmbLampType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (skipLampChange)
                return;

            var c = cmbLampType.SelectedItem as ResourceCmbObjectT<LampType>;
            if (c == null)
                return;
            LampType l = c.DataObject;
            if (l == null)
                return;

            skipEdgeChange = true;
            skipCurveChange = true;

            try
            {
                PowerFetDimmer.LampTypeId = l.Id;
                PowerFetDimmer.CurveType = l.LampTypeSettings.CurveType;
                // The stored Id is cast directly to EdgeType.
                PowerFetDimmer.EdgeType = (EdgeType) l.LampTypeSettings.EdgeTypeId;
                PowerFetDimmer.MinimumDimLevel = l.LampTypeSettings.MinimumDimLevel;

                // This fires nudMinDimLevel_ValueChanged, which stores the value again in volts.
                nudMinDimLevel.Value = PowerFetDimmer.GetMinimumDimValue(MinimumDimLevelSupportType);

                // The curve is matched by Id so the combo shows the preset just applied.
                cmbAdvCurveType.SelectedItem = cmbAdvCurveType.Items.OfType<ResourceCmbObjectT<CurveType>>()
                        .FirstOrDefault(x => x.DataObject.Id == PowerFetDimmer.CurveType.Id);

                // edge type
                if (PowerFetDimmer.EdgeType == EdgeType.LeadingEdge)
                    rbLeadingEdge.Checked = true;
                else if (PowerFetDimmer.EdgeType == EdgeType.TrailingEdg)
                    rbTrailingEdge.Checked = true;

                // A lamp with a fixed curve locks the curve list; the edge radios follow the same
                // rule below.
                if (l.LampTypeSettings.IsCurveTypeFixed)
                    cmbAdvCurveType.Enabled = false;
                else
                    cmbAdvCurveType.Enabled = true;



                if (l.LampTypeSettings.IsEdgeTypeFixed)
                {
                    rbLeadingEdge.Enabled = false;
                    rbTrailingEdge.Enabled = false;
                }
                else
                {
                    rbLeadingEdge.Enabled = true;
                    rbTrailingEdge.Enabled = true;
                }

            }
            finally
            {
                skipEdgeChange = false;
                skipCurveChange = false;
            }

        }

        /// <summary>
        /// Not guarded by a skip flag, so it runs for programmatic sets as well as user edits.
        /// </summary>
        private void nudMinDimLevel_ValueChanged(object sender, EventArgs e)
        {
            PowerFetDimmer.SetMinimumDimValueInVolt(nudMinDimLevel.Value, MinimumDimLevelSupportType);
        }

        /// <summary>
        /// Keeps the label's visibility in step with the numeric box.
        /// </summary>
        private void nudMinDimLevel_VisibleChanged(object sender, EventArgs e)
        {
            lblMinDimLevel.Visible = nudMinDimLevel.Visible;
        }

        private void OnMinimumDimLevelSupportTypeChanged()
        {
            nudMinDimLevel.SetMinimumDimLevelType(MinimumDimLevelSupportType);
        }

        /// <summary>
        /// A radio group fires this for both the button being checked and the one being cleared;
        /// only the checked one updates the dimmer.
        /// </summary>
        private void rbLeadingEdge_CheckedChanged(object sender, EventArgs e)
        {
            if (skipEdgeChange)
                return;
            if (!rbLeadingEdge.Checked)
                return;
            PowerFetDimmer.EdgeType = EdgeType.LeadingEdge;
        }

        /// <summary>
        /// Mirrors rbLeadingEdge_CheckedChanged for the trailing edge.
        /// </summary>
        private void rbTrailingEdge_CheckedChanged(object sender, EventArgs e)
        {
            if (skipEdgeChange)
                return;
            if (!rbTrailingEdge.Checked)
                return;
            PowerFetDimmer.EdgeType = EdgeType.TrailingEdg;
        }
    }
}
