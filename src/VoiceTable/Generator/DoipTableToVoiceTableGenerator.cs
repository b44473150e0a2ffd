/*
 * Converts a DoipTable project into a new VoiceTable by chaining extension methods, each adding
 * one kind of element read from the project, then filtering icon categories and ordering
 * functions.
 */
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces;
using VoiceTable.Generator.Extensions;

namespace VoiceTable.Generator
{
    internal class DoipTableToVoiceTableGenerator : ITableArtifactGeneratorT<VoiceTable, DoipTable, IOpusInterface<VoiceTable>>
    {
        public VoiceTable GetArtifact(DoipTable project, IOpusInterface<VoiceTable> inputInterface)
        {
            // FilterNonSupportedIconCategories and OrderFunctions run after every Add call, so
            // they act on the complete set of added elements.
            return new VoiceTable()
                .AddRooms(project)
                .AddRelays(project)
                .AddDimmers(project)
                .AddMotors(project)
                .AddVentilators(project)
                .AddLocalMoods(project)
                .AddDimGroups(project)
                .AddGeneralMoods(project)
                .AddTimedLocalMoods(project)
                .AddStepFunctions(project)
                .AddTimedFunctions(project)
                .AddRgb(project)
                .AddTunableWhite(project)
                .AddClc(project)
                .AddSensorZones(project)
                .AddAudioZones(project)
                .AddFlags(project)
                .FilterNonSupportedIconCategories()
                .OrderFunctions();
        }

        /// <summary>
        /// Returns currentTable as it was passed in, without reading project.
        /// </summary>
        public VoiceTable SyncOpusTable(VoiceTable currentTable, DoipTable project)
        {
            return currentTable;
        }
    }
}
