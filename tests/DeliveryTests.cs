/*
 * Tests of delivery acceptance on the dispatched load 1003, and of the gate signature on load
 * 1002. A delivery test logs in, opens the load details, picks a dealer row, and confirms the move
 * to the next status to reach the acceptance screen. After that, confirm and prompt answers queued
 * on the dialogs stub play the person holding the phone. The stub answers no to an unqueued
 * confirm and cancels an unqueued prompt, which some tests rely on. Results are read from the
 * presenter's top screen, the dialogs recorded, and the back office's deliveries, damage reports,
 * vehicles and loads.
 */
using System.Linq;
using CYVOVAN.Mobile.ePOD.ViewModels;
using CYVOVAN.Mobile.Models;
using Xunit;

namespace CYVOVAN.Mobile.ePOD.Tests
{
    public class DeliveryTests : AppTest
    {
        /// <summary>
        /// Opens delivery acceptance for one dealer of the dispatched load 1003 (0: Sunset Motors, with
        /// kept cash, STI and the receipt; 1: Valley Auto Group, with neither and a damaged vehicle).
        /// </summary>
        DeliveryAcceptanceViewModel OpenDelivery(int dealerRow)
        {
            LogIn();
            Show<LoadDetailsViewModel>(new { truckDispatchId = 1003 });
            var details = Open<LoadDetailsViewModel>();
            Act(() => details.OnLoadItemSelectedCommand.Execute(details.LoadList[dealerRow]));
            // The status step asks a confirm; without this queued yes, the stub would answer no
            // and the acceptance screen would not open.
            Dialogs.AnswerConfirm(true);
            Act(() => details.OnNextStatus.Execute(null));
            // Clears the setup's recorded dialogs and any unused answers, so each test counts
            // alerts and confirms from zero.
            Dialogs.Reset();
            return Top<DeliveryAcceptanceViewModel>();
        }

        /// <summary>
        /// Dealer row 0 holds vehicles 3 and 4, and row 1 holds vehicle 5, per the assertions
        /// below.
        /// </summary>
        LoadVehicleModel Listed(DeliveryAcceptanceViewModel screen, int vehicleId) => screen.Parent.Vehicles.Single(v => v.VehicleId == vehicleId);

        [Fact]
        public void AcceptedVehiclesAreDeliveredWithSignatureAndReceipt()
        {
            var screen = OpenDelivery(0);
            var main = screen.Parent;
            Assert.Equal("Accepted: 2 | Rejected: 0", screen.CountString);
            Assert.Equal("Sunset Motors", main.DealerName);
            Assert.True(main.IsSafePlaceNeeded);
            Assert.Equal(0, main.DamageCount);

            // Submit prompts twice. The first answer is the signor name, stored trimmed. An OK on
            // the second keeps the drop-off safe; a cancel marks it unsafe and keeps its text as
            // the comment, as SubmitRefusesAShortSignorOrCommentAndUnconfirmedCash shows.
            Dialogs.AnswerPrompt(true, " Sam Signer ");
            Dialogs.AnswerPrompt(true, "");
            Act(() => screen.OnSubmitCommand.Execute(null));
            var sign = Top<GrabSignatureViewModel>();
            Assert.True(sign.IsAccepted);
            Assert.Equal("VINS: DM356789, CU123456", sign.VinList);
            Act(() => sign.submitSignature("YWNjZXB0"));

            var receipt = Top<CaptureDealerDRViewModel>();
            // This dealer requires a receipt picture, so the first submit only alerts.
            Act(() => receipt.OnSubmitCommand.Execute(null));
            Assert.Equal(new[] { "A picture of the Dealer Delivery Receipt is required for this dealer." }, Alerts);
            // Both a thumbnail and a full-size image are set; the full-size one is what the
            // delivery stores.
            receipt.Base64 = "dG4=";
            receipt.FullSizeBase64 = "cmVjZWlwdA==";
            Act(() => receipt.OnSubmitCommand.Execute(null));

            var delivery = Data.Deliveries.Single();
            Assert.Equal("Sam Signer", delivery.SignorName);
            Assert.Equal("YWNjZXB0", delivery.AcceptSignature.base64);
            Assert.Equal("cmVjZWlwdA==", delivery.DealerDeliveryReceipt.base64);
            Assert.Equal(SignatureTypes.Dealer_Signature, delivery.SignatureTypeId);
            Assert.True(delivery.IsSafePlace);
            // Vehicles 3 and 4 belong to this dealer and are delivered; vehicle 5 belongs to the
            // other dealer and stays in Dispatch.
            Assert.Equal(new[] { "Delivery", "Delivery", "Dispatch" }, new[] { 3, 4, 5 }.Select(id => Vehicle(id).Status));
            Assert.Equal(6, Data.Loads.Single(l => l.TruckDispatchId == 1003).TruckDispatchStatusTypeId);
            Top<NotificationViewModel>();
        }

