using System;
using be.cyladex.communication.Interfaces;
using be.cyladex.prosoft.Classes.cloud.Interfaces;

namespace be.cyladex.prosoft.Classes.cloud
{
    /// <summary> Provides methods to register the device to an amqp service</summary>
    public class RegisterAmqpService : IRegisterAmqpService
    {
        private readonly ICredentialManager _credentialManager;
        private readonly ICloudServices _cloudService;

        /// <summary>
        /// Settable so the two-argument constructor can be used and the context supplied later.
        /// RegisterToAmqp rejects a null context.
        /// </summary>
        public IWorkspaceContext WorkspaceContext { get; set; }

        /// <summary> Creates a new instance of the <see cref="RegisterAmqpService"/> class</summary>
        /// <param name="cloudService">An instance that can be used to invoke cloud services</param>
        /// <param name="credentialManager">An instance that can be used to retrieve cloud client credentials</param>
        public RegisterAmqpService(ICloudServices cloudService, ICredentialManager credentialManager)
        {
            _cloudService = cloudService;
            _credentialManager = credentialManager;
        }

        /// <summary> Creates a new instance of the <see cref="RegisterAmqpService"/> class</summary>
        /// <param name="cloudService">An instance that can be used to invoke cloud services</param>
        /// <param name="credentialManager">An instance that can be used to retrieve cloud client credentials</param>
        /// <param name="workspaceContext">An instance that can be used to retrieve the current workspace information</param>
        public RegisterAmqpService(ICloudServices cloudService, ICredentialManager credentialManager, IWorkspaceContext workspaceContext)
            : this(cloudService, credentialManager)
        {
            WorkspaceContext = workspaceContext;
        }

        /// <summary> Gets invoked to register the device to the amqp messaging service</summary>
        public void RegisterToAmqp()
        {
            // The prerequisites are checked in this order before any cloud call is made, so the
            // exception names the first one missing.
            if (WorkspaceContext == null) throw new ArgumentNullException("WorkspaceContext");
            if (WorkspaceContext.Installation == null) throw new Exception("No installation found to register device");
            if (_credentialManager.Device == null) throw new Exception("No valid device found for registration");
            // The device used is the one the credential manager holds at call time, so credentials
            // must be set up before registering.
            _cloudService.AddChannelInfo(WorkspaceContext.Installation, _credentialManager.Device);
        }
    }
}
