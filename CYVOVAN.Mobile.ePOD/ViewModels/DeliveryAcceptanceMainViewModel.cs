/*
 * Runs the screen where a driver hands vehicles over to one dealer, or all open vehicles on the
 * load when the group key is empty. Init reads the stored load details, keeps only vehicles not
 * yet rejected or delivered, copies the dealer's settings, and stores itself in the shared
 * Utility.Tools.CurrentParent. The public properties hold the hand-over state: images, signer,
 * receipt, kept cash and safe place. Submit or the STI command send that state through
 * ILoadService.DeliverVehicles, then navigate according to the user's notifications. Kept-cash
 * totals, the damage count and the damage email are also handled here, with each network call
 * inside a loading dialog and an error alert.
 */
namespace CYVOVAN.Mobile.ePOD.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Acr.UserDialogs;
    using Interfaces;
    using Models;
    using Models.Responses;
    using Base;
    using MvvmCross.Core.ViewModels;
    using Plugin.DeviceInfo;

    /// <summary>
    /// Each user action here follows the same pattern: a loading overlay, one or more ILoadService
    /// or LoginService calls, then HideLoading on both the success and the catch paths, so the
    /// overlay never stays up after an exception.
    /// </summary>
    public class DeliveryAcceptanceMainViewModel : BaseViewModel
    {
        /// <summary>
        /// Injected by the constructor and used for every load and damage request this screen
        /// makes.
        /// </summary>
        private readonly ILoadService loadService;
        private ObservableCollection<LoadVehicleModel> vehicles;
        private int truckDispatchId;
        private bool isSTI;
        private string currentDealerId;
        private int damageCount;
        private string keptCashCountDisplay;
        private bool isDriverCheck;

        public ObservableCollection<LoadVehicleModel> Vehicles
        {
            get
            {
                return this.vehicles;
            }

            set
            {
                this.vehicles = value;
                this.RaisePropertyChanged(() => this.Vehicles);
            }
        }

        public int TruckDispatchId
        {
            get
            {
                return this.truckDispatchId;
            }

            set
            {
                this.truckDispatchId = value;
                this.RaisePropertyChanged(() => this.TruckDispatchId);
            }
        }

        public bool IsSTI
        {
            get
            {
                return this.isSTI;
            }

            set
            {
                this.isSTI = value;
                this.RaisePropertyChanged(() => this.IsSTI);
            }
        }

        public string CurrentDealerId
        {
            get
            {
                return this.currentDealerId;
            }

            set
            {
                this.currentDealerId = value;
                this.RaisePropertyChanged(() => this.CurrentDealerId);
            }
        }

        public int DamageCount
        {
            get
            {
                return this.damageCount;
            }

            set
            {
                this.damageCount = value;
                this.RaisePropertyChanged(() => this.DamageCount);
            }
        }

        public string KeptCashCountDisplay
        {
            get
            {
                return this.keptCashCountDisplay;
            }

            set
            {
                this.keptCashCountDisplay = value;
                this.RaisePropertyChanged(() => this.KeptCashCountDisplay);
            }
        }

        public bool IsDriverCheck
        {
            get
            {
                return this.isDriverCheck;
            }

            set
            {
                this.isDriverCheck = value;
                this.RaisePropertyChanged(() => this.IsDriverCheck);
            }
        }

        private decimal keptCashCount;
        /// <summary>
        /// Setting this keeps the cash flag and the display text in step. For example, 250.5 makes
        /// IsAnyKeptCash true and KeptCashCountDisplay "Due $250.50" under a US culture, while 0 or
        /// a negative value makes it false.
        /// </summary>
        public decimal KeptCashCount
        {
            get
            {
                return this.keptCashCount;
            }

            set
            {
                this.keptCashCount = value;
                this.RaisePropertyChanged(() => this.KeptCashCount);
                if (this.keptCashCount > 0)
                {
                    this.IsAnyKeptCash = true;
                }
                else
                {
                    this.IsAnyKeptCash = false;
                }
                // {0:C} formats with the current culture, so the currency symbol and separators
                // follow the device settings.
                this.KeptCashCountDisplay = String.Format("Due {0:C}", keptCashCount);
            }
        }

        /// <summary>
        /// Copied from the load details in Init. When true, OnSTIPressed asks whether the drop-off
        /// spot is safe before delivering.
        /// </summary>
        private bool isSafePlaceNeeded;
        public bool IsSafePlaceNeeded
        {
            get
            {
                return this.isSafePlaceNeeded;
            }
            set
            {
                this.isSafePlaceNeeded = value;
                this.RaisePropertyChanged(() => this.IsSafePlaceNeeded);
            }
        }

        /// <summary>
        /// Written only by SafePlaceResult: true when the driver answered Yes to the safe-location
        /// prompt.
        /// </summary>
        private bool isSafePlace;
        public bool IsSafePlace
        {
            get
            {
                return this.isSafePlace;
            }
            set
            {
                this.isSafePlace = value;
                this.RaisePropertyChanged(() => this.IsSafePlace);
            }
        }

        /// <summary>
        /// Trimmed text from the safe-place prompt, sent with both Submit and the STI delivery.
        /// </summary>
        private string safePlaceComments;
        public string SafePlaceComments
        {
            get
            {
                return this.safePlaceComments;
            }
            set
            {
                this.safePlaceComments = value;
                this.RaisePropertyChanged(() => this.SafePlaceComments);
            }
        }

        /// <summary>
        /// The dealer's kept-cash permission from Init; false whenever no dealer key is given. The
        /// kept-cash commands refuse to open the cash screen while it is false, and Submit passes
        /// it to DeliverVehicles.
        /// </summary>
        private bool isKeptCash;
        public bool IsKeptCash
        {
            get
            {
                return this.isKeptCash;
            }

            set
            {
                this.isKeptCash = value;
                this.RaisePropertyChanged(() => this.IsKeptCash);
            }
        }

        /// <summary>
        /// Derived in the KeptCashCount setter, so assign KeptCashCount rather than this to keep
        /// the two consistent.
        /// </summary>
        private bool isAnyKeptCash;
        public bool IsAnyKeptCash
        {
            get
            {
                return this.isAnyKeptCash;
            }
            set
            {
                this.isAnyKeptCash = value;
                this.RaisePropertyChanged(() => this.IsAnyKeptCash);
            }
        }

        private string acceptImageData;
        public string AcceptImageData
        {
            get
            {
                return this.acceptImageData;
            }
            set
            {
                this.acceptImageData = value;
                this.RaisePropertyChanged(() => this.AcceptImageData);
            }
        }

        private string rejectImageData;
        public string RejectImageData
        {
            get
            {
                return this.rejectImageData;
            }
            set
            {
                this.rejectImageData = value;
                this.RaisePropertyChanged(() => this.RejectImageData);
            }
        }

        private string dealerName;
        public string DealerName
        {
            get
            {
                return this.dealerName;
            }
            set
            {
                this.dealerName = value;
                this.RaisePropertyChanged(() => this.DealerName);
            }
        }

        private string dealerImage;
        public string DealerImage
        {
            get
            {
                return this.dealerImage;
            }
            set
            {
                this.dealerImage = value;
                this.RaisePropertyChanged(() => this.DealerImage);
            }
        }

        private string dealerAddress;
        public string DealerAddress
        {
            get
            {
                return this.dealerAddress;
            }
            set
            {
                this.dealerAddress = value;
                this.RaisePropertyChanged(() => this.DealerAddress);
            }
        }

        private string signorName;
        public string SignorName
        {
            get
            {
                return this.signorName;
            }
            set
            {
                this.signorName = value;
                this.RaisePropertyChanged(() => this.SignorName);
            }
        }

        private string emailDamageList;
        public string EmailDamageList
        {
            get
            {
                return this.emailDamageList;
            }
            set
            {
                this.emailDamageList = value;
                this.RaisePropertyChanged(() => this.EmailDamageList);
            }
        }

        private string dealerLocation;
        public string DealerLocation
        {
            get
            {
                return this.dealerLocation;
            }
            set
            {
                this.dealerLocation = value;
                this.RaisePropertyChanged(() => this.DealerLocation);
            }
        }

        private bool isSTIVisible;
        public bool IsSTIVisible
        {
            get
            {
                return this.isSTIVisible;
            }
            set
            {
                this.isSTIVisible = value;
                this.RaisePropertyChanged(() => this.IsSTIVisible);
            }
        }

        private bool isDamageEmailVisible;
        public bool IsDamageEmailVisible
        {
            get
            {
                return this.isDamageEmailVisible;
            }
            set
            {
                this.isDamageEmailVisible = value;
                this.RaisePropertyChanged(() => this.IsDamageEmailVisible);
            }
        }

        private bool isDealerDeliveryReceipt;
        public bool IsDealerDeliveryReceipt
        {
            get
            {
                return this.isDealerDeliveryReceipt;
            }
            set
            {
                this.isDealerDeliveryReceipt = value;
                this.RaisePropertyChanged(() => this.IsDealerDeliveryReceipt);
            }
        }

        private string dealerDeliveryReceipt;
        public string DealerDeliveryReceipt
        {
            get
            {
                return this.dealerDeliveryReceipt;
            }
            set
            {
                this.dealerDeliveryReceipt = value;
                this.RaisePropertyChanged(() => this.DealerDeliveryReceipt);
            }
        }

        /// <summary>
        /// Created on first access and cached, so bindings always get the same command instance.
        /// </summary>
        private IMvxCommand btnSTICommand;
        public IMvxCommand BtnSTICommand
        {
            get
            {
                return this.btnSTICommand ?? (this.btnSTICommand = new MvxCommand(this.OnSTIPressed));
            }
        }

        private IMvxCommand btnEmailDamageCommand;
        public IMvxCommand BtnEmailDamageCommand
        {
            get
            {
                return this.btnEmailDamageCommand ?? (this.btnEmailDamageCommand = new MvxCommand(this.OnEmailDamagePressed));
            }
        }

        /// <summary>
        /// The service is only stored here; nothing is loaded until Init runs.
        /// </summary>
        public DeliveryAcceptanceMainViewModel(ILoadService loadService)
        {
            this.loadService = loadService;
        }

        /// <summary>
        /// Called with the dealer's group key, or an empty string to work on every open vehicle of
        /// the load.
        /// </summary>
        public void Init(string mobileGroupByKey)
        {
            // Reads the load details object kept in Utility.Tools, which must already hold the
            // current load.
            var loadDetails = Utility.Tools.GetStoredObject<LoadDetailsModel>();
            // A missing IsSafePlaceNeeded value counts as false.
            this.IsSafePlaceNeeded = loadDetails.IsSafePlaceNeeded ?? false;
            // TruckDispatchId must be set before Setup, because Setup reads the backing field for
            // the damage-count request.
            this.TruckDispatchId = loadDetails.TruckDispatchId;
            this.CurrentDealerId = mobileGroupByKey;
            // Setup is async void and is not awaited, so DamageCount fills in after Init has
            // already returned.
            this.Setup(mobileGroupByKey);

            // An empty key selects every open vehicle regardless of dealer, leaves the dealer
            // fields unset, and turns STI and kept cash off.
            if (mobileGroupByKey == String.Empty)
            {
                this.Vehicles = new ObservableCollection<LoadVehicleModel>(loadDetails.vehicles.Where(x => ((x.VehicleStatusId != (int)VehicleStatusType.Vehicle_Rejected) && (x.VehicleStatusId != (int)VehicleStatusType.Delivery))).ToList());
                IsSTI = false;
                IsKeptCash = false;
            }
            else
            {
                this.Vehicles = new ObservableCollection<LoadVehicleModel>(loadDetails.vehicles.Where(x => x.MobileGroupByKey == mobileGroupByKey && ((x.VehicleStatusId != (int)VehicleStatusType.Vehicle_Rejected) && (x.VehicleStatusId != (int)VehicleStatusType.Delivery))).ToList());
                // Single throws unless exactly one dealer carries this key; that exception is not
                // caught here.
                var dealer = loadDetails.dealers.Where(x => x.MobileGroupByKey == mobileGroupByKey).Single();

                DealerName = dealer.DealerName;
                DealerAddress = dealer.DealerAddress;
                DealerLocation = string.Format("{0}, {1} {2}", dealer.DealerCity, dealer.DealerState, dealer.DealerZIP);
                // The manufacturer image is kept as a base64 string for the view to decode.
                DealerImage = dealer.ManufacturerImage.base64;
                SignorName = "";
                IsSTI = dealer.IsSTI;
                IsKeptCash = dealer.IsKeptCash;
                IsDealerDeliveryReceipt = dealer.IsDealerDeliveryReceipt;
            }

            // Every listed vehicle starts out accepted; the driver can then mark individual ones
            // otherwise.
            foreach (var vehicle in this.Vehicles)
            {
                vehicle.IsAccepted = true;
            }
            
            // Stored as the shared current parent in Utility.Tools.
            Utility.Tools.CurrentParent = this;
            
            // On Android the acceptance sub-screen opens straight away; other platforms stay on
            // this view model.
            if (CrossDeviceInfo.Current.Platform == Plugin.DeviceInfo.Abstractions.Platform.Android)
            {
                ShowViewModel<DeliveryAcceptanceViewModel>();
            }
        }

        /// <summary>
        /// Moves the last vehicle off the list and adds it back, which raises collection-change
        /// events that make bound lists redraw. Needs at least one vehicle, since index -1 throws
        /// on an empty list.
        /// </summary>
        public void UpdateList()
        {
            var endItem = this.Vehicles[this.Vehicles.Count - 1];
            this.Vehicles.RemoveAt(this.Vehicles.Count - 1);
            this.Vehicles.Add(endItem);
        }

        /// <summary>
        /// Fetches how many inspection damages exist for this dispatch and dealer key. On failure
        /// DamageCount keeps its old value and the error message is shown.
        /// </summary>
        public async void Setup(string mobileGroupByKey)
        {
            try
            {
                DialogService.ShowLoading("Loading...", null);
                var damageCount = await this.loadService.GetInspectionDamageCount(truckDispatchId, mobileGroupByKey);
                this.DamageCount = damageCount.DamageCount;
                DialogService.HideLoading();
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                DialogService.Alert(ex.Message, "Error", "Ok");
            }
        }

        /// <summary>
        /// Sends the delivery with the current signatures, signer, receipt, kept-cash and
        /// safe-place values. It then refreshes the user's notifications so the next screen can
        /// show them.
        /// </summary>
        public async void Submit()
        {
            try
            {
                DialogService.ShowLoading("Loading...", null);
                await this.loadService.DeliverVehicles(this.TruckDispatchId, CurrentDealerId, this.Vehicles.ToList(), this.AcceptImageData, this.RejectImageData, this.SignorName, this.DealerDeliveryReceipt, this.IsKeptCash, this.KeptCashCount, this.IsSafePlace, this.SafePlaceComments);
                // The notifications are stored in Utility.Tools.UserInfo before navigating.
                var notifications = await LoginService.GetUserNotifications();
                Utility.Tools.UserInfo.Notifications = notifications.Notifications;
                DialogService.HideLoading();

                // If any notifications exist, they are shown first; otherwise the driver returns
                // to load selection. Either way this screen closes. On an exception the screen
                // stays open with an alert.
                if (notifications.Notifications.Count > 0)
                {
                    ShowViewModel<NotificationViewModel>();
                    Close(this);
                }
                else
                {
                    ShowViewModel<SelectLoadViewModel>();
                    this.Close(this);    
                }
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                DialogService.Alert(ex.Message, "Error", "Ok");
            }
        }

        /// <summary>
        /// Asks the service to send the inspection damage report to the address or addresses in
        /// EmailDamageList.
        /// </summary>
        public async void SendDamages()
        {
            try
            {
                DialogService.ShowLoading("Loading...", null);
                await this.loadService.SendInspectionDamageReport(this.TruckDispatchId, CurrentDealerId, this.EmailDamageList);
                DialogService.HideLoading();
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                DialogService.Alert(ex.Message, "Error", "Ok");
            }
        }
        
        /// <summary>
        /// Decides by the type of the fragment recorded in Utility.Tools. From the acceptance
        /// sub-screen it leaves to the load details (page 0) and closes; from any other sub-screen
        /// it goes back to the acceptance sub-screen.
        /// </summary>
        public void OnBackPressed()
        {
            if (Utility.Tools.CurrentFragment.GetType() == typeof(DeliveryAcceptanceViewModel))
            {
                ShowViewModel<LoadDetailsViewModel>(new { truckDispatchId = this.TruckDispatchId, requestPage = 0 });
                Close(this);
            }
            else
            {
                ShowViewModel<DeliveryAcceptanceViewModel>();
            }
        }

        private IMvxCommand onVerifyKeptCashCommandAcceptReject;
        public IMvxCommand OnVerifyKeptCashCommandAcceptReject
        {
            get
            {
                return this.onVerifyKeptCashCommandAcceptReject ?? (this.onVerifyKeptCashCommandAcceptReject = new MvxCommand(this.OnVerifyKeptCashCommandAcceptReject_Clicked));
            }
        }

        /// <summary>
        /// Same checks as the command handler below, but returns a Task so the caller can await it;
        /// the result is true on every path.
        /// </summary>
        public async Task<bool> OnVerifyKeptCashCommandAcceptRejectIOS_Clicked()
        {
            if (!this.IsKeptCash)
            {
                DialogService.Alert("The Center for this load does not permit Kept Cash deliveries", "No Kept Cash", "Ok");
                return true;
            }

            // Cancelling the kept-cash notice ends the flow without opening the cash screen.
            if (! await ConfirmAllKeptCash())
            {
                return true;
            }
            ShowViewModel<KeptCashViewModel>(new { });
            return true;
        }

        /// <summary>
        /// Bound through OnVerifyKeptCashCommandAcceptReject. It opens KeptCashViewModel only when
        /// the dealer allows kept cash and the driver confirms the notice.
        /// </summary>
        public async void OnVerifyKeptCashCommandAcceptReject_Clicked()
        {
            if (!this.IsKeptCash)
            {
                DialogService.Alert("The Center for this load does not permit Kept Cash deliveries", "No Kept Cash", "Ok");
                return;
            }

            if (! await ConfirmAllKeptCash())
            {
                return;
            }
            ShowViewModel<KeptCashViewModel>(new { });
        }

        /// <summary>
        /// This and the other confirm helpers below return true when the driver taps Yes and false
        /// on Cancel.
        /// </summary>
        public async Task<Boolean> ConfirmReject()
        {
            ConfirmConfig confirmStop = new ConfirmConfig
            {
                OkText = "Yes",
                CancelText = "Cancel",
                Message = "Are you sure the dealer refused this vin. Vin will be taken back to the yard?",
                Title = "Reject VIN"
            };
            return await DialogService.ConfirmAsync(confirmStop);
        }

        public async Task<Boolean> ConfirmKeptCash()
        {
            ConfirmConfig confirmStop = new ConfirmConfig
            {
                OkText = "Yes",
                CancelText = "Cancel",
                Message = "Are you sure you received the money for delivery of this VIN?",
                Title = "Receive Cash"
            };
            return await DialogService.ConfirmAsync(confirmStop);
        }

        /// <summary>
        /// Shows the total from the kept-cash backing field, for example "$250.00", so
        /// UpdateKeptCashAmount should run first to make the figure current.
        /// </summary>
        public async Task<Boolean> ConfirmDriverHasCash()
        {
            var cancelToken = new CancellationTokenSource();
            
            bool confirmed = false;

            ConfirmConfig config = new ConfirmConfig
            {
                OkText = "Yes",
                CancelText = "Cancel",
                Message = String.Format("By clicking Yes, you confirm that you received {0:C} for delivery of the accepted vins.", keptCashCount),
                Title = "Confirm Cash Received"
            };
            // The token source is created locally and passed to both the dialog and the delay.
            confirmed = await DialogService.ConfirmAsync(config, cancelToken.Token);
            try
            {
                // Waits one second after the answer before returning. A cancellation of that wait
                // is swallowed and does not change the result.
                await Task.Delay(1000, cancelToken.Token);
            }
            catch
            {
                //Ignore exception
            }
            return confirmed;
        }

        /// <summary>
        /// General notice that opens the kept-cash flow; both kept-cash command handlers depend on
        /// its answer.
        /// </summary>
        public async Task<Boolean> ConfirmAllKeptCash()
        {
                ConfirmConfig confirmStop = new ConfirmConfig
                {
                    OkText = "Yes",
                    CancelText = "Cancel",
                    Message = "This is the Kept Cash function. Click Yes if you are collecting money for delivery of vins. Otherwise click Cancel",
                    Title = "Receive Cash"
                };
                return await DialogService.ConfirmAsync(confirmStop);
        }

        public async Task<Boolean> ConfirmNOKeptCash()
        {
            ConfirmConfig confirmStop = new ConfirmConfig
            {
                OkText = "Yes",
                CancelText = "Cancel",
                Message = "Are you sure you did NOT receive the money for this VIN?",
                Title = "NO Cash"
            };
            return await DialogService.ConfirmAsync(confirmStop);
        }

        /// <summary>
        /// Informs the driver and always returns true once the alert is dismissed.
        /// </summary>
        public async Task<Boolean> VinIsNotAccepted()
        {
            AlertConfig config = new AlertConfig
            {
                OkText = "Ok",
                Message = "The VIN has not been accepted. Please mark the vin as accepted to collect cash on delivery?",
                Title = "Rejected VIN"
            };
            await DialogService.AlertAsync(config);
            return true;
        }

        /// <summary>
        /// Totals the rate of every vehicle flagged for kept cash and stamps each vehicle with its
        /// amount and type. Example: rates 100 and 150 flagged and a third unflagged give 250; the
        /// third gets amount 0 and type 0.
        /// </summary>
        public decimal UpdateKeptCashAmount()
        {
            decimal cashDue = 0.00m;

            // The type is 1 when IsDriverCheck is true and 2 when it is false; unflagged vehicles
            // get 0.
            int cashType = 1;
            if (IsDriverCheck == false)
            {
                cashType = 2;
            }

            foreach (var vehicle in Vehicles)
            {
                if (vehicle.IsKeptCash)
                {
                    cashDue += vehicle.Rate;
                    vehicle.KeptCashAmount = vehicle.Rate;
                    vehicle.KeptCashTypeID = cashType;
                }
                else
                {
                    vehicle.KeptCashAmount = 0;
                    vehicle.KeptCashTypeID = 0;
                }
            }
            // Assigning through the property also updates IsAnyKeptCash and the "Due" display
            // text.
            KeptCashCount = cashDue;
            return cashDue;
        }

        /// <summary>
        /// Final step of the damage-email prompt; it refuses to send when no address is set.
        /// </summary>
        public async void EmailNameEntered()
        {
            if (String.IsNullOrEmpty(EmailDamageList))
            {
                DialogService.Alert("The Email Address was empty!", "Email Error", "Ok");
                return;
            }

            // SendDamages is not awaited, so the "queued" alert appears at once. A send failure
            // shows its own error alert later.
            this.SendDamages();
            DialogService.Alert("Email is in queue to send. Please allow up to 5 minutes.", "Email Queued", "Ok");
        }

        /// <summary>
        /// Callback for the prompt opened by OnEmailDamagePressed.
        /// </summary>
        private void EmailResult(PromptResult result)
        {
            // Only an Ok result stores the text; on cancel EmailDamageList keeps the empty value
            // set before the prompt, so the length check below stops the send.
            if (result.Ok)
            {
                EmailDamageList = result.Text.Trim();
            }
            // Fewer than two characters after trimming counts as no address; for example "a" is
            // rejected and "ab" passes on to EmailNameEntered.
            if (EmailDamageList.Trim().Length<2)
            {
                DialogService.Alert("Please enter an email address if sending damage email", "Missing Email Address", "Ok");
                return;
            }
            this.EmailNameEntered();
        }
        
        /// <summary>
        /// Clears any earlier address, then opens a cancellable prompt whose answer goes to
        /// EmailResult.
        /// </summary>
        public async void OnEmailDamagePressed()
        {
            EmailDamageList = "";
            DialogService.Prompt(new PromptConfig()
                .SetOnAction(this.EmailResult)
                .SetInputMode(InputType.Name)
                .SetTitle("Enter email address")
                .SetIsCancellable(true)
           );
        }

        /// <summary>
        /// Delivers all listed vehicles as STI without a signature, after the dealer check, an
        /// optional safe-place prompt and a final confirmation.
        /// </summary>
        public async void OnSTIPressed()
        {
            if (!IsSTI)
            {
                DialogService.Alert("This dealer does not permit STI deliveries", "No STI", "Ok");
                return;
            }
            // The prompt's Yes button means the spot is safe and No means unsafe; SafePlaceResult
            // turns the answer into IsSafePlace and the comments.
            if (IsSafePlaceNeeded)
            {
                var result = await DialogService.PromptAsync(new PromptConfig()
                .SetInputMode(InputType.Name)
                .SetTitle("Is the dropoff location Safe? If no, please enter comments")
                .SetIsCancellable(true)
                .SetOkText("Yes")
                .SetCancelText("No")
                );
                // An unsafe answer without comments stops here, before anything is delivered.
                if (! SafePlaceResult(result))
                {
                    return;
                }
            }

            ConfirmConfig confirmStop = new ConfirmConfig
            {
                OkText = "Yes",
                CancelText = "Cancel",
                Message = "You have selected to deliver these VINs Subject To Inspection by the dealer. No dealer signature will be captured at this time. Click YES if you are sure you want to deliver these VINs without a signature.",
                Title = "Progress Load"
            };
            var answer = await DialogService.ConfirmAsync(confirmStop);
            if (!answer)
            {
                return;
            }

            try
            {
                DialogService.ShowLoading("Loading...", null);
                // Every vehicle is forced back to accepted, overriding any per-vehicle choice made
                // on the sub-screens.
                foreach (var vehicle in this.Vehicles)
                {
                    vehicle.IsAccepted = true;
                }

                // Unlike Submit, this sends empty images, signer and receipt, with kept cash off
                // and zero, and keeps only the safe-place values.
                await this.loadService.DeliverVehicles(this.TruckDispatchId, CurrentDealerId, this.Vehicles.ToList(), "", "", "", "", false, 0, this.IsSafePlace, this.SafePlaceComments);
                var notifications = await LoginService.GetUserNotifications();
                Utility.Tools.UserInfo.Notifications = notifications.Notifications;
                DialogService.HideLoading();
                
                if (notifications.Notifications.Count > 0)
                {
                    ShowViewModel<NotificationViewModel>();
                    Close(this);
                }
                else
                {
                    // With no notifications, this path returns to the load details for the same
                    // dispatch, not to load selection as Submit does.
                    ShowViewModel<LoadDetailsViewModel>(new { truckDispatchId = this.TruckDispatchId });
                    Close(this);
                }
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                DialogService.Alert(ex.Message, "Error", "Ok");
            }
        }
        /// <summary>
        /// Returns false only when the location is unsafe and the trimmed comment is shorter than
        /// two characters. For example No with "ok" passes, and No with "x" fails and shows an
        /// alert.
        /// </summary>
        private bool SafePlaceResult(PromptResult result)
        {
            IsSafePlace = result.Ok;
            SafePlaceComments = result.Text.Trim();
            if (SafePlaceComments.Trim().Length < 2 && !IsSafePlace)
            {
                DialogService.Alert("Please enter comments about the Unsafe drop off location", "Missing Drop Off Location Comments", "Ok");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Loads the damage list for this dispatch and dealer into the shared
        /// Utility.Tools.CurrentDamageList.
        /// </summary>
        public async void GetDamageInfo()
        {
            try
            {
                DialogService.ShowLoading("Loading...", MaskType.Black);
                var damagesLoad = await this.loadService.GetDamageListByLoadByDealer(this.TruckDispatchId, this.CurrentDealerId);
                // A null response leaves the previously stored damage list in place.
                if (damagesLoad != null)
                {
                    Utility.Tools.CurrentDamageList = damagesLoad.Damages.Damages;
                }
                DialogService.HideLoading();
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                DialogService.Alert(ex.Message, "Error", "OK");
            }
        }
    }
}
