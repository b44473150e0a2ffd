// Stand-in for the location device reached through System.Device.Location (Windows' location sensor; Mono has no
// System.Device). Only the members FormAstroClock calls. This machine has no location sensor: the watcher reports
// NoData when started and never a position, so the astro clock's coordinates are typed in by hand.
using System;

namespace System.Device.Location
{
    public enum GeoPositionStatus { Ready, Initializing, NoData, Disabled }

    public enum GeoPositionPermission { Unknown, Granted, Denied }

    public class GeoCoordinate
    {
        public static readonly GeoCoordinate Unknown = new GeoCoordinate(double.NaN, double.NaN);

        public GeoCoordinate(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; private set; }
        public double Longitude { get; private set; }
    }

    public class GeoPosition<T>
    {
        public GeoPosition(DateTimeOffset timestamp, T position)
        {
            Timestamp = timestamp;
            Location = position;
        }

        public DateTimeOffset Timestamp { get; private set; }
        public T Location { get; private set; }
    }

    public class GeoPositionStatusChangedEventArgs : EventArgs
    {
        public GeoPositionStatusChangedEventArgs(GeoPositionStatus status)
        {
            Status = status;
        }

        public GeoPositionStatus Status { get; private set; }
    }

    public class GeoCoordinateWatcher : IDisposable
    {
        public event EventHandler<GeoPositionStatusChangedEventArgs> StatusChanged;

        public GeoPositionStatus Status { get; private set; } = GeoPositionStatus.Disabled;

        public GeoPositionPermission Permission { get; private set; } = GeoPositionPermission.Unknown;

        public GeoPosition<GeoCoordinate> Position { get; } = new GeoPosition<GeoCoordinate>(DateTimeOffset.MinValue, GeoCoordinate.Unknown);

        public void Start()
        {
            Permission = GeoPositionPermission.Granted;
            Status = GeoPositionStatus.NoData;
            StatusChanged?.Invoke(this, new GeoPositionStatusChangedEventArgs(Status));
        }

        public void Stop()
        {
            Status = GeoPositionStatus.Disabled;
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
