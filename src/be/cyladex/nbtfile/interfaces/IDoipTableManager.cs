/*
 * Contract for the object that owns the current DoipTable and edits the project held in it. It
 * exposes lookup services for cooling, heating, lamp, curve, interface and sensor-id data. It
 * creates and adds function objects such as daylight curves, tunable-white and RGB dimmers, motor
 * groups, CLC functions and audio items. It also answers queries over dimmers, relays, sensors,
 * moods and screen devices. Besides PropertyChanged, it raises a PreviewPropertyChanged event with
 * its own argument type.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reactive.Subjects;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.classes;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.groups;
using be.cyladex.nbtfile.doip.motors;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.nbtfile.doip.interfaces.audio;
using be.cyladex.nbtfile.doip.Definitions;
using Microsoft.Win32;
using be.cyladex.irtable.irtable;
using be.cyladex.irtable.irtable.serialtype;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.constants;


namespace be.cyladex.nbtfile.interfaces
{
    public interface IDoipTableManager : System.ComponentModel.INotifyPropertyChanged
    {
        ICoolingSystemTypeService CoolingSystemTypeService { get; }

        IHeatingSystemTypeService HeatingSystemTypeService { get; }

        event EventHandler<PreviewPropertyChangedEventArgs> PreviewPropertyChanged;

        ILampTypeService LampTypeService { get; }

        ICurveTypeService CurveTypeService { get; }

        ITdsInterfaceService TdsInterfaceService { get; }

        IExternalHvacSensorIdConverterService ExternalHvacSensorIdConverterService { get; }

        DoipTable DoipTable { get; set;}

        /// <summary>
        /// Each Add...ToProject method takes an object and returns one of the same type, so callers
        /// should keep the returned reference rather than assume the argument itself was stored.
        /// </summary>
        TTDaylightSinusCurveFunction AddDaylightCurveFunctionToProject(TTDaylightSinusCurveFunction ctcFunction);

        TTDaylightSinusCurveFunction AddTunableWhiteFunctionSetToDayLightCurve(TTFncSet functionSet);

        void RemoveTunableWhiteFunctionSetToDayLightCurve(TTFncSet functionSet);

        TTBasicTcDimmer AddBasicTcDimmerToProject(TTBasicTcDimmer basicTcDimmer);

        TTMotorGroup AddMotorGroupToProject(TTMotorGroup motorGroup);

        TTRgbDimmerGroup AddRgbGroupToProject(TTRgbDimmerGroup rgbGroup);

        TTTCDimmerGroup AddTwGroupToProject(TTTCDimmerGroup rgbGroup);

        /// <summary>
        /// The audio and other-device adders return lists, so a single call can yield several items
        /// from one serial brand and type.
        /// </summary>
        IList<TTAudioSource> AddAudioSources(AVSoftInterface audioInterface, SerialBrand serialBrand,
            SerialTypeAV serialType, SerialOutput serialOutput, string outputPrefix);

        IList<TTAudioZone> AddAudioZones(AVSoftInterface audioInterface, SerialBrand serialBrand,
            SerialTypeAV serialType, TTSerialDevice serialDevice);

        IList<TTOtherDevice> AddOtherDevices(InputInterface inputInterface, SerialBrand serialBrand,
            SerialTypeAV serialType, SerialOutput serialOutput, string prefix);

        TTCLCFunction AddCLCFunctionToProject(TTCLCFunction clcFunction);

        void CleanProjectSpecificData();

        /// <summary>
        /// These Create methods take the central unit number as a byte. CreateInputInterface
        /// instead takes the CentralUnit object and an interface type definition.
        /// </summary>
        TTDaylightSinusCurveFunction CreateDayLightCurveFunction(byte cen);

        TTBasicTcDimmer CreateBasicTcDimmer(byte centralNr);

        TTMotorGroup CreateMotorGroup(byte centralNr);

        TTTCDimmerGroup CreateTwGroup(byte centralNr);

        TTRgbDimmerGroup createRgbGroup(byte centralNr);

        InputInterface CreateInputInterface(int type, CentralUnit centrale, TdsInterfaceTypeDefinition interfaceTypeDefinition);

        TTCLCFunction CreateCLCFunction(byte centralNr);

        /// <summary>
        /// The kelvin bounds are passed as short, matching the short? pair returned by
        /// GetMinimumMaxiumKelvinForCurrentTunableWhiteFunctions.
        /// </summary>
        TTCDimmerBase CreateTTDaliTcDimmer(OutputInterface outputInterface, TTDimmer fysicalDimmer, short minimumKelvin,
            short maximumKelvin);

        TTRGBDimmerBase CreateTTDaliRgbDimmer(OutputInterface outputInterface, TTDimmer fysicalDimmer);

        void FillAvSoftInterface(AVSoftInterface audioInterface);

        string GetDefaultProjectFileName();

        /// <summary>
        /// T must be cloneable and IMergable. U generates a T from the DoipTable for the given opus
        /// interface, and getDefaultName is a callback that supplies a name rather than a fixed
        /// string.
        /// </summary>
        T GetOpusTable<T, U>(IOpusInterface<T> opusInterface, U defaultOpusTableGenerator,
                Func<string> getDefaultName)
            where T : System.ICloneable, IMergable
            where U : ITableArtifactGeneratorT<T, DoipTable, IOpusInterface<T>>;

        /// <summary>
        /// Same lookup, but also hands back a ReplaySubject of ItemChanged. A ReplaySubject replays
        /// earlier notifications to subscribers that join later.
        /// </summary>
        T GetOpusTable<T, U>(IOpusInterface<T> opusInterface, U defaultOpusTableGenerator,
                Func<string> getDefaultName, out ReplaySubject<ItemChanged> changes)
            where T : System.ICloneable, IMergable
            where U : ITableArtifactGeneratorT<T, DoipTable, IOpusInterface<T>>;

        TTCDimmerBase GetFirstTcDimmer(OutputInterface ttInterface);

        TTCDimmerBase GetCoupledTcDimmer(TTDimmer outputDimmer);

        TTRGBDimmerBase GetCoupledRgbDimmer(TTDimmer outputDimmer);

        IList<TTDimmer> GetDimmers(bool activeDimmersOnly);

        IList<TTAudioZone> GetLinkableZones(TTAudioZone audioZone);

        IList<TTSensor> GetLightSensors();

        IList<TTLocalMood> GetLocalMoods();
        IList<TTDimGroup> GetDimmableLocalMoods();

        IList<TTScreenDevice> GetScreenDevicesForUi();

        IList<TTScreenDevice> GetSortScreenDevicesForUi(IList<TTScreenDevice> list);

        /// <summary>
        /// Returns a tuple wit the minimum and maximum color temperature of the currently valid TW functions 
        /// If there are no SW functions availeble Nullable will be returned
        /// </summary>
        /// <returns></returns>
        Tuple<short?, short?> GetMinimumMaxiumKelvinForCurrentTunableWhiteFunctions();

        IList<TTMotorBase> GetMotorList();

        IList<TTRGBDimmerBase> GetRgbList();

        TTSerialDevice GetSerialDeviceForAudioZone(TTAudioZone audioZone);

        IList<TTCDimmerBase> GetTunableWhiteFunctions();

        /// <summary>
        /// These nullable bool results have three outcomes, so callers must handle null separately
        /// from false.
        /// </summary>
        bool? HasFistDimmerRgbSupport(OutputInterface ttInterface);

        bool? HadFirstDimmerTcSupport(OutputInterface ttInterface);

        bool IsDimmerUsedInControlFunction(TTDimmer dimmer);

        /// <summary>
        /// The second overloads identify a function: a TTAdres to exclude in the dimmer case, and
        /// the int hash key of a parent function in the relay case.
        /// </summary>
        bool IsDimmerUsedInControlFunction(TTDimmer dimmer, TTAdres functionToExclude);

        bool IsRelayUsedInControlFunction(TTRelay relay);

        bool IsRelayUsedInControlFunction(TTRelay relay, int hashKeyParentFunction);

        bool IsTunableWhiteAttachedToDayLightCurve(TTFncSet functionSet);

        void RemoveDaliRgbFunction(TTDimmer dimmerToRemove);

        void RemoveRgbFunction(TTRGBDimmerBase rbgDimmerBase);

        void RemoveDaliTcFunction(TTDimmer dimmerToRemove);

        /// <summary>
        /// The arguments come in the order bus, address, central unit, unlike TTInterface's
        /// constructor, which takes central, bus, address.
        /// </summary>
        void ResynchronizeInterface(int autoBus, int autoBusAddress, int centralUnit);
    }
}
