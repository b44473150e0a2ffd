using System;
using System.Configuration;
using System.IO;
using System.Windows.Forms;
using be.cyladex.nbtfile;
using be.cyladex.nbtfile.doip;
using be.cyladex.prosoft.Classes;
using be.cyladex.prosoft.Classes.cloud;
using be.cyladex.prosoft.Classes.cloud.rest;

namespace be.cyladex.prosoft
{
    /// <summary>
    /// Builds a workspace with its services: the table manager on the definition files in the Definitions folder
    /// beside the program, the cloud clients on the server and paths of the settings (appSettings), the credential
    /// store, the relay, subscription and installation repositories, and the OPUS and voice providers.
    /// </summary>
    public static class WorkspaceFactory
    {
        public static IWorkspaceContext CreateNewWorkspaceContext(string productName)
        {
            var settings = ConfigurationManager.AppSettings;
            int tdsNumber = int.Parse(settings["TdsNumber"]);
            string baseUrl = settings["CloudServerUrl"];
            string definitions = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Definitions");
            Func<string, FileInfo> definition = name => new FileInfo(Path.Combine(definitions, name));

            var lampRepository = new LampRepository(definition("CurveTypes.xml"), definition("LampTypes.xml"));
            var coolHeatingRepository = new CoolHeatingSystemRepository(definition("CoolingSystemTypes.xml"), definition("HeatingSystemTypes.xml"));
            var categoryService = new TdsInterfaceCategoryService(new TdsInterfaceCategoryDefinitionRepository(definition("TdsInterfaceCategories.xml")));
            var interfaceRepository = new TdsInterfaceDefinitionRepository(definition("TdsInterfaces.xml"), definition("OtherInterfaces.xml"),
                definition("TdsInterfaceConfiguration.xml"), definition("HvacConfigurations.xml"), categoryService);
            var doipTableManager = new ProsoftDoipTableManager(lampRepository, lampRepository, coolHeatingRepository, coolHeatingRepository,
                interfaceRepository, new ExternalHvacSensorIdConverterRepository());

            var tokenSupplier = new XsrfTokenSupplier();
            var deviceClient = new CloudDeviceRestClient(baseUrl, settings["CloudDeviceResource"], tokenSupplier);
            // One cloud session per program (WorkspaceContext loads the stored credentials once per process): a workspace
            // made while another is current (the remote connection's, the one after a log out) takes its credential
            // manager and cloud service, with the signed-in user and this PC's device, and the relay servers and
            // subscriptions fetched for them (fetched again from the UI thread, while FormRemoteConnection registers
            // on it, Mono never ends their sign-in challenge).
            var current = WorkspaceContext.Current;
            var credentialManager = current != null ? current.CredentialManager : new CredentialManager(deviceClient, tdsNumber);
            var cloudService = current != null ? current.CloudService : new CloudService(credentialManager,
                new CloudUserRestClient(baseUrl, settings["CloudUserResource"], tokenSupplier),
                new CloudInstallationRestClient(baseUrl, settings["CloudInstallationResource"], tokenSupplier),
                new CloudCentralUnitRestClient(baseUrl, settings["CloudCentralUnitResource"], settings["CloudCentralUnitStatusResource"], tokenSupplier),
                new CloudRelayServerRestClient(baseUrl, settings["CloudSshRelayServerResource"], settings["CloudSshRelayServerFingerResource"], tokenSupplier),
                new CloudServiceSubscriptionDataSourceClient(baseUrl, settings["CloudServiceSubscriptionResource"], tokenSupplier),
                new CloudInstallationChannelRestClient(baseUrl, settings["CloudInstallationChannelResource"], tokenSupplier));
            var cloudAvailabilityService = new CloudAvailabilityService(new CloudMetaDataSourceClient(baseUrl, settings["CloudMetaResource"], settings["CloudHelloResource"]));
            var registerAmqpService = new RegisterAmqpService(cloudService, credentialManager);

            var workFolderService = new WorkFolderService(productName);
            var workspace = new ProsoftWorkspaceContext(doipTableManager, new CredentialStore(), credentialManager, cloudService, cloudAvailabilityService,
                current != null ? current.SshRelayServerRepository : new SshRelayServerRepository(cloudService),
                current != null ? current.ServiceSubscriptionRepository : new ServiceSubscriptionRepository(cloudService), new SshTunnelService(cloudService),
                registerAmqpService, new TranslationResourceService(), new InstallationsRepository(cloudService), tdsNumber,
                workFolderService, new IniWriter(workFolderService.WorkFolderPath), new IniReader(workFolderService.WorkFolderPath),
                new OpusArtifactGeneratorProvider(workFolderService, doipTableManager),
                new VoiceArtifactGeneratorProvider(workFolderService, doipTableManager),
                new OpusDeserializerProvider(), new VoiceDeserializerProvider(),
                new IconConfigurationRepository(definition("IconConfigurations.xml")));
            registerAmqpService.WorkspaceContext = workspace;
            return workspace;
        }
    }
}
