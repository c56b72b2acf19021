/*
 * Signature screen for either the accepted or the rejected vehicles of the delivery held in the
 * shared Tools.CurrentParent. Init sets the mode, hides the STI element, copies the damage list,
 * and shows the damage-email option only when accepting with damages present. submitSignature
 * stores the image as the accept or reject signature. If rejects exist, an accept signature leads
 * to a second instance of this screen in reject mode, so mixed deliveries collect two signatures
 * in turn. After the last signature, a delivery needing a dealer DR with any accepted vehicle goes
 * to CaptureDealerDRViewModel; otherwise the parent submits. A separate flow prompts for an
 * address and queues a damage email through the parent.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Acr.UserDialogs;
using MvvmCross.Core.ViewModels;
using CYVOVAN.Mobile.ePOD.Utility;
using CYVOVAN.Mobile.ePOD.ViewModels.Base;
using CYVOVAN.Mobile.Models;

 namespace CYVOVAN.Mobile.ePOD.ViewModels
{
    public class GrabSignatureViewModel : BaseViewModel
    {
        /// <summary>
        /// Assigned only in Init, and every derived property below dereferences it.
        /// </summary>
        private DeliveryAcceptanceMainViewModel Parent;

        public bool IsAccepted { get ; set;}
		public InspectionModel CurrentDamage { get { return currentDamage; } set { currentDamage = value; } }
        /// <summary>
        /// Lists the VINs of the vehicles matching the current mode. A 17-character VIN contributes
        /// its last 8 characters, and one of 8 or fewer is used whole. The trailing ", " is
        /// removed, and with no matching vehicles the result is "VINS:".
        /// </summary>
        public string VinList { get {
                var vins = Parent.Vehicles.Where(x => x.IsAccepted == IsAccepted).Select(x => x.VIN.Trim()).ToList();
                var vinStr = "VINS: ";

                foreach (var vin in vins)
                {
                    if (vin.Length > 8)
                    {
                        // The VINs are trimmed above, so the result ends at the last visible
                        // character.
                        vinStr += vin.Substring(vin.Length - 8) + ", ";
                    }
                    else
                    {
                       vinStr += vin + ", ";
                    }

                }

                vinStr = vinStr.TrimEnd(' ', ',');
                return vinStr;
            }
        }
        public bool IsDealerDRRequired { get; set; }
        /// <summary>
        /// Example: 3 damages gives " 3 damage(s)" with a leading space, while 0 or fewer gives "NO
        /// Damage".
        /// </summary>
        public string DamageCountDisplay
        {
            get
            {
                string damageCount = "";
                if (Parent.DamageCount > 0)
                    damageCount = string.Format(" {0} damage(s)", Parent.DamageCount);
                else
                    damageCount = "NO Damage";

                return damageCount;
            }
        }
        /// <summary>
        /// Reads and writes the parent's address list directly, with no copy held here.
        /// </summary>
        public string EmailDamageToList { get { return Parent.EmailDamageList; } set { Parent.EmailDamageList = value; } }
        public int DamageCountValue { get { return Parent.DamageCount; } }

        ObservableCollection<CYVOVAN.Mobile.Models.InspectionModel> damageList;
        public ObservableCollection<CYVOVAN.Mobile.Models.InspectionModel> DamageList { get { return damageList; } set { damageList = value; RaisePropertyChanged(() => DamageList); } }
        private InspectionModel currentDamage;

        /// <summary>
        /// Hides the parent's STI element, which DeliveryAcceptanceViewModel turns on.
        /// </summary>
        public void Init(bool isAccepted, bool isDealerDRRequired)
        {
            IsAccepted = isAccepted;
            IsDealerDRRequired = isDealerDRRequired;

            Tools.CurrentFragment = this;

            this.Parent = Tools.CurrentParent as DeliveryAcceptanceMainViewModel;
            this.Parent.IsSTIVisible = false;

            DamageList = new ObservableCollection<InspectionModel>();

            if (Tools.CurrentDamageList != null)
            {
                foreach (var damage in Tools.CurrentDamageList)
                {
                    DamageList.Add(damage);
                }
            }

            // Damage email is offered only in accept mode and only when at least one damage was
            // copied in.
            if ((DamageList.Count > 0) && isAccepted)
            {
                Parent.IsDamageEmailVisible = true;
            }
            else
            {
                Parent.IsDamageEmailVisible = false;
            }
        }

        /// <summary>
        /// Only warns about the dealer DR photo; it neither navigates nor submits.
        /// </summary>
        public void submitDealerDRInformation()
        {
            if (Parent.IsDealerDeliveryReceipt)
            {
                DialogService.Alert("This dealer requires a picture of the Dealer DR to be taken after the Dealer signs! Please locate the Dealer DR for a picture needed after all dealer signatures.", 
                    "Dealer DR Needed", "Ok");
            }
        }

		public void submitSignature(string sigData)
		{
			if (string.IsNullOrEmpty(sigData)) 
			{
				DialogService.Alert ("The signature was empty!", "Sig Error", "Ok");
				return;
			}

            // Accept mode stores the accept signature, and the reject signature, if any, is
            // collected next.
            if (IsAccepted) 
            {
				Parent.AcceptImageData = sigData;

                // see if there are any rejections
                var hasRejects = Parent.Vehicles.Any(x => !x.IsAccepted);

                // Returns without submitting, so the reject-mode instance opened here finishes the
                // delivery.
                if (hasRejects)
                {
                    // now prompt for reject signature
                    ShowViewModel<GrabSignatureViewModel>(new { isAccepted = false, isDealerDRRequired = Parent.IsDealerDeliveryReceipt });
                    return;
                }
                // should i prompt for the Dealer DR?
                if (Parent.IsDealerDeliveryReceipt)
                {
                    var hasAccepts = Parent.Vehicles.Any(x => x.IsAccepted);
                    if (hasAccepts)
                    {
                        ShowViewModel<CaptureDealerDRViewModel>();
                        Close(this);
                        return;
                    }
                }

                // if no accepts or no rejects, you can just submit
                Parent.Submit();
                return;
			}
            else
            {
                // Reject mode still checks for accepted vehicles, since an accept signature may
                // already have been taken. Example: 2 accepted, 1 rejected, with a dealer DR
                // required, runs accept signature, then reject signature, then DR capture.
                Parent.RejectImageData = sigData;


                // should i prompt for the Dealer DR?
                if (Parent.IsDealerDeliveryReceipt)
                {
                    var hasAccepts = Parent.Vehicles.Any(x => x.IsAccepted);
                    if (hasAccepts)
                    {
                        ShowViewModel<CaptureDealerDRViewModel>();
                        Close(this);
                        return;
                    }
                }

                // Reached when no dealer DR is required or nothing was accepted.
                Parent.Submit();
            }
		}

        public async void EmailNameEntered()
        {
            if (string.IsNullOrEmpty(Parent.EmailDamageList))
                DialogService.Alert("The Email Address was empty!", "Email Error", "Ok");
            else
            {
                // The alert only reports that the send was requested; it is shown without waiting
                // for any result.
                Parent.SendDamages();
                DialogService.Alert("Email is in queue to send. Please allow up to 5 minutes.", "Email Queued", "Ok");
            }
        }

        /// <summary>
        /// On cancel the address stays as SendInspectionDamages left it, the empty string, so
        /// cancelling always ends in the missing-address alert. An address shorter than two
        /// characters is also refused.
        /// </summary>
        private void EmailResult(PromptResult result)
        {
            if (result.Ok)
                Parent.EmailDamageList = result.Text.Trim();

            if (Parent.EmailDamageList.Trim().Length < 2)
            {
                DialogService.Alert("Please enter an email address if sending damage email", "Missing Email Address", "Ok");
                return;
            }

            EmailNameEntered(); 
        }

        // This is used to send a damage email w/o a signature
        public void SendInspectionDamages()
        {
            // Clears any previous address, so each send starts from a new prompt entry.
            Parent.EmailDamageList = "";
            DialogService.Prompt(new PromptConfig()
            {
                OnAction = EmailResult,
                InputType = InputType.Name,
                Title = "Enter email address",
                IsCancellable = true
            });
        }

        /// <summary>
        /// Closes this screen without changing the parent's stored signatures.
        /// </summary>
        public void BackPressed()
        {
            Close(this);
        }
    }
}
