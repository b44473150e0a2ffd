/*
 * Removes RGB, tunable-white and DALI dimmer entries from the shared DoipTable dictionaries, and
 * holds the repair steps run when a database is loaded. The restore helpers recompute audio start
 * offsets and sensor counts on input interfaces and queue GUI table fixes on background tasks.
 * They also bring daylight curves in line with the tcDimmers dictionary, including kelvin values
 * coupled to the minimum or maximum of the current tunable white functions. Function sets are
 * matched across collections by the triple of Centrale, Load and function number rather than by
 * object reference.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;
using be.cyladex.nbtfile.doip.interfaces.audio;
using be.cyladex.guitable;
using be.cyladex.guitable.guitable;
using System.Data.Common;
using be.cyladex.nbtfile.interfaces;
using be.cyladex.nbtfile.doip.CurveConfiguration;
using be.cyladex.nbtfile.doip.Definitions;



namespace be.cyladex.nbtfile.doip
{
    public partial class DoipTableManager : IDoipTableManager
    {
        #region Interface Implementation

        #region Interface Functions with Guitables (via InterfaceBase)

        #region Dimmers and components

        public void RemoveRgbFunction(TTRGBDimmerBase rbgDimmerBase)
        {
            // Finds the entry whose value equals the given dimmer. Only the first matching entry
            // is removed.
            var rgdpair = DoipTable.rgbDimmers.FirstOrDefault(x => x.Value == rbgDimmerBase);
            DoipTable.rgbDimmers.Remove(rgdpair.Key);
        }

        public void RemoveTunableWhiteFunctionSetToDayLightCurve(TTFncSet functionSet)
        {
            foreach (var curve in DoipTable.daylightCurves.Values)
            {
                // Per curve, only the first set matching the triple is removed, so a curve holding
                // the same triple twice keeps one copy after a call.
                var set = curve.TunableWhiteFunctions.FirstOrDefault(x => x.Centrale == functionSet.Centrale && x.Load == functionSet.Load && x.mFnc == functionSet.mFnc);
                if (set != null)
                    curve.TunableWhiteFunctions.Remove(set);
            }
        }
        

        public void RemoveDaliRgbFunction(TTDimmer dimmerToRemove)
        {
            // The dimmer's Fnc is compared to the wrapped DALI dimmer's mFnc. RGB entries that are
            // not TTDaliRGBDimmer fall out at the as-cast. ToList materialises the matches first,
            // because removing from a dictionary while enumerating it throws.
            var rgbsToRemove = DoipTable.rgbDimmers.Select(rgb => new { rgb, rgbDimmer = rgb.Value as TTDaliRGBDimmer }).Where(a => a.rgbDimmer != null).Where(a => a.rgbDimmer.DaliDimmer.Centrale == dimmerToRemove.Centrale).Where(a => a.rgbDimmer.DaliDimmer.Load == dimmerToRemove.Load).Where(a => a.rgbDimmer.DaliDimmer.mFnc == dimmerToRemove.Fnc).Select(a => a.rgb).ToList();

            foreach (var pair in rgbsToRemove)
                DoipTable.rgbDimmers.Remove(pair.Key);
        }

        public void RemoveDaliTcFunction(TTDimmer dimmerToRemove)
        {
            // Same selection as RemoveDaliRgbFunction, applied to TTDaliTcDimmer entries in
            // tcDimmers. Every entry wrapping the matching DALI dimmer is removed, not just the
            // first.
            var tcsToRemove = DoipTable.tcDimmers.Select(rgb => new { rgb, rgbDimmer = rgb.Value as TTDaliTcDimmer }).Where(a => a.rgbDimmer != null).Where(a => a.rgbDimmer.DaliDimmer.Centrale == dimmerToRemove.Centrale).Where(a => a.rgbDimmer.DaliDimmer.Load == dimmerToRemove.Load).Where(a => a.rgbDimmer.DaliDimmer.mFnc == dimmerToRemove.Fnc).Select(a => a.rgb).ToList();

            foreach (var pair in tcsToRemove)
                DoipTable.tcDimmers.Remove(pair.Key);
        }
        #endregion

        #region Utilities when loading db

        private void RestoreGuiTables()
        {
            foreach (var table in DoipTable.guis.Select(x => x.Value))
            {
                // Only tables with TDS 15101 are queued. Each fix runs as a fire-and-forget task,
                // so this method returns before the fixes finish and does not observe their
                // exceptions.
                if (table.TDS == 15101)
                    System.Threading.Tasks.Task.Factory.StartNew(() => ISguiFixer.Instance.FixGuiTable(table));
            }
        }

        /// <summary>
        /// For audio and IR soft interfaces the startOffSet is corrected 
        /// by getting the minimum load of the audiosources/zones.
        /// </summary>
        private void RestoreStartOffsets()
        {
            foreach (var interf in DoipTable.InputInterfaces.Values)
            {
                if (interf is AVSoftInterface || interf is IRSoftInterface)
                {
                    // The Any checks are required because Min throws on an empty sequence. For
                    // example, zones with loads 5, 3 and 8 give AudZoneStart 3.
                    if (interf.mAudZones.Any())
                        interf.AudZoneStart = interf.mAudZones.Select(x => DoipTable.audiozones[x.Key].Load).Min();
                    if (interf.mAudSources.Any())
                        interf.AudSourceStart = interf.mAudSources.Select(x => DoipTable.Audsources[x.Key].Load).Min();
                }
            }
        }

        private void RestoreSensorCount()
        {
            foreach (var interf in DoipTable.InputInterfaces.Values)
            {
                if (interf == null)
                    continue;
                // Interfaces that already have a positive sensor count keep it. Only TDS15200
                // interfaces with a count of zero or less get a count from their definition.
                if (interf.mSensCount > 0)
                    continue;
                if (interf.GetKind() == (int)Interfaces.TDS15200)
                {
                    var tdsInterfaceDefinition = TdsInterfaceService.GetTdsInterfaceDefinition(interf.GetKind());
                    // First throws if no possible interface type has an Id equal to the
                    // interface's Option.
                    var tdsInterfaceType = tdsInterfaceDefinition.PossibleTdsInterfaceTypes
                        .First(x => x.Id == interf.Option);
                    interf.mSensCount = tdsInterfaceType.HVACConfiguration.MaximumSensorZones;
                }
            }
        }
        #endregion

        public void ResynchronizeInterface(int autoBus, int autoBusAddress, int centralUnit)
        {
            // Takes the first output interface whose autobus, autobus address and central unit all
            // match. If none matches, the method returns without doing anything.
            var outputInterface = _doipTable.ointerfaces.Values
                .Where(oInterface => oInterface.Address.Autobus == autoBus)
                .Where(oInterface => oInterface.Address.AutobusAddress == autoBusAddress)
                .Where(oInterface => oInterface.Address.CentralUnit == centralUnit)
                .FirstOrDefault();

            if (outputInterface == null)
                return;

            // Only TDS13621 interfaces are resynchronised. Other kinds are left untouched.
            if (outputInterface.GetKind() == (int)Interfaces.TDS13621)
                SynchronizeTds13621(outputInterface);
            
        }

        private void ReSynchronizeReferencesForCurves()
        {
            // For each curve, two steps run in order. First, function sets with no tcDimmer
            // carrying the same triple are dropped. Then tcDimmers flagged as default for daylight
            // curves, and not yet in the curve, are added.
            foreach (var curve in _doipTable.daylightCurves.Values)
            {
                // check missing functionsets in doiptable
                var functionSetsInCurve = curve.GetAllFunctionSets().Where(
                    funcSet => !_doipTable.tcDimmers.Any(x => x.Value.Centrale == funcSet.Centrale && x.Value.Fnc == funcSet.mFnc && x.Value.Load == funcSet.Load)
                    ).ToList();

                foreach (var functionSet in functionSetsInCurve)
                    curve.TunableWhiteFunctions.Remove(functionSet);

                // check daylight curves
                var defaultTunableWhiteFunctions = _doipTable.tcDimmers.Values.Where(tcDimmer => tcDimmer.IsDefaultUsedForDayLightCurve)
                    .Where(tcDimmer => !curve.GetAllFunctionSets().Any(x => x.Centrale == tcDimmer.Centrale && 
                    x.mFnc == tcDimmer.Fnc && x.Load == tcDimmer.Load)).ToList();

                foreach (var tunableWhiteFunction in defaultTunableWhiteFunctions)
                    AddTunableWhiteFunctionSetToDayLightCurve(new TTFncSet(tunableWhiteFunction.Fnc, tunableWhiteFunction.Load, tunableWhiteFunction.Centrale), curve);
            }

            // if no curves are present, and there are dimmers with is default used for daylight set function and load
            if (_doipTable.tcDimmers.Values.Any() && !_doipTable.daylightCurves.Any())
            {
                var tcs = _doipTable.tcDimmers.Values.Where(x => x.IsDefaultUsedForDayLightCurve).ToList();
                foreach (var functionSet in tcs)
                    AddTunableWhiteFunctionSetToDayLightCurve(new TTFncSet(functionSet.Fnc, functionSet.Load, functionSet.Centrale));
            }
        }

        private void ReSynchronizeMinimumMaximumKelvinForCurves()
        {
            // Item1 is used as the minimum kelvin and Item2 as the maximum. When Item1 has no
            // value, no configuration item is changed.
            var miniMaxiumKelvin = GetMinimumMaxiumKelvinForCurrentTunableWhiteFunctions();

            if (!miniMaxiumKelvin.Item1.HasValue)
                return;

            var kelvinCoupledTdsItems =
                (from tdsCurve in DoipTable.daylightCurves.Values
                 from curve in tdsCurve.ConfigurationItems
                 select new { curve = tdsCurve, config = curve })
                 .Where(a => a.config.IsStartKelvinCoupledToMaximumKelvin || a.config.IsStartKelvinCoupledToMiniumKelvin || a.config.IsStopKelvinCoupledToMaximumKelvin || a.config.IsStopKelvinCoupledToMiniumKelvin)
                 .Select(a => a.config);

            foreach (var item in kelvinCoupledTdsItems)
            {
                // If both coupling flags are set, the maximum wins because it is tested first. For
                // example, with minimum 2700 and maximum 6500, a start coupled to the maximum
                // becomes 6500.
                if (item.IsStartKelvinCoupledToMaximumKelvin)
                    item.StartKelvin = miniMaxiumKelvin.Item2.Value;
                else if (item.IsStartKelvinCoupledToMiniumKelvin)
                    item.StartKelvin = miniMaxiumKelvin.Item1.Value;

                if (item.IsStopKelvinCoupledToMaximumKelvin)
                    item.StopKelvin = miniMaxiumKelvin.Item2.Value;
                else if (item.IsStopKelvinCoupledToMiniumKelvin)
                    item.StopKelvin = miniMaxiumKelvin.Item1.Value;

            }
        }

        public bool IsTunableWhiteAttachedToDayLightCurve(TTFncSet functionSet)
        {
            // Returns true as soon as any daylight curve contains a function set with the same
            // function, Centrale and Load.
            return DoipTable.daylightCurves
                    .SelectMany(ctc => ctc.Value.GetAllFunctionSets(), (ctc, funtionSetInCtc) => new { ctc, funtionSetInCtc })
                    .Where(a => a.funtionSetInCtc.mFnc == functionSet.mFnc)
                    .Where(a => a.funtionSetInCtc.Centrale == functionSet.Centrale)
                    .Where(a => a.funtionSetInCtc.Load == functionSet.Load)
                    .Select(a => a.ctc).Any();
        }
        #endregion
        #endregion
    }
}
