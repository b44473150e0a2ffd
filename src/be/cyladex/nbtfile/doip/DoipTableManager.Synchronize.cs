/*
 * Brings loaded table data into line with lookup services and across related entries. It swaps FET
 * dimmer curve types for service instances, fills in default heating and cooling types, and flags
 * DALI dimmers that back RGB or tunable-white functions before setting their ballast types. It
 * copies preset names from one audio source to the others and passes UUID copying on for AV
 * interfaces. Preset copying shares the _ignorePresetChangeEvents flag, so a call made while a
 * copy is running returns at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Permissions;

using be.cyladex.guitable;
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtfile.doip.interfaces.audio;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.oledtable;
using System.Reactive.Linq;
using be.cyladex.dalitable.dalitable;

namespace be.cyladex.nbtfile.doip
{
    public partial class DoipTableManager : IDoipTableManager, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Collects every dimmer on every output interface that is a TTPowerFetDimmer with a curve
        /// type set. ToList fills the list before any curve type is reassigned.
        /// </summary>
        private void SetCurveTypes()
        {
            var fetDimmerFunctions =
                DoipTable.ointerfaces
                    .SelectMany(x => x.Value.mDimmers, (outputInterface, output) => new { outputInterface, output })
                    .Select(a => new { a.output, fetDimmer = a.output.Value as TTPowerFetDimmer })
                    .Where(a => a.fetDimmer != null).Where(a => a.fetDimmer.CurveType != null)
                    .Select(a => a.fetDimmer).ToList();

            foreach (var fetDimmer in fetDimmerFunctions)
            {
                var curveType = CurveTypeService.GetCurveType(fetDimmer.CurveType.Id);
                // A curve id the service does not know leaves the loaded curve object in place.
                if (curveType == null) continue;
                fetDimmer.CurveType = curveType;
            }
        }

        /// <summary>
        /// Only null values are filled, each with the first type marked IsDefault. If no type is
        /// marked, the value stays null.
        /// </summary>
        private void SetDefaultCoolHeatingMode()
        {
            if (_doipTable.GlbVar.verwarming == null)
                _doipTable.GlbVar.verwarming =
                    HeatingSystemTypeService.GetHeatingSystemTypes().FirstOrDefault(x => x.IsDefault);

            if (_doipTable.GlbVar.koeling == null)
                _doipTable.GlbVar.koeling =
                    CoolingSystemTypeService.GetCoolingSystemTypes().FirstOrDefault(x => x.IsDefault);
        }

        /// <summary>
        /// Matches each DALI RGB and tunable-white function to this interface's dimmer by Load,
        /// Centrale and function number. Room, centrale and icon go from the dimmer to the
        /// function, and the dimmer is flagged.
        /// </summary>
        private void SynchronizeTds13621(OutputInterface ttInterface)
        {
            ttInterface.mDaliTable.Versie = 2;
            // A dimmer matched by both an RGB and a tunable-white function appears twice. The list
            // is only used to test membership, so this does no harm.
            var assignedDaliDimmers = new List<TTDimmer>();
            foreach (var rgbFunction in _doipTable.rgbDimmers.Values.OfType<TTDaliRGBDimmer>())
            {
                // Only the first dimmer that matches is used. A function with no match is skipped
                // and keeps its own room and icon.
                var daliDimmer = ttInterface.mDimmers.Values.FirstOrDefault(
                    x =>
                        x.Load == rgbFunction.DaliDimmer.Load && x.Centrale == rgbFunction.DaliDimmer.Centrale &&
                        x.Fnc == rgbFunction.DaliDimmer.mFnc);
                if (daliDimmer == null) continue;
                rgbFunction.Room = daliDimmer.Room;
                rgbFunction.Centrale = daliDimmer.Centrale;
                rgbFunction.Icon = daliDimmer.Icon;
                daliDimmer.SupportRgb = true;
                assignedDaliDimmers.Add(daliDimmer);
            }

            foreach (var tcFunction in _doipTable.tcDimmers.Values.OfType<TTDaliTcDimmer>())
            {
                var daliDimmer = ttInterface.mDimmers.Values.FirstOrDefault(
                    x =>
                        x.Load == tcFunction.DaliDimmer.Load && x.Centrale == tcFunction.DaliDimmer.Centrale &&
                        x.Fnc == tcFunction.DaliDimmer.mFnc);
                if (daliDimmer == null) continue;
                tcFunction.Room = daliDimmer.Room;
                tcFunction.Centrale = daliDimmer.Centrale;
                tcFunction.Icon = daliDimmer.Icon;
                daliDimmer.SupportTunableWhite = true;
                assignedDaliDimmers.Add(daliDimmer);
            }

            // For any protocol other than 1, the flags set above stay and ballast types are left
            // unchanged.
            if (ttInterface.mDaliTable.mProtocol != 1) return;
            // Dimmers that carry a flag from earlier data but matched no function in this pass
            // lose both flags.
            foreach (
                    var unassignedDaliDimmer in
                        ttInterface.mDimmers.Select(x => x.Value).Where(x=>x.SupportRgb || x.SupportTunableWhite).Where(x => !assignedDaliDimmers.Any(y => y == x)))
            {
                unassignedDaliDimmer.SupportTunableWhite = false;
                unassignedDaliDimmer.SupportRgb = false;
            }

            foreach (var dimmer in ttInterface.mDimmers)
            {
                // The DALI entry is looked up with the same key as the dimmer dictionary. Flagged
                // dimmers get ballast type 8 and all others get 0.
                var daliDimmer = ttInterface.mDaliTable.GetDaliDimmer(dimmer.Key);
                if (dimmer.Value.SupportRgb || dimmer.Value.SupportTunableWhite)
                    daliDimmer.BallastType = 8;
                else
                    daliDimmer.BallastType = 0;
            }
        }

        /// <summary>
        /// The target's names are cleared first, so names the changed source lacks do not remain.
        /// Each entry then goes through TrySetPresetName rather than a direct insert.
        /// </summary>
        private void SynchronizePresets(TTAudioSource changedAudioSource, TTAudioSource toAudioSource)
        {
            toAudioSource.PresetNames.Clear();
            foreach (var presetName in changedAudioSource.PresetNames)
            {
                toAudioSource.TrySetPresetName(presetName.Key, presetName.Value);
            }
        }

        /// <summary>
        /// While _ignorePresetChangeEvents is set, any call returns before the try block. The
        /// finally block clears the flag on every exit, including the early returns inside.
        /// </summary>
        private void SynchronizePresets(TTAudioSource changedAudioSource)
        {
            if (DoipTable == null) return;
            if (_ignorePresetChangeEvents) return;
            try
            {
                _ignorePresetChangeEvents = true;
                // The device is matched by the hash code of the changed source, which AddSource put
                // in the device's source list.
                var key = changedAudioSource.GetHashCode();
                // Searches AV inputs with IR outputs, looking only at the first device of each
                // output. It keeps the first device whose source list holds the key, along with
                // its input and output index.
                var interfceDeviceOfAudioSource = DoipTable.InputInterfaces.Values.OfType<InputInterface>().Select(
                    input => new {input, avInput = input as AVSoftInterface})
                    .Where(a => a.avInput != null)
                    .Where(a => a.avInput.mIRtable != null)
                    .Where(a => a.avInput.mIRtable.mOutputs != null)
                    .SelectMany(a => a.avInput.mIRtable.mOutputs, (a, output) => new {a, output})
                    .Where(a => a.output.mDevices.Any()).Select(a => new {a, device = a.output.mDevices[0]}).Where(
                        a => a.device.mSources.Contains(key))
                    .Select(a => new {avInput = a.a.a.avInput, device = a.device, outputIndex = a.a.output.mIndex}).FirstOrDefault();
                {
                    if (interfceDeviceOfAudioSource == null) return;
                    // The case-sensitive brand check lets only these four brands share presets.
                    // Any other brand returns with nothing copied.
                    if (interfceDeviceOfAudioSource.device.mBrand != "SONOS" &&
                        interfceDeviceOfAudioSource.device.mBrand != "DENON" &&
                        interfceDeviceOfAudioSource.device.mBrand != "NUVO" &&
                        interfceDeviceOfAudioSource.device.mBrand != "BOSE")
                        return;

                    // Leaves out the changed source and the source the table gives for this
                    // input's address and output index. Every remaining audio source in the table
                    // is overwritten.
                    var otherAudioSources =
                        DoipTable.Audsources.Where(
                            audioSourceKeyValue => { return audioSourceKeyValue.Value != changedAudioSource; } ) .Where(
                            audioSourceKeyValue =>
                            {
                                return audioSourceKeyValue.Value !=
                                       _doipTable.GetAudioSource(interfceDeviceOfAudioSource.avInput.Address,
                                           interfceDeviceOfAudioSource.outputIndex)
                                    ;
                            })
                            .Select(audioSourceKeyValue => { return audioSourceKeyValue.Value; }).ToList();

                    foreach (var audioSource in otherAudioSources)
                        SynchronizePresets(changedAudioSource, audioSource);


                }
            }
            finally
            {
                _ignorePresetChangeEvents = false;
            }
        }
        /// <summary>
        /// Only an AV soft interface found at the bus address goes on. The UUID is copied only when
        /// IsAllowedToCopyUuiToOtherInterfaces agrees, using the serial type it returns.
        /// </summary>
        private void SynchronizeUUID(BusAdres busAdres)
        {
            if (DoipTable == null) return;
            var input = DoipTable.GetInputInterface(busAdres);
            var ain = input as AVSoftInterface;
            if (ain == null) return;
            SerialTypeAV serialTypeOut = null;
            if (!IsAllowedToCopyUuiToOtherInterfaces(ain, out serialTypeOut)) return;
            SynchronizeUUID(ain, serialTypeOut);
        }
}
}
