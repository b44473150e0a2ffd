/*
 * Commits the input-interface edit form when OK is pressed. An IP interface without an address
 * stops the commit, except for the TC2 and KNX_MCA kinds. Otherwise the interface is written into
 * the workspace DOIP table: it is added, moved to a new key, or put back under its key. Edited
 * zone collections are then copied in, the list form is refilled and marked unsaved, and the Opus
 * table and SIP credentials are stored where the interface supports them.
 */
using System;
using System.Windows.Forms;
using NBTTABLE;
using OpusTable;
using OpusTable.Generator.Extensions;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.prosoft.usercontrols;

namespace be.cyladex.prosoft.forms
{
	using Interfaces = global::be.cyladex.nbtbase.constants.Interfaces;
    public partial class FormInputDef : Form
    {
        private bool HandleOK()
        {
            // Set when the interface is added or re-keyed, so the grid refill below can select its
            // row by key.
            var bNew = false;
            if (InputInterface.IsIPInterface())
            {
                if ((int) InputInterface.Kind != (int)Interfaces.TC2 &&
                    (int) InputInterface.Kind != (int)Interfaces.KNX_MCA &&
                    string.IsNullOrEmpty(InputInterface.Address.IpAddress.Trim()))
                {
                    // Returning false here leaves the table untouched, since nothing has been
                    // written yet.
                    MessageBox.Show(RsmInt.GetString("msbText7"), @"CYLADEX " + RsmPro.GetString("Domotic_System"));
                    return false;
                }
            }

            if (mInputType != DefForm.ZONES && mInputType != DefForm.ZONESETS)
                CheckFunctionSets();

            InputInterface.CheckRemoveExtraFunctions();

            if (mNewII)
            {
                // A new interface is keyed by its address hash, and OldKey then holds that key for
                // the lookups further down.
                OldKey = InputInterface.Address.GetHashCode();
                WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces.Add(OldKey, InputInterface);
                InputInterface.AddExtraInterfaces(WorkspaceContext.Current.DoipTableManager.DoipTable);
                bNew = true;
            }


            // The motion sub-interface is fetched from the table by OldKey, so for a new interface
            // it must follow the Add above.
            if (InputInterface.GetKind() == (int)Interfaces.AURUS_SENSE)
            {
                AURUS_Motion_Detector1.ConfirmData(
                    ((AURUS_SENSE_Interface)
                        WorkspaceContext.Current.DoipTableManager.DoipTable.GetInputInterface(OldKey)).MotionInterface);
            }
            else if (InputInterface.GetKind() == (int)Interfaces.CEILING_SENSOR)
            {
                AURUS_Motion_Detector1.ConfirmData(
                    ((CEILING_SENSOR_Interface)
                        WorkspaceContext.Current.DoipTableManager.DoipTable.GetInputInterface(OldKey)).
                        MotionInterface);
            }


            // On an address change, the entry under OldKey is first replaced with the edited
            // object. ChangeAddresForInputInterface is then given the old and new keys, and the
            // grid refill selects mKey.
            if (mKey != OldKey)
            {
                WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[OldKey] = InputInterface;
                WorkspaceContext.Current.DoipTableManager.DoipTable.ChangeAddresForInputInterface(OldKey, mKey);
                bNew = true;
            }
            else if (!mNewII)
                WorkspaceContext.Current.DoipTableManager.DoipTable.InputInterfaces[mKey] = InputInterface;

            // A null zone collection means this form did not load or edit it, so the table keeps
            // its current one.
            if (audiozones != null)
                WorkspaceContext.Current.DoipTableManager.DoipTable.audiozones = audiozones;
            if (sensorzones != null)
                WorkspaceContext.Current.DoipTableManager.DoipTable.Sensors = sensorzones;
            if (seczones != null)
                WorkspaceContext.Current.DoipTableManager.DoipTable.seczones = seczones;

            if (bNew)
                _formList.FillDataGrid(mKey);
            else
                _formList.FillDataGrid();

            // Flags the workspace as unsaved after every successful commit.
            _formList.FrmMain.SetSaved(false);

            if (InputInterface is OpusInterface<OpusTable.OpusTable>)
            {
                // Room order and each room's function order are restored before the edited table
                // is attached to the interface. DoorBellCamera is taken from the Index of the
                // selected bell push-button item.
                _opusTable.RestoreOrderOfRoom().Rooms.ForEach(x => x.RestoreOrderOfFunctions());

                ((OpusInterface<OpusTable.OpusTable>) InputInterface).OpusTable = _opusTable;
                ((OpusInterface<OpusTable.OpusTable>) InputInterface).OpusTable.DoorBellCamera =
                    ((CmbObject) cmbBellPushButton.SelectedItem).Index;
            }

            // The SIP settings are read for every interface, but they are applied only when the
            // interface exposes a table that accepts SIP credentials.
            var opusSipSettings = opusSipSettingsControl.getOpusSipSettings();
            if (InputInterface is IDummyOpusInterface<ISipCredentials>)
            {
                ((IDummyOpusInterface<ISipCredentials>) InputInterface).GetTable()
                    .SetSipCredentials(new SipCredentials
                    {
                        HostName = opusSipSettings.SipServer,
                        Port = opusSipSettings.PortId,
                        UserName = opusSipSettings.UserId,
                        Password = opusSipSettings.Password,
                        UseSipVideoStream = opusSipSettings.IsSipVideoEnabled
                    });
            }
            return true;
        }
     
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // When disposing is false, only the base class is disposed and the designer components
            // are left alone.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