        [Fact]
        public void ARejectionTakesTheRejectSignatureBeforeTheReceipt()
        {
            var screen = OpenDelivery(0);
            // Toggling an accepted vehicle asks a confirm, and yes rejects it.
            Dialogs.AnswerConfirm(true);
            Act(() => screen.OnVehicleToggled.Execute(Listed(screen, 4)));
            Assert.Equal("Accepted: 1 | Rejected: 1", screen.CountString);

            Dialogs.AnswerPrompt(true, "Sam Signer");
            Dialogs.AnswerPrompt(true, "");
            Act(() => screen.OnSubmitCommand.Execute(null));
            // The accept signature leads to a second signature screen listing only the rejected
            // VIN, before the receipt.
            Act(() => Top<GrabSignatureViewModel>().submitSignature("YWNjZXB0"));
            var reject = Top<GrabSignatureViewModel>();
            Assert.False(reject.IsAccepted);
            Assert.Equal("VINS: CU123456", reject.VinList);
            Act(() => reject.submitSignature("cmVqZWN0"));
            var receipt = Top<CaptureDealerDRViewModel>();
            receipt.Base64 = "dG4=";
            receipt.FullSizeBase64 = "cmVjZWlwdA==";
            Act(() => receipt.OnSubmitCommand.Execute(null));

            Assert.Equal("cmVqZWN0", Data.Deliveries.Single().RejectSignature.base64);
            Assert.Equal("Delivery", Vehicle(3).Status);
            Assert.Equal("Vehicle Rejected", Vehicle(4).Status);
        }

        [Fact]
        public void ADealerWithoutReceiptIsDeliveredAfterTheSignatureThenTheLoadsOpen()
        {
            // The driver's notifications are cleared, and the test expects load selection at the
            // end rather than the notifications screen reached in the first test.
            Driver.User.Notifications.Clear();
            var screen = OpenDelivery(1);
            Assert.Equal(1, screen.Parent.DamageCount);
            Dialogs.AnswerPrompt(true, "Val Manager");
            Dialogs.AnswerPrompt(true, "");
            Act(() => screen.OnSubmitCommand.Execute(null));
            var sign = Top<GrabSignatureViewModel>();
            Assert.True(screen.Parent.IsDamageEmailVisible);
            // The signature screen lists this dealer's one damage.
            Assert.Equal("02-2-1", sign.DamageList.Single().FormattedDamageString);
            Act(() => sign.submitSignature("YWNjZXB0"));
            Assert.Equal("Delivery", Vehicle(5).Status);
            Top<SelectLoadViewModel>();
        }

        [Fact]
        public void TogglingRejectsAfterAYesClearsKeptCashAndAcceptsWithoutAsking()
        {
            var screen = OpenDelivery(0);
            var main = screen.Parent;
            foreach (var vehicle in main.Vehicles)
                vehicle.IsKeptCash = true;
            main.UpdateKeptCashAmount();
            // No answer is queued, so the confirm answers no and vehicle 3 stays accepted.
            Act(() => screen.OnVehicleToggled.Execute(Listed(screen, 3)));
            Assert.True(Listed(screen, 3).IsAccepted);

            Dialogs.AnswerConfirm(true);
            // Yes rejects vehicle 4 and clears its kept cash. The total drops from 350 to 100, so
            // vehicle 4 carried 250 and vehicle 3 carried 100.
            Act(() => screen.OnVehicleToggled.Execute(Listed(screen, 4)));
            Assert.False(Listed(screen, 4).IsAccepted);
            Assert.False(Listed(screen, 4).IsKeptCash);
            Assert.Equal(100m, main.KeptCashCount);

            // Re-accepting a rejected vehicle asks nothing, so only the two earlier toggles left
            // confirms.
            Act(() => screen.OnVehicleToggled.Execute(Listed(screen, 4)));
            Assert.True(Listed(screen, 4).IsAccepted);
            Assert.Equal(2, Dialogs.Confirms.Count);
        }

