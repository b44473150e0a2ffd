using System;
using System.ComponentModel;

namespace be.cyladex.prosoft.Classes.cloud.Interfaces
{
    /// <summary>
    /// Why the cloud is or is not reachable.
    /// </summary>
    public enum CloudAvailabilityReasons
    {
        Online = 0,
        NetworkProblem = 1,
        CyladexCloudUnavailable = 2
    }

    /// <summary>
    /// Once started, polls the cloud until it answers again and reports the outcome through
    /// IsAvailable and CloudAvailabilityReason.
    /// </summary>
    public interface ICloudAvailabilityService : INotifyPropertyChanged, IDisposable
    {
        bool IsAvailable { get; }

        CloudAvailabilityReasons CloudAvailabilityReason { get; }

        void Start(CloudAvailabilityReasons cloudAvailabilityReason);
    }
}
