/*
 * Checks that the driver's last reported location follows the geolocator's position. Loading the
 * load list sends the position together with its heading. A direct where-am-I-now call sends the
 * position by itself. When there is no position, the call still reports success with zero
 * coordinates and geolocation marked as enabled.
 */
using System;
using System.Linq;
using CYVOVAN.Mobile.ePOD.Interfaces;
using CYVOVAN.Mobile.ePOD.Services;
using CYVOVAN.Mobile.ePOD.ViewModels;
using MvvmCross.Platform;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Xunit;

namespace CYVOVAN.Mobile.ePOD.Tests
{
    public class LocationTests : AppTest
    {
        [Fact]
        public void LoadCallsCarryThePositionAndWhereIamNowReportsItAlone()
        {
            LogIn();
            CrossGeolocator.Current.Position = new Position { Latitude = 33.95, Longitude = -117.39, Heading = 90, Speed = 12, Timestamp = DateTimeOffset.UtcNow };
            Show<SelectLoadViewModel>();
            Act(Open<SelectLoadViewModel>().Setup);
            Assert.Equal(33.95, Driver.LastLocation.Latitude);
            Assert.Equal(-117.39, Driver.LastLocation.Longitude);
            Assert.Equal(90, Driver.LastLocation.Heading);

            // The service is cast to the concrete LoadService to reach its location methods, so
            // the cast throws unless the registered ILoadService is that type.
            var service = (LoadService)Mvx.Resolve<ILoadService>();
            CrossGeolocator.Current.Position = new Position { Latitude = 34.05, Longitude = -117.18 };
            Act(service.SendWhereIamNow);
            Assert.Equal(34.05, Driver.LastLocation.Latitude);

            CrossGeolocator.Current.Position = null;
            Assert.True(service.SendGPRSLocationInfo().GetAwaiter().GetResult());
            Assert.Equal(0, Driver.LastLocation.Latitude);
            Assert.True(Driver.LastLocation.IsGeolocationEnabled);
        }
    }
}
