/*
 * Exercises the load details screen, which lists a load's dealers as rows and expands one dealer
 * at a time to show its vehicles beneath it. Selecting a row changes the side panel on top: load
 * info when nothing is selected, dealer info for a dealer row, vehicle info for a vehicle row. On
 * iOS the details screen holds these panels itself and marks one as the current fragment. Other
 * tests cover the next-status command for each load state, removing vehicles from the load and
 * saving a dealer email.
 */
using System.Linq;
using CYVOVAN.Mobile.ePOD.Utility;
using CYVOVAN.Mobile.ePOD.ViewModels;
using CYVOVAN.Mobile.Models;
using MvvmCross.Core.ViewModels;
using Plugin.DeviceInfo;
using Xunit;

namespace CYVOVAN.Mobile.ePOD.Tests
{
    public class LoadDetailsTests : AppTest
    {
        /// <summary>
        /// A vehicleId of 0 opens with no vehicle chosen. A real id expands that vehicle's dealer
        /// and selects the vehicle row.
        /// </summary>
        LoadDetailsViewModel OpenDetails(int truckDispatchId, int vehicleId = 0)
        {
            LogIn();
            Show<LoadDetailsViewModel>(new { truckDispatchId, vehicleId });
            return Open<LoadDetailsViewModel>();
        }

        /// <summary>
        /// Flattens the visible rows, dealer names and VINs in list order, into one comma-separated
        /// string so that expansion and removal can be compared as text.
        /// </summary>
        static string Rows(LoadDetailsViewModel details) => string.Join(",", details.LoadList.Select(r => r.GetValue()));

        [Fact]
        public void DetailsListTheDealersAndExpandOneAtATime()
        {
            var details = OpenDetails(1003);
            // Dispatch 1003 has three vehicles under two dealers. Only the dealers show at first,
            // and the add button is hidden for this load.
            Assert.Equal("Load: 5003 | VINS: 3 | $525.0", details.HeaderTitle);
            Assert.False(details.IsAddVisible);
            Assert.Equal("Sunset Motors,Valley Auto Group", Rows(details));
            Assert.Same(details, Top<LoadInfoViewModel>().Parent);
            Assert.Equal(1003, Top<LoadInfoViewModel>().Load.TruckDispatchId);

            // Expanding the second dealer inserts its single vehicle right after it.
            Act(() => details.OnLoadItemSelectedCommand.Execute(details.LoadList[1]));
            Assert.Equal("Sunset Motors,Valley Auto Group,5YJSA1E26HF198765", Rows(details));
            // Expanding the first dealer collapses the second, so only one dealer is open at a
            // time. Its two vehicles are inserted directly after it, and the dealer panel shows
            // its location.
            Act(() => details.OnLoadItemSelectedCommand.Execute(details.LoadList[0]));
            Assert.Equal("Sunset Motors,3VWDX7AJ5DM356789,4T1BF1FK5CU123456,Valley Auto Group", Rows(details));
            Assert.Equal(0, details.Selected);
            Assert.Equal("Corona, CA 92501", Top<DealerInfoViewModel>().Location);

            // Row 2 is the second vehicle of the first dealer. Selecting it again deselects it,
            // which sets Selected to -1 and returns the panel to load info.
            var vehicle = details.LoadList[2];
            Act(() => details.OnLoadItemSelectedCommand.Execute(vehicle));
            Assert.Equal(2, details.Selected);
            Assert.Equal("4T1BF1FK5CU123456", Top<VehicleInfoViewModel>().Line2Text);
            Act(() => details.OnLoadItemSelectedCommand.Execute(vehicle));
            Assert.Equal(-1, details.Selected);
            Top<LoadInfoViewModel>();

            // Selecting an expanded dealer a second time collapses it and leaves load info on top.
            Act(() => details.OnLoadItemSelectedCommand.Execute(details.LoadList[0]));
            Act(() => details.OnLoadItemSelectedCommand.Execute(details.LoadList[0]));
            Assert.Equal("Sunset Motors,Valley Auto Group", Rows(details));
            Top<LoadInfoViewModel>();
        }

