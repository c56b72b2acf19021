/*
 * Exercises the load-selection screen through the AppTest harness: each test logs in, shows
 * SelectLoadViewModel, runs its Setup inside Act, then drives its commands and checks both the
 * view model and the test backend in Data. A confirmation dialog is answered ahead of time with
 * Dialogs.AnswerConfirm before the command that raises it, and screen changes are read from
 * MvxPresenter through Top and Open. The tests rely on three fixture loads, 1001 to 1003; the
 * counts show two starting as waiting and one as dispatched.
 */
using System.Linq;
using CYVOVAN.Mobile.ePOD.Utility;
using CYVOVAN.Mobile.ePOD.ViewModels;
using MvvmCross.Core.ViewModels;
using Xunit;

namespace CYVOVAN.Mobile.ePOD.Tests
{
    public class SelectLoadTests : AppTest
    {
        /// <summary>
        /// The view model is captured from the top before Setup runs, because Setup pushes the
        /// notifications screen above it, so Top&lt;SelectLoadViewModel&gt; would fail afterwards.
        /// </summary>
        SelectLoadViewModel OpenLoads()
        {
            LogIn();
            Show<SelectLoadViewModel>();
            var loads = Top<SelectLoadViewModel>();
            Act(loads.Setup);
            return loads;
        }

        [Fact]
        public void SetupListsTheLoadsWithCountsAndSummaryThenNotifications()
        {
            var loads = OpenLoads();
            Assert.Equal(new[] { 1001, 1002, 1003 }, loads.LoadList.Select(l => l.TruckDispatchId));
            Assert.Equal(5, loads.VinCount);
            Assert.Equal(2, loads.WaitingLoadsCount);
            Assert.Equal(1, loads.DispatchedLoadsCount);
            Assert.True(loads.ListIsEmpty);
            // Setup selects the first load, and both text lines are built from it: its address,
            // then its status, date and amount.
            Assert.Same(loads.LoadList[0], loads.SelectedLoad);
            Assert.Equal("1200 Harbor Rd Riverside, CA 92501", loads.Line1Text);
            Assert.Equal("Waiting 12/10/26 | $150.0", loads.Line2Text);
            Assert.Equal(loads.LoadList[0].ManufacturerImage.base64, Data.ManufacturerImages[0].base64);
            // Setup ends with the notifications screen on top, because this session has not viewed
            // them yet.
            Top<NotificationViewModel>();
        }

        [Theory]
        [InlineData(false, false, true)]
        [InlineData(true, false, false)]
        [InlineData(true, true, true)]
        public void NotificationsOpenFirstUnlessViewedAndNoneRequired(bool viewed, bool required, bool opens)
        {
            // Truth table: notifications open unless the session has already viewed them, but
            // priority type 3 opens them again even then; with priority 1 and viewed set, the load
            // list stays on top.
            LogIn();
            Show<SelectLoadViewModel>();
            // Both flags are set after Show but before Setup, since Setup is where the decision is
            // made.
            Tools.ViewedNotificationsInSession = viewed;
            Tools.UserInfo.Notifications.ForEach(n => n.NotificationPriorityTypeID = required ? 3 : 1);
            Act(Top<SelectLoadViewModel>().Setup);
            Assert.Equal(opens, MvxPresenter.Top is NotificationViewModel);
        }

        [Fact]
        public void TheMenuAndNewLoadOpenTheirScreens()
        {
            var loads = OpenLoads();
            // NavigateTo indexes 0, 1 and 2 push notifications, about and test area in turn, each
            // read from the top of the same presenter stack.
            Act(() => loads.NavigateTo(0));
            Top<NotificationViewModel>();
            Act(() => loads.NavigateTo(1));
            Top<AboutViewModel>();
            Act(() => loads.NavigateTo(2));
            Top<TestAreaViewModel>();
            Act(() => loads.NewLoadCommand.Execute(null));
            // A new load opens vehicle entry with the truck dropdown enabled.
            Assert.True(Top<AddVehicleViewModel>().EnableTruckDDL);
        }

        [Fact]
        public void AWaitingLoadIsDispatchedAfterAYes()
        {
            var loads = OpenLoads();
            // The command acts on SelectedLoad, which Setup set to 1001; with no yes queued,
            // status stays 1 (waiting).
            Act(() => loads.OnOpenLoadDetailsCommand.Execute(null));
            Assert.Equal(1, Data.Loads.Single(l => l.TruckDispatchId == 1001).TruckDispatchStatusTypeId);
            Dialogs.AnswerConfirm(true);
            // After a yes the status becomes 2, vehicle 1 reads "Dispatch" and the counts shift
            // from 2 waiting, 1 dispatched to 1 and 2.
            Act(() => loads.OnOpenLoadDetailsCommand.Execute(null));
            Assert.Equal(2, Data.Loads.Single(l => l.TruckDispatchId == 1001).TruckDispatchStatusTypeId);
            Assert.Equal("Dispatch", Vehicle(1).Status);
            Assert.Equal(2, loads.DispatchedLoadsCount);
            Assert.Equal(1, loads.WaitingLoadsCount);
        }

        [Fact]
        public void AWaitingGateLoadFetchesItsDamagesAndOpensTheGateSignature()
        {
            var loads = OpenLoads();
            // Selects 1002, which takes the gate path; it is removed from the backend so the fetch
            // after the yes fails.
            Act(() => loads.OpenLoad(loads.LoadList[1]));
            var gateLoad = Data.Loads[1];
            Data.Loads.Remove(gateLoad);
            Dialogs.AnswerConfirm(true);
            Act(() => loads.OnOpenLoadDetailsCommand.Execute(null));
            // The failure surfaces as one alert, and no gate signature screen is pushed.
            Assert.Equal(new[] { "Load not found" }, Alerts);
            Assert.DoesNotContain(MvxPresenter.Screens, s => s is GrabGateSignatureViewModel);

            // Reinserted at the same index so the fixture order is unchanged; this time the damage
            // list is fetched (set but empty) and the gate signature screen opens.
            Data.Loads.Insert(1, gateLoad);
            Dialogs.AnswerConfirm(true);
            Act(() => loads.OnOpenLoadDetailsCommand.Execute(null));
            Assert.NotNull(Tools.CurrentDamageList);
            Assert.Empty(Top<GrabGateSignatureViewModel>().DamageList);
            // Opening the gate signature does not dispatch: status stays 1.
            Assert.Equal(1, Data.Loads.Single(l => l.TruckDispatchId == 1002).TruckDispatchStatusTypeId);
        }

        [Fact]
        public void ADispatchedLoadOpensItsDetails()
        {
            var loads = OpenLoads();
            // 1003 is already dispatched, so its details open directly without any confirmation.
            Act(() => loads.OpenLoad(loads.LoadList[2]));
            Act(() => loads.OnOpenLoadDetailsCommand.Execute(null));
            Assert.Equal(1003, Open<LoadDetailsViewModel>().LoadDetails.TruckDispatchId);
            Assert.Empty(Dialogs.Confirms);
        }

        [Fact]
        public void ReloadFetchesTheListAgain()
        {
            var loads = OpenLoads();
            // Reload fetches from the backend again, so the removed load drops out: three becomes
            // two, and the refreshing flag is cleared at the end.
            Data.Loads.RemoveAt(0);
            Act(() => loads.ReloadCommand.Execute(null));
            Assert.Equal(2, loads.LoadList.Count);
            Assert.False(loads.IsRefreshing);
        }
    }
}
