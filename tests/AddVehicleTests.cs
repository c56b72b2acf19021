/*
 * Tests of the add-vehicle screen. Each test logs the driver in through AppTest, opens
 * AddVehicleViewModel, and may put a rendered barcode before the stub camera. It then runs the
 * screen's commands inside Act, so the async handlers finish before anything is checked. The
 * checks look at the back office's records and at the presenter's stack of open screens. One test
 * swaps the scanner registration for a camera that fails, to see how the screen reports the error.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CYVOVAN.Mobile.ePOD.Utility;
using CYVOVAN.Mobile.ePOD.ViewModels;
using MvvmCross.Platform;
using Xunit;
using ZXing;
using ZXing.Mobile;

namespace CYVOVAN.Mobile.ePOD.Tests
{
    public class AddVehicleTests : AppTest
    {
        /// <summary>
        /// Logging in first means the screen is built for a signed-in driver. The anonymous
        /// parameters object reaches the screen's Init methods, where each property fills the
        /// parameter with the same name, ignoring case.
        /// </summary>
        AddVehicleViewModel OpenAddVehicle(object parameters = null)
        {
            LogIn();
            Show<AddVehicleViewModel>(parameters);
            return Top<AddVehicleViewModel>();
        }

        static void PutBeforeCamera(BarcodeFormat format, string text)
        {
            // Renders the text as a 400×120 barcode of the given format. The cast only works while
            // the registered scanner is the stub MobileBarcodeScanner, so it fails in a test that
            // has registered another scanner.
            var frame = new BarcodeWriterPixelData { Format = format, Options = new ZXing.Common.EncodingOptions { Width = 400, Height = 120 } }.Write(text);
            ((MobileBarcodeScanner)Mvx.Resolve<IMobileBarcodeScanner>()).ShowFrame(frame.Pixels, frame.Width, frame.Height);
        }

        [Fact]
        public void AScannedVinIsAddedToANewLoadOnTheSelectedTruck()
        {
            var screen = OpenAddVehicle();
            // With no parameters, the screen lists trucks 304 and 305 and defaults to truck 304,
            // dealer 501, model type 1 and center 77, as the back office seeds them.
            Assert.Equal(new[] { 304, 305 }, screen.Trucks.Select(t => t.TruckId));
            Assert.Equal(304, screen.SelectedTruck.TruckId);
            Assert.Equal(501, screen.SelectedDealer.DealerId);
            Assert.Equal(1, screen.SelectedModel.ModelTypeId);
            Assert.Equal(77, screen.CurrCenter.CenterId);

            PutBeforeCamera(BarcodeFormat.CODE_128, "2T1BURHE0JC043821");
            Act(() => screen.OnScanVINCommand.Execute(null));
            Assert.Equal("2T1BURHE0JC043821", screen.VIN);
            // Dealers[1] is dealer 502, as the group key D502 and SavedDealerId asserted below
            // show.
            screen.SelectedDealer = screen.Dealers[1];
            Act(() => screen.OnAddVehicleCommand.Execute(null));

            // Adding a vehicle with no load given creates load 1004 on the selected truck. It
            // closes the add screen and leaves vehicle info on top, with load details beneath it.
            var load = Data.Loads.Last();
            Assert.Equal(1004, load.TruckDispatchId);
            Assert.Equal(304, load.TruckId);
            Assert.Equal(1004, Vehicle(6).TruckDispatchId);
            Assert.Equal("D502", Vehicle(6).MobileGroupByKey);
            Assert.Equal(6, Top<VehicleInfoViewModel>().Vehicle.VehicleId);
            Assert.Equal(1004, Open<LoadDetailsViewModel>().LoadDetails.TruckDispatchId);
            Assert.DoesNotContain(screen, MvvmCross.Core.ViewModels.MvxPresenter.Screens);
            Assert.Equal(502, Tools.SavedDealerId);
        }

        [Fact]
        public void AVinIsAddedToTheOpenLoadWithTheSavedDealer()
        {
            // Set before the screen opens, so its default dealer is 502 instead of 501.
            Tools.SavedDealerId = 502;
            // Passing an existing load (1001) locks the truck choice, and no new load is made, so
            // the load count stays 3.
            var screen = OpenAddVehicle(new { truckDispatchId = 1001, centerId = 77 });
            Assert.False(screen.EnableTruckDDL);
            Assert.Equal(502, screen.SelectedDealer.DealerId);
            PutBeforeCamera(BarcodeFormat.QR_CODE, "3FA6P0H72HR112233");
            Act(() => screen.OnScanVINCommand.Execute(null));
            Act(() => screen.OnAddVehicleCommand.Execute(null));
            Assert.Equal(1001, Vehicle(7).TruckDispatchId);
            Assert.Equal(3, Data.Loads.Count);
        }

        sealed class DeniedCamera : IMobileBarcodeScanner
        {
            /// <summary>
            /// Returns a faulted task, so the scan's await throws. The test expects the exception's
            /// message as the only alert.
            /// </summary>
            public Task<Result> Scan(MobileBarcodeScanningOptions options) => Task.FromException<Result>(new UnauthorizedAccessException("Camera permission denied"));
        }

        [Fact]
        public void ACameraThatCannotOpenAlerts()
        {
            LogIn();
            // Registering again overwrites the dictionary entry for the interface, so any later
            // resolve of IMobileBarcodeScanner gets DeniedCamera.
            Mvx.RegisterSingleton<IMobileBarcodeScanner>(new DeniedCamera());
            Show<AddVehicleViewModel>();
            Act(() => Top<AddVehicleViewModel>().OnScanVINCommand.Execute(null));
            Assert.Equal(new[] { "Camera permission denied" }, Alerts);
        }

        [Fact]
        public void AFrameWithNoBarcodeLeavesTheVin()
        {
            var screen = OpenAddVehicle();
            screen.VIN = "typed";
            // The frame holds an EAN-13 code. The test expects the screen's scan to yield no VIN
            // from it, so the typed text must survive.
            PutBeforeCamera(BarcodeFormat.EAN_13, "5901234123457");
            Act(() => screen.OnScanVINCommand.Execute(null));
            Assert.Equal("typed", screen.VIN);
        }

        /// <summary>
        /// Three refusals: no VIN at all, "1HGCM8" at 6 characters (one short of the 7 the message
        /// names), and a full 17-character VIN the back office doesn't hold. Each keeps the screen
        /// on top and adds no load.
        /// </summary>
        [Theory]
        [InlineData(null, "VIN was left empty. Please enter a VIN to continue.")]
        [InlineData("1HGCM8", "VIN is too short. VIN must be at least 7 characters long.")]
        [InlineData("1HGCM82633A004352", "VIN not found in the database.")]
        public void ABadVinSetsTheErrorMessage(string vin, string message)
        {
            var screen = OpenAddVehicle();
            screen.VIN = vin;
            Act(() => screen.OnAddVehicleCommand.Execute(null));
            Assert.Equal(message, screen.ErrorMessage);
            Assert.Same(screen, Top<AddVehicleViewModel>());
            Assert.Equal(3, Data.Loads.Count);
        }
    }
}