        [Fact]
        public void OnIosTheDetailsUseTheirOwnChildScreens()
        {
            LogIn();
            // With the platform set to iOS before Show, the details screen stays on top and passes
            // its own child panels to CurrentFragment instead of presenting separate screens.
            CrossDeviceInfo.Current.Platform = Plugin.DeviceInfo.Abstractions.Platform.iOS;
            Show<LoadDetailsViewModel>(new { truckDispatchId = 1003 });
            var details = Open<LoadDetailsViewModel>();
            Assert.Same(details, Top<LoadDetailsViewModel>());
            Assert.Same(details.LoadInfo, Tools.CurrentFragment);
            Assert.Same(details.LoadDetails, details.LoadInfo.Load);
            Act(() => details.OnLoadItemSelectedCommand.Execute(details.LoadList[0]));
            Assert.Same(details.DealerInfo, Tools.CurrentFragment);
            Assert.Equal(501, details.DealerInfo.Dealer.DealerId);
            // Row 1 is now the first vehicle under the expanded dealer 501, which is vehicle 3.
            Act(() => details.OnLoadItemSelectedCommand.Execute(details.LoadList[1]));
            Assert.Same(details.VehicleInfo, Tools.CurrentFragment);
            Assert.Equal(3, details.VehicleInfo.Vehicle.VehicleId);
        }

        [Fact]
        public void OpeningOnAVehicleExpandsItsDealerAndSelectsIt()
        {
            // Opening on vehicle 4 gives the same rows as expanding the first dealer by hand, with
            // row 2 selected.
            var details = OpenDetails(1003, 4);
            Assert.Equal("Sunset Motors,3VWDX7AJ5DM356789,4T1BF1FK5CU123456,Valley Auto Group", Rows(details));
            Assert.Equal(2, details.Selected);
            Assert.Equal(4, Top<VehicleInfoViewModel>().Vehicle.VehicleId);
        }

        [Fact]
        public void NextStatusDispatchesAWaitingLoad()
        {
            // Load 1001 starts with the add button visible. After the confirmed dispatch its
            // status id becomes 2 and the shown status reads Dispatched. The load panel is then
            // given the same refreshed details object.
            var details = OpenDetails(1001);
            Assert.True(details.IsAddVisible);
            Dialogs.AnswerConfirm(true);
            Act(() => Top<LoadInfoViewModel>().OnNextStatus.Execute(null));
            Assert.Equal("Are you sure you want to dispatch the load?", Dialogs.Confirms.Single().Message);
            Assert.Equal(2, Data.Loads.Single(l => l.TruckDispatchId == 1001).TruckDispatchStatusTypeId);
            Assert.Equal("Dispatched", details.LoadDetails.LoadStatus);
            Assert.False(details.IsAddVisible);
            Assert.Same(details.LoadDetails, Top<LoadInfoViewModel>().Load);
        }

        [Fact]
        public void NextStatusOfAGateLoadOpensTheGateSignature()
        {
            var details = OpenDetails(1002);
            // The test takes Data.Loads[1] to be load 1002. Removing it from the store makes the
            // next status fail with a not-found alert and no signature screen. Putting it back at
            // the same index lets the confirmed step open the gate signature while the status id
            // stays 1.
            var gateLoad = Data.Loads[1];
            Data.Loads.Remove(gateLoad);
            Dialogs.AnswerConfirm(true);
            Act(() => details.OnNextStatus.Execute(null));
            Assert.Equal(new[] { "Load not found" }, Alerts);
            Assert.DoesNotContain(MvxPresenter.Screens, s => s is GrabGateSignatureViewModel);

            Data.Loads.Insert(1, gateLoad);
            Dialogs.AnswerConfirm(true);
            Act(() => details.OnNextStatus.Execute(null));
            Top<GrabGateSignatureViewModel>();
            Assert.Equal(1, Data.Loads.Single(l => l.TruckDispatchId == 1002).TruckDispatchStatusTypeId);
        }

        [Fact]
        public void NextStatusOfADispatchedLoadNeedsADealerThenOpensDelivery()
        {
            var details = OpenDetails(1003);
            // With no dealer selected the command only alerts. After dealer 501 is selected and
            // the prompt confirmed, the delivery screen opens with dealer id D501 and its
            // acceptance child on top, and the details screen is closed.
            Act(() => details.OnNextStatus.Execute(null));
            Assert.Equal(new[] { "Please select a dealer to deliver" }, Alerts);

            Act(() => details.OnLoadItemSelectedCommand.Execute(details.LoadList[0]));
            Dialogs.AnswerConfirm(true);
            Act(() => Top<DealerInfoViewModel>().OnNextStatus.Execute(null));
            Assert.Equal("Are you sure you want to deliver this load?", Dialogs.Confirms.Single().Message);
            Assert.Equal("D501", Open<DeliveryAcceptanceMainViewModel>().CurrentDealerId);
            Assert.Same(Open<DeliveryAcceptanceMainViewModel>(), Top<DeliveryAcceptanceViewModel>().Parent);
            Assert.DoesNotContain(details, MvxPresenter.Screens);
        }

