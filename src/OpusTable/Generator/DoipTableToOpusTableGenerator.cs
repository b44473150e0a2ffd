/*
 * Builds a new OpusTable from a DoipTable. It sets empty SIP credentials and takes the encrypted
 * password of user group 1 as the passcode, then runs a fixed chain of Add extension methods on
 * the project, ending with OrderFunctions.
 */
using System;
using be.cyladex.nbtbase.classes;
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.doip;
using be.cyladex.nbtfile.doip.interfaces;
using OpusTable.Generator.Extensions;

namespace OpusTable.Generator
{
    class DoipTableToOpusTableGenerator : ITableArtifactGeneratorT<OpusTable, DoipTable, IOpusInterface<OpusTable>>
    {
        public OpusTable GetArtifact(DoipTable project, IOpusInterface<OpusTable> inputInterface)
        {
            var opus = new OpusTable();
            opus.SipCredentials = new SipCredentials();
            // Any exception while reading the password is swallowed, so Passcode keeps its default
            // value and conversion goes on.
            try
            {
                opus.Passcode = project.users.GetGroup(1).GetEncryptedPassWord();
            }
            catch (Exception e)
            {
            }
            // Each step returns an OpusTable that the next step extends.
            return opus.AddRooms(project)
                .AddDevices(project)
                .AddAudioSources(project)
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
                .AddDoipSettings(project)
                .AddRegimes(project)
                .OrderFunctions();
        }
    }
}
