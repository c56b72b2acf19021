/*
 * Edits one dealer of a stored load. Init picks the dealer from the locally stored load details by
 * its group key, and the view binds to SelectedDealer and the computed Location. The update
 * command checks for a duplicate email before saving through the load service. Both saving and
 * going back reopen the load details screen for the same truck dispatch id and then close this
 * one.
 */
using System;
using System.Linq;
using Acr.UserDialogs;
using MvvmCross.Core.ViewModels;
using CYVOVAN.Mobile.ePOD.Interfaces;
using CYVOVAN.Mobile.ePOD.Utility;
using CYVOVAN.Mobile.ePOD.ViewModels.Base;
using CYVOVAN.Mobile.Models;

namespace CYVOVAN.Mobile.ePOD.ViewModels
{
    public class DealerDetailInfoViewModel : BaseViewModel
    {
        private readonly ILoadService LoadService;
        int truckDispatchId;
        string errorMessage;
        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; RaisePropertyChanged(() => ErrorMessage); }
        }


        string vin;
        public string VIN
        {
            get { return vin; }
            set { vin = value; RaisePropertyChanged(() => VIN); }
        }

        LoadDealerModel selectedDealer;
        public LoadDealerModel SelectedDealer
        {
            get { return selectedDealer; }
            set { selectedDealer = value; RaisePropertyChanged(() => SelectedDealer);
                // Every assignment also records the dealer id in Tools.SavedDealerId. Init writes
                // the field directly and so skips both this and the change notification.
                Tools.SavedDealerId = value.DealerId;
            }
        }

        string location;
        public string Location
        {
            // Built from SelectedDealer on every read, ignoring the location field. For example,
            // city Springfield, state IL and ZIP 62701 give "Springfield, IL 62701".
            get { return string.Format("{0}, {1} {2}", SelectedDealer.DealerCity, SelectedDealer.DealerState, SelectedDealer.DealerZIP); }
            set { location = value; RaisePropertyChanged(() => Location); }
        }

        private MvvmCross.Core.ViewModels.MvxCommand onUpdateDealerCommand;
        public MvxCommand OnUpdateDealerCommand
        {
            get
            {
                return onUpdateDealerCommand ??
                    (onUpdateDealerCommand = new MvxCommand(OnUpdateDealer_Click));
            }
        }

        public DealerDetailInfoViewModel(ILoadService loadService)
        {
            LoadService = loadService;
        }

        public void Init(int truckDispatchId, string mobileGroupByKey)
        {
            this.truckDispatchId = truckDispatchId;
            var load = Tools.GetStoredObject<LoadDetailsModel>();
            // Single throws unless exactly one stored dealer has the given key.
            selectedDealer = load.dealers.Where(x => x.MobileGroupByKey == mobileGroupByKey).Single();
        }

        public async void SetupForm(int dealerId)
        {

        }

        public void OnBack()
        {
            ShowViewModel<LoadDetailsViewModel>(new { truckDispatchId = truckDispatchId });
            Close(this);
        }

        public async void OnUpdateDealer_Click()
        {
            try
            {
                // Both emails must be non-blank. The existing list is lowercased and split on
                // semicolons, commas and spaces, and the trimmed, lowercased new entry must not
                // match any part. For example, an existing list of two entries separated by "; ",
                // where the second equals the new entry apart from case and padding, is rejected.
                if ((SelectedDealer.DealerEmail.Trim().Length > 0) && (SelectedDealer.EmailToAdd.Trim().Length > 0)
                    && SelectedDealer.DealerEmail.ToLower().Split(new[] { ';', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Contains(SelectedDealer.EmailToAdd.Trim().ToLower()))
                {
                    BaseViewModel.DialogService.Alert("That email address already exists for this dealer. Save cancelled", "Duplicate Email", "Ok");
                    return;
                }

                BaseViewModel.DialogService.ShowLoading("Loading...", MaskType.Black);
                await LoadService.SaveDealerDetailInfo(SelectedDealer);
                // Navigation to the details screen happens before the loading dialog is hidden and
                // this screen is closed.
                ShowViewModel<LoadDetailsViewModel>(new { truckDispatchId = truckDispatchId });
                BaseViewModel.DialogService.HideLoading();
                Close(this);
            }
            catch (Exception ex)
            {
                // The message is kept in ErrorMessage for binding as well as shown in an alert.
                ErrorMessage = ex.Message;
                BaseViewModel.DialogService.HideLoading();
                BaseViewModel.DialogService.Alert(ex.Message, "Error", "OK");
            }
        }
    }
}