        [Fact]
        public void KeptCashTotalsTheRatesWithTheCashType()
        {
            var main = OpenDelivery(0).Parent;
            foreach (var vehicle in main.Vehicles)
                vehicle.IsKeptCash = true;
            // Marking both vehicles gives 100 + 250 = 350, each with cash type 2.
            Assert.Equal(350m, main.UpdateKeptCashAmount());
            Assert.All(main.Vehicles, v => Assert.Equal(2, v.KeptCashTypeID));
            Assert.True(main.IsAnyKeptCash);
            Assert.Equal("Due $350.00", main.KeptCashCountDisplay);

            // With a driver check, the marked vehicle's type becomes 1. The unmarked vehicle 3
            // gets type 0 and amount 0, leaving 250 from vehicle 4.
            main.IsDriverCheck = true;
            main.Vehicles[0].IsKeptCash = false;
            Assert.Equal(250m, main.UpdateKeptCashAmount());
            Assert.Equal(new[] { 0, 1 }, main.Vehicles.Select(v => v.KeptCashTypeID));
            Assert.Equal(0m, main.Vehicles[0].KeptCashAmount);
        }

        [Fact]
        public void KeptCashSelectsAllThenTogglesOneWithItsConfirmation()
        {
            var screen = OpenDelivery(0);
            Dialogs.AnswerConfirm(true);
            // After a yes, the kept-cash screen opens with every vehicle marked.
            Act(() => screen.Parent.OnVerifyKeptCashCommandAcceptReject.Execute(null));
            var cash = Top<KeptCashViewModel>();
            Assert.All(screen.Parent.Vehicles, v => Assert.True(v.IsKeptCash));
            Assert.Equal("Driver should collect: $350.00", cash.KeptCashCountDisplay);
            Assert.Equal("Clear All", cash.SelectAllDisplay);

            // Select all with everything marked clears all.
            Act(() => cash.OnSelectAllKeptCashCommand.Execute(null));
            Assert.Equal("Driver should collect: $0.00", cash.KeptCashCountDisplay);
            Assert.Equal("Select All", cash.SelectAllDisplay);

            Dialogs.AnswerConfirm(true);
            // Marking vehicle 4 asks for confirmation of the money; yes adds its 250.
            Act(() => cash.OnKeptCashToggled.Execute(Listed(screen, 4)));
            Assert.Equal("Driver should collect: $250.00", cash.KeptCashCountDisplay);
            Assert.Equal("Are you sure you received the money for delivery of this VIN?", Dialogs.Confirms.Last().Message);

            // A rejected vehicle can't be marked for cash: an alert is shown, no confirm is asked,
            // and the flag stays off.
            Listed(screen, 3).IsAccepted = false;
            Act(() => cash.OnKeptCashToggled.Execute(Listed(screen, 3)));
            Assert.False(Listed(screen, 3).IsKeptCash);
            Assert.Equal("The VIN has not been accepted. Please mark the vin as accepted to collect cash on delivery?", Alerts.Single());
        }

        [Fact]
        public void KeptCashAndStiAreRefusedForADealerWithoutThem()
        {
            var main = OpenDelivery(1).Parent;
            Act(() => main.OnVerifyKeptCashCommandAcceptReject.Execute(null));
            Act(() => main.BtnSTICommand.Execute(null));
            Assert.Equal(new[] { "The Center for this load does not permit Kept Cash deliveries", "This dealer does not permit STI deliveries" }, Alerts);
            // Both refusals are alerts only; no confirm is asked for this dealer.
            Assert.Empty(Dialogs.Confirms);
        }