        [Fact]
        public void ADeliveredDealerIsNotDeliveredAgain()
        {
            // Marking both of the first dealer's vehicles as delivered makes the next status alert
            // without any confirm prompt.
            foreach (var id in new[] { 3, 4 })
                Vehicle(id).Status = "Delivery";
            var details = OpenDetails(1003);
            Act(() => details.OnLoadItemSelectedCommand.Execute(details.LoadList[0]));
            Act(() => details.SetNextStatus());
            Assert.Equal(new[] { "This dealer has already been Delivered." }, Alerts);
            Assert.Empty(Dialogs.Confirms);
        }

        [Fact]
        public void RemovingVehiclesDropsTheirRowsAndTheEmptiedDealer()
        {
            var details = OpenDetails(1003);
            Act(() => details.OnLoadItemSelectedCommand.Execute(details.LoadList[0]));
            Act(() => details.OnLoadItemSelectedCommand.Execute(details.LoadList[1]));
            // The first removal prompts with no answer queued, so vehicle 3 stays on dispatch
            // 1003.
            Act(() => Top<VehicleInfoViewModel>().OnDeleteVehicle.Execute(null));
            Assert.Equal(1003, Vehicle(3).TruckDispatchId);

            Dialogs.AnswerConfirm(true);
            // After a yes the vehicle leaves the load, its row disappears and the panel falls back
            // to load info.
            Act(() => Top<VehicleInfoViewModel>().OnDeleteVehicle.Execute(null));
            Assert.Null(Vehicle(3).TruckDispatchId);
            Assert.Equal("Sunset Motors,4T1BF1FK5CU123456,Valley Auto Group", Rows(details));
            Top<LoadInfoViewModel>();

            // Removing the dealer's last vehicle also drops the dealer row. That leaves vehicle 5
            // as the only vehicle in the load details.
            Act(() => details.OnLoadItemSelectedCommand.Execute(details.LoadList[1]));
            Dialogs.AnswerConfirm(true);
            Act(() => Top<VehicleInfoViewModel>().OnDeleteVehicle.Execute(null));
            Assert.Equal("Valley Auto Group", Rows(details));
            Assert.Equal(new[] { 5 }, details.LoadDetails.vehicles.Select(v => v.VehicleId));
        }

        [Fact]
        public void AVehicleAlreadyRemovedByItsInspectionIsDroppedWithoutAsking()
        {
            var details = OpenDetails(1003, 3);
            // When VINToRemoveVehicleId already names the vehicle, the delete skips the prompt,
            // resets the field to 0 and drops the row. The stored dispatch id stays 1003.
            Tools.VINToRemoveVehicleId = 3;
            Act(() => Top<VehicleInfoViewModel>().CallParentDeleteVehicle(3));
            Assert.Empty(Dialogs.Confirms);
            Assert.Equal(0, Tools.VINToRemoveVehicleId);
            Assert.Equal(1003, Vehicle(3).TruckDispatchId);
            Assert.Equal("Sunset Motors,4T1BF1FK5CU123456,Valley Auto Group", Rows(details));
        }

        [Fact]
        public void DealerDetailsSaveAnAddedEmailAndReturnToTheLoad()
        {
            var details = OpenDetails(1003);
            Act(() => details.OnLoadItemSelectedCommand.Execute(details.LoadList[0]));
            Act(() => Top<DealerInfoViewModel>().OnDealerDetailInfoCommand.Execute(null));
            var dealer = Top<DealerDetailInfoViewModel>();
            Assert.Equal("Corona, CA 92501", dealer.Location);

            // The duplicate check ignores case: the upper-case address matches the stored
            // lower-case one and the save is cancelled.
            dealer.SelectedDealer.EmailToAdd = "SALES@sunset.example";
            Act(() => dealer.OnUpdateDealerCommand.Execute(null));
            Assert.Equal(new[] { "That email address already exists for this dealer. Save cancelled" }, Alerts);

            // A new address is appended to the stored list after a semicolon, and the dealer
            // screen closes back to the load details of 1003.
            dealer.SelectedDealer.EmailToAdd = "dock@sunset.example";
            Act(() => dealer.OnUpdateDealerCommand.Execute(null));
            Assert.Equal("sales@sunset.example;dock@sunset.example", Data.Dealers.Single(d => d.DealerId == 501).DealerEmail);
            Assert.Equal(1003, Open<LoadDetailsViewModel>().LoadDetails.TruckDispatchId);
            Assert.DoesNotContain(dealer, MvxPresenter.Screens);
        }
    }
}
