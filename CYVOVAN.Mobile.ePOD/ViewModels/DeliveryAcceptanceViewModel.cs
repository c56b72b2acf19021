/*
 * Drives the screen where vehicles in a delivery are marked accepted or rejected, working through
 * a DeliveryAcceptanceMainViewModel parent that holds the vehicle list and the delivery flags. On
 * Android the parent is the one shared in Tools.CurrentParent; on other platforms this view model
 * builds and initializes its own. Toggling a vehicle flips its accepted state, clears kept cash on
 * rejection and refreshes the count text. Submitting runs a chain: a signor name prompt, then for
 * deliveries with any accepted vehicle an optional safe-place prompt and a kept-cash confirmation,
 * then navigation to GrabSignatureViewModel. Init must run first, since every other member
 * dereferences Parent.
 */
using System;
using System.Linq;
using MvvmCross.Platform;
using Acr.UserDialogs;
using CYVOVAN.Mobile.ePOD.Interfaces;
using MvvmCross.Core.ViewModels;
using Plugin.DeviceInfo;
using CYVOVAN.Mobile.ePOD.ViewModels.Base;
using CYVOVAN.Mobile.Models;

namespace CYVOVAN.Mobile.ePOD.ViewModels
{
	public class DeliveryAcceptanceViewModel : BaseViewModel
    {
        private DeliveryAcceptanceMainViewModel parent = null;
        public DeliveryAcceptanceMainViewModel Parent { get { return parent; } set { parent = value; RaisePropertyChanged(() => Parent); } }
        
		public void Init(string mobileGroupByKey)
		{
            // Publishes this view model as the current fragment in the shared Tools state.
            Utility.Tools.CurrentFragment = this;

            // The "as" cast yields null when Tools.CurrentParent holds some other type.
            if (CrossDeviceInfo.Current.Platform == Plugin.DeviceInfo.Abstractions.Platform.Android)
                this.Parent = Utility.Tools.CurrentParent as DeliveryAcceptanceMainViewModel;
            else
            {
                // Off Android, the parent is built from the resolved ILoadService and initialized
                // with the same group key this screen received.
                this.Parent = new DeliveryAcceptanceMainViewModel(Mvx.Resolve<ILoadService>());
                this.Parent.Init(mobileGroupByKey);
            }

            this.Parent.IsSTIVisible = true;

            // Runs only after Parent is assigned, because the count is computed from
            // Parent.Vehicles.
            UpdateCountString();

            Parent.GetDamageInfo();
		}

        private MvxCommand onSubmitCommand;
        public MvxCommand OnSubmitCommand
        {
            get
            {
                return onSubmitCommand ?? (onSubmitCommand = new MvxCommand(OnSubmit_Clicked));
            }
        }


        private string countString;
        public string CountString { get { return countString; } set { countString = value; RaisePropertyChanged(() => CountString); } }
        /// <summary>
        /// If the prompt returns OK, the trimmed text replaces SignorName; otherwise the earlier
        /// name is kept. A name shorter than two characters after trimming stops with an alert, and
        /// the user has to press submit again.
        /// </summary>
        private void SignorResult(PromptResult result)
        {
            if (result.Ok)
                Parent.SignorName = result.Text.Trim();

            if (Parent.SignorName.Trim().Length < 2)
            {
                DialogService.Alert("Please enter a Signor Name before continuing", "Missing Signor Name", "Ok");
                return;
            }
            SignorNameEntered();
        }
        /// <summary>
        /// "Yes" (Ok) marks the drop-off as safe and "No" as unsafe, and the trimmed text is kept
        /// as comments either way. Only an unsafe answer with fewer than two comment characters
        /// fails: "No" with " x " becomes "x", of length 1, so the method alerts and returns false.
        /// </summary>
        private bool SafePlaceResult(PromptResult result)
        {
            Parent.IsSafePlace = result.Ok;
            Parent.SafePlaceComments = result.Text.Trim();

            if (Parent.SafePlaceComments.Trim().Length < 2 && !Parent.IsSafePlace)
            {
                DialogService.Alert("Please enter comments about the Unsafe drop off location", "Missing Drop Off Location Comments", "Ok");
                return false;
            }

            return true;
        }
        public async void SignorNameEntered()
        {
            // With at least one accepted vehicle the accept signature comes first; with none, the
            // flow goes straight to the reject signature.
            if ((Parent.Vehicles.Any(x => x.IsAccepted)))
            {
                if (Parent.IsSafePlaceNeeded)
                {
                  var result = await DialogService.PromptAsync(new PromptConfig()
                    {
                        InputType = InputType.Name,
                        Title = "Is the dropoff location Safe? If no, please enter comments",
                        CancelText = "No",
                        OkText = "Yes",
                        IsCancellable = true
                    });

                    if (!SafePlaceResult(result)) return;
                }
                    
                // When cash was kept, the driver must confirm holding it, and a refusal ends the
                // flow without navigating. Both branches then open the same accept signature
                // screen.
                if (Parent.IsAnyKeptCash){
                    if (!await Parent.ConfirmDriverHasCash()) return;
                    ShowViewModel<GrabSignatureViewModel>(new { isAccepted = true, isDealerDRRequired = Parent.IsDealerDeliveryReceipt });
                } else {
                    ShowViewModel<GrabSignatureViewModel>(new { isAccepted = true, isDealerDRRequired = Parent.IsDealerDeliveryReceipt });
                }
            }
            else
            {
                ShowViewModel<GrabSignatureViewModel>(new { isAccepted = false, isDealerDRRequired = Parent.IsDealerDeliveryReceipt });
            }
        }

        /// <summary>
        /// The prompt cannot be cancelled, and its result is handled by SignorResult.
        /// </summary>
        public void OnSubmit_Clicked()
        {
            DialogService.Prompt(new PromptConfig()
            {
                OnAction = SignorResult,
                InputType = InputType.Name,
                Title = "Signor name is required",
                IsCancellable = false
            });
        }

        private MvxCommand<LoadVehicleModel> onVehicleToggled;
        public MvxCommand<LoadVehicleModel> OnVehicleToggled
        {
            get
            {
                return onVehicleToggled ?? (onVehicleToggled = new MvxCommand<LoadVehicleModel>(Vehicle_Clicked));
            }
        }

        /// <summary>
        /// Rejecting an accepted vehicle asks for confirmation first, and a refusal leaves it
        /// unchanged. Accepting a rejected vehicle needs no confirmation.
        /// </summary>
        public async void Vehicle_Clicked(LoadVehicleModel veh)
        {
            if (veh.IsAccepted)
                if (!await Parent.ConfirmReject()) return;


            veh.IsAccepted = !veh.IsAccepted;

            // A rejected vehicle keeps no cash, so its flag and amount are reset and the parent's
            // kept-cash total is recalculated.
            if (!veh.IsAccepted)
            {
                veh.IsKeptCash = false;
                veh.KeptCashAmount = 0;
                this.RecalcKeptCash();
            }

            UpdateCountString();
        }

        public void UpdateCountString()
        {
            // Example: 5 vehicles with 3 accepted gives "Accepted: 3 | Rejected: 2".
            int acceptedCount = Parent.Vehicles.Where(x => x.IsAccepted).Count();

            CountString = string.Format("Accepted: {0} | Rejected: {1}", acceptedCount, Parent.Vehicles.Count - acceptedCount);
        }    

        void RecalcKeptCash(){
            Parent.UpdateKeptCashAmount();
        }

        public void OnBackPressed()
        {
            Close(this);
        }
    }
}