        [Fact]
        public void SubmitRefusesAShortSignorOrCommentAndUnconfirmedCash()
        {
            var screen = OpenDelivery(0);
            // A one-letter name is refused before the second prompt, so only one answer is queued.
            Dialogs.AnswerPrompt(true, "A");
            Act(() => screen.OnSubmitCommand.Execute(null));
            Dialogs.AnswerPrompt(true, "Sam Signer");
            // Cancelling the second prompt marks the drop-off unsafe, and the one-character
            // comment "x" is refused.
            Dialogs.AnswerPrompt(false, "x");
            Act(() => screen.OnSubmitCommand.Execute(null));
            Assert.Equal(new[] { "Please enter a Signor Name before continuing", "Please enter comments about the Unsafe drop off location" }, Alerts);

            // Kept cash of 100 on vehicle 3 makes submit ask a confirm. None is queued, so it
            // answers no and the screen stays.
            Listed(screen, 3).IsKeptCash = true;
            screen.Parent.UpdateKeptCashAmount();
            Dialogs.AnswerPrompt(true, "Sam Signer");
            Dialogs.AnswerPrompt(false, "gate locked, left by office");
            Act(() => screen.OnSubmitCommand.Execute(null));
            Assert.Equal("By clicking Yes, you confirm that you received $100.00 for delivery of the accepted vins.", Dialogs.Confirms.Single().Message);
            Assert.Same(screen, Top<DeliveryAcceptanceViewModel>());
            Assert.False(screen.Parent.IsSafePlace);
            Assert.Equal("gate locked, left by office", screen.Parent.SafePlaceComments);
        }

        [Fact]
        public void StiDeliversEveryVehicleWithoutSignatures()
        {
            var screen = OpenDelivery(0);
            Dialogs.AnswerConfirm(true);
            // Vehicle 4 is rejected first, yet STI delivers both vehicles.
            Act(() => screen.OnVehicleToggled.Execute(Listed(screen, 4)));
            // STI asks one prompt and one confirm, and stores an empty accept signature.
            Dialogs.AnswerPrompt(true, "");
            Dialogs.AnswerConfirm(true);
            Act(() => screen.Parent.BtnSTICommand.Execute(null));
            var delivery = Data.Deliveries.Single();
            Assert.Equal(new[] { 3, 4 }, delivery.AcceptedVINs.Select(v => v.VehicleId));
            Assert.Equal("", delivery.AcceptSignature.base64);
            Assert.Equal("Delivery", Vehicle(4).Status);
            Top<NotificationViewModel>();
        }

        [Fact]
        public void TheDamageReportIsSentToAPromptedAddress()
        {
            var main = OpenDelivery(0).Parent;
            // "a" is refused as an address.
            Dialogs.AnswerPrompt(true, "a");
            Act(() => main.BtnEmailDamageCommand.Execute(null));
            Assert.Equal(new[] { "Please enter an email address if sending damage email" }, Alerts);
            // The address is stored trimmed, and the report is keyed to dealer row 0's group,
            // D501.
            Dialogs.AnswerPrompt(true, " ops@haulers.example ");
            Act(() => main.BtnEmailDamageCommand.Execute(null));
            var report = Data.DamageReports.Single();
            Assert.Equal("ops@haulers.example", report.EmailAddressList);
            Assert.Equal("D501", report.MobileGroupByKey);
            Assert.Equal("Email is in queue to send. Please allow up to 5 minutes.", Alerts.Last());
        }

        [Fact]
        public void TheSignatureScreenSendsTheDamageReportToo()
        {
            var screen = OpenDelivery(1);
            Dialogs.AnswerPrompt(true, "Val Manager");
            Dialogs.AnswerPrompt(true, "");
            Act(() => screen.OnSubmitCommand.Execute(null));
            Dialogs.AnswerPrompt(true, "ops@haulers.example");
            // The address is prompted here as well, and the report goes under dealer row 1's key,
            // D502.
            Act(() => Top<GrabSignatureViewModel>().SendInspectionDamages());
            Assert.Equal("D502", Data.DamageReports.Single().MobileGroupByKey);
        }
    }

    public class GateSignatureTests : AppTest
    {
        [Fact]
        public void TheGateSignatureIsSavedAndDispatchesTheLoad()
        {
            LogIn();
            Show<GrabGateSignatureViewModel>(new { truckDispatchId = 1002 });
            var screen = Top<GrabGateSignatureViewModel>();
            // An empty signature only alerts; the filled one is stored under its dispatch id and
            // leaves load selection on top.
            Act(() => screen.SubmitSignature(""));
            Assert.Equal(new[] { "The signature was empty!" }, Alerts);
            Act(() => screen.SubmitSignature("Z2F0ZQ=="));
            Assert.Equal("Z2F0ZQ==", Data.GateSignatures[1002].DocumentImage.base64);
            Assert.Equal(2, Data.Loads.Single(l => l.TruckDispatchId == 1002).TruckDispatchStatusTypeId);
            Top<SelectLoadViewModel>();
        }
    }
}
