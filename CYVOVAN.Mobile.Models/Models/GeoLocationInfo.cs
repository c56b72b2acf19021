using System;
using System.Linq;

namespace CYVOVAN.Mobile.Models.Models
{
    public class GeoLocationInfo
    {
        public double Heading { get; set; }    // The heading value is in degrees from 1° to 359°, relative to true north  
        public double Speed { get; set; }    // The speed value is in meters per second
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public double Accuracy { get; set; }    // measurement error, in meters
        public double AltitudeAccuracy { get; set; }
        public DateTimeOffset Timestamp { get; set; }
        public bool IsGeolocationAvailable { get; set; }
        public bool IsGeolocationEnabled { get; set; }
        public bool SupportsHeading { get; set; }

        /// <summary>
        /// Defaults describe a device with no location fix, so 0,0 means no position and should not
        /// be read as a real location.
        /// </summary>
        public GeoLocationInfo()
        {
            this.Heading = 0;
            this.Speed = 0;
            this.Latitude = 0;
            this.Longitude = 0;
            this.Altitude = 0;
            this.Accuracy = 0;
            this.AltitudeAccuracy = 0;
            // Set at construction in UTC, so the offset is zero until a real reading replaces it.
            this.Timestamp = DateTime.UtcNow;
            this.IsGeolocationAvailable = false;
            this.IsGeolocationEnabled = false;
            this.SupportsHeading = false;
        }
    }
}
