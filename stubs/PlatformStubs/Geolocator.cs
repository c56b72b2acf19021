// Stand-in for Plugin.Geolocator, the phone's GPS: it reports the position the host last gave it, and
// no fix (null) until it has one.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public DateTimeOffset Timestamp { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public double Accuracy { get; set; }
        public double AltitudeAccuracy { get; set; }
        public double Heading { get; set; }
        public double Speed { get; set; }
    }

    public interface IGeolocator
    {
        bool IsGeolocationAvailable { get; }
        bool IsGeolocationEnabled { get; }
        bool SupportsHeading { get; }
        double DesiredAccuracy { get; set; }
        Task<Position> GetPositionAsync(int timeoutMilliseconds = Timeout.Infinite, CancellationToken? token = null, bool includeHeading = false);
    }
}

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static HostGeolocator Current { get; } = new HostGeolocator();
    }

    public class HostGeolocator : IGeolocator
    {
        /// <summary>
        /// The last position the host gave; null is no fix.
        /// </summary>
        public Position Position { get; set; }

        public bool IsGeolocationAvailable => true;

        public bool IsGeolocationEnabled => true;

        public bool SupportsHeading => true;

        public double DesiredAccuracy { get; set; }

        public Task<Position> GetPositionAsync(int timeoutMilliseconds = Timeout.Infinite, CancellationToken? token = null, bool includeHeading = false) =>
            Task.FromResult(Position);
    }
}
