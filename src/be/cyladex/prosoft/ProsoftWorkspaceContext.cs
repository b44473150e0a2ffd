/*
 * Builds the Prosoft workspace on top of the base workspace context. The constructor receives Opus
 * and Voice artifact-generator and deserializer providers together with an INI writer and reader,
 * keeps them, and plugs the generator providers into the writer and the deserializer providers
 * into the reader. It also gives the writer default generators for Opus and Voice tables. Both the
 * writer's and the reader's log streams are published on the base context's broadcast stream, so
 * their entries join the workspace log. Disposal releases the writer after the base cleanup.
 */
using be.cyladex.nbtbase.interfaces;
using be.cyladex.nbtfile.interfaces;
using System;
using NBTTABLE;
using System.Reactive.Subjects;
using be.cyladex.nbtbase.classes;
using be.cyladex.prosoft.Classes.cloud.Interfaces;
using be.cyladex.nbtfile.doip;
using System.IO;
using be.cyladex.nbtfile.doip.interfaces;
using be.cyladex.prosoft.Interfaces;
using System.Xml.Serialization;
using Newtonsoft.Json;
using be.cyladex.nbtfile.users.cloud;
using be.cyladex.nbtfile.classes;
using be.cyladex.communication.Interfaces;

namespace be.cyladex.prosoft
{
    public class ProsoftWorkspaceContext : WorkspaceContext, IProsoftWorkspaceContext
    {
        public ProsoftWorkspaceContext( IProsoftDoipTableManager doipTableManager,
                                        ICredentialStore credentialStore, ICredentialManager credentialManager,
                                        ICloudServices cloudService, ICloudAvailabilityService cloudAvailabilityService,
                                        ISshRelayServerRepository sshRelayServerRepository, IServiceSubscriptionRepository serviceSubscriptionRepository,
                                        ISshTunnelService sshTunnelService, IRegisterAmqpService registerAmqpService,
                                        ITranslationResourceService translationResourceService,
                                        IInstallationsRepository installationRepository, int tdsNumber,
                                        IWorkFolderService workFolderService, IniWriter iniwriter,
                                        IniReader iniReader,
                                        IArtifactGeneratorProviderT<OpusTable.OpusTable, IOpusInterface<OpusTable.OpusTable>> opusArtifactGeneratorProvider,
                                        IArtifactGeneratorProviderT<VoiceTable.VoiceTable, IOpusInterface<VoiceTable.VoiceTable>> voiceArtifactGeneratorProvider,
                                        IDeserializerProviderT<OpusTable.OpusTable, FileInfo, FileInfo> opusDeserializerProvider,
                                        IDeserializerProviderT<VoiceTable.VoiceTable, FileInfo, FileInfo> voiceDeserializerProvider,
                                        IconConfigurationRepository iconConfigurationRepository
            )
            : base(doipTableManager, credentialStore, credentialManager, cloudService, cloudAvailabilityService, sshRelayServerRepository, serviceSubscriptionRepository, sshTunnelService, registerAmqpService, translationResourceService, installationRepository, iconConfigurationRepository, tdsNumber)
        {
            // The lines below read the providers back from these properties, so these assignments
            // must come first.
            OpusArtifactGeneratorProvider = opusArtifactGeneratorProvider;
            VoiceArtifactGeneratorProvider = voiceArtifactGeneratorProvider;
            OpusDeserializerProvider = opusDeserializerProvider;
            VoiceDeserializerProvider = voiceDeserializerProvider;

            WorkFolderService = workFolderService;
            DoipWriter = iniwriter;
            DoipReader = iniReader;

            DoipWriter.VoiceArtifactGeneratorProvider = VoiceArtifactGeneratorProvider;
            DoipWriter.OpusArtifactGeneratorProvider = OpusArtifactGeneratorProvider;


            DoipReader.OpusDeserializerProviderT = OpusDeserializerProvider;
            DoipReader.VoiceDeserializerProviderT = VoiceDeserializerProvider;

            // The Opus generator gets a callback that forwards each of its log messages into the
            // relay log stream; the Voice generator is created without one.
            DoipWriter.DefaultDoipToOpusGenerator = OpusTable.Generator.ArtifactGeneratorFactory.CreateTableGenerater(x => _relayLogStream.OnNext(x));
            DoipWriter.DefaultDoipToVoiceGenerator = VoiceTable.Generator.ArtifactGeneratorFactory.CreateTableGenerater();

            // Each stream is pushed as a whole onto the broadcast subject, so its entries reach
            // whatever listens to the broadcast log.
            _broadCastLogStream.OnNext(DoipWriter.LogStream);
            _broadCastLogStream.OnNext(DoipReader.LogStream);
        }

        /// <summary>
        /// Private, and set only in the constructor.
        /// </summary>
        IArtifactGeneratorProviderT<OpusTable.OpusTable, IOpusInterface<OpusTable.OpusTable>> OpusArtifactGeneratorProvider { get; set; }
        IArtifactGeneratorProviderT<VoiceTable.VoiceTable, IOpusInterface<VoiceTable.VoiceTable>> VoiceArtifactGeneratorProvider { get; set; }

        IDeserializerProviderT<OpusTable.OpusTable, FileInfo, FileInfo> OpusDeserializerProvider { get; set; }
        IDeserializerProviderT<VoiceTable.VoiceTable, FileInfo, FileInfo> VoiceDeserializerProvider { get; set; }

        /// <summary>
        /// Get-only and assigned once in the constructor; this is the same writer instance that
        /// received the providers and generators.
        /// </summary>
        public IniWriter DoipWriter { get; }
        public IWorkFolderService WorkFolderService { get; }
        public IniReader DoipReader { get; }

        protected override void DoDispose()
        {
            // The base cleanup runs first, then the writer. Any exception from disposing the
            // writer is swallowed so that disposal of the context still completes.
            base.DoDispose();
            try
            {
                DoipWriter.Dispose();
            }
            catch (Exception)
            {
            }
        }
    }
}
