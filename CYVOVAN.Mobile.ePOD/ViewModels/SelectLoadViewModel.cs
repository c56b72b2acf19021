/*
 * Backs a screen that lists the user's loads and lets the user pick one and move it forward.
 * GetLoads, run by Setup and ReloadList, fetches loads through ILoadService for the current user's
 * center and owner-operator. It then replaces LoadList, whose setter recomputes the counts and
 * empty flag, and selects the first load. SelectedLoad in turn updates Selected and the two
 * summary lines. Setup, ProgressLoad and OpenSelectedDetails first open the notifications screen
 * when the shared Tools.UserInfo notifications call for it. Commands are created on first read and
 * cached, and paging is passed on to PageManager.
 */
using CYVOVAN.Mobile.Models;
using CYVOVAN.Mobile.ePOD.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MvvmCross.Core.ViewModels;
using CYVOVAN.Mobile.ePOD.Utility;
using System.Threading.Tasks;
using CYVOVAN.Mobile.ePOD.ViewModels.Base;
using Acr.UserDialogs;
using Plugin.Geolocator.Abstractions;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using CYVOVAN.Mobile.Models.Models;
using CYVOVAN.Mobile.Models.Responses;
using Plugin.Geolocator;

namespace CYVOVAN.Mobile.ePOD.ViewModels
{
    public class SelectLoadViewModel : BaseViewModel
    {
        /// <summary>
        /// Injected through the constructor; supplies load lists, damage lists and status changes.
        /// </summary>
        private readonly ILoadService loadService;
        private ObservableCollection<LoadDetailsModel> loadList;
        public ObservableCollection<LoadDetailsModel> LoadList
        {
            get { return loadList; }
            // Requires a non-null collection, since Sum and Where run on it directly. Example:
            // three loads with vehicle counts 3, 2 and 4 in statuses WAITING_DISPATCH,
            // READY_FOR_DISPATCH and LOAD_DISPATCHED give VinCount 9, WaitingLoadsCount 2 and
            // DispatchedLoadsCount 1. These values are computed only on assignment, so later
            // changes to the collection's items do not update them.
            set
            {
                loadList = value;
                this.RaisePropertyChanged(() => LoadList);
                VinCount = value.Sum(x => x.VehicleCount);
                WaitingLoadsCount = value.Where(x => x.TruckDispatchStatusTypeId == (int)TruckDispatchStatusType.WAITING_DISPATCH || x.TruckDispatchStatusTypeId == (int)TruckDispatchStatusType.READY_FOR_DISPATCH).Count();
                DispatchedLoadsCount = value.Where(x => x.TruckDispatchStatusTypeId == (int)TruckDispatchStatusType.LOAD_DISPATCHED).Count();
                if (value.Count == 0)
                {
                    ListIsEmpty = true;
                }
                else
                {
                    ListIsEmpty = false;
                }
            }
        }
        private LoadDetailsModel selectedLoad;
        public LoadDetailsModel SelectedLoad
        {
            get { return selectedLoad; }
            set
            {
                selectedLoad = value;
                this.RaisePropertyChanged(() => SelectedLoad);
                // Selected becomes the load's position in LoadList, or -1 from IndexOf if it is
                // not there, and that also fires SelectedChanged. Line1Text joins the address,
                // city, state abbreviation and zip. Line2Text says Dispatched only for
                // LOAD_DISPATCHED and Waiting for any other status, then gives the status date as
                // MM/dd/yy and the rate after a dollar sign. A null value resets Selected to 0 and
                // clears both lines.
                if (value != null)
                {
                    Selected = LoadList.IndexOf(value);
                    Line1Text = String.Format("{0} {1}, {2} {3}", SelectedLoad.CenterAddress, SelectedLoad.City, SelectedLoad.CenterStateAbbrev, selectedLoad.CenterZipCode);
                    Line2Text = String.Format("{0} {1} | ${2}", (SelectedLoad.TruckDispatchStatusTypeId == (int)TruckDispatchStatusType.LOAD_DISPATCHED ? "Dispatched" : "Waiting"), SelectedLoad.LoadStatusDate.ToString("MM/dd/yy"), SelectedLoad.Rate.ToString());
                }
                else
                {
                    Selected = 0;
                    Line1Text = "";
                    Line2Text = "";
                }
            }
        }
        private string line1Text;
        public string Line1Text
        {
            get { return line1Text; }
            set
            {
                line1Text = value;
                this.RaisePropertyChanged(() => Line1Text);
            }
        }

        private string line2Text;
        public string Line2Text
        {
            get { return line2Text; }
            set
            {
                line2Text = value;
                this.RaisePropertyChanged(() => Line2Text);
            }
        }
        /// <summary>
        /// Held true only while ReloadList awaits GetLoads.
        /// </summary>
        private bool isRefreshing;
        public virtual bool IsRefreshing
        {
            get { return isRefreshing; }
            set
            {
                isRefreshing = value;
                this.RaisePropertyChanged(() => IsRefreshing);
            }
        }

        public event EventHandler SelectedChanged;
        private int selected;
        public int Selected
        {
            get { return selected; }
            // The event fires on every assignment, even when the index is unchanged, after the
            // property-changed notification.
            set
            {
                selected = value;
                this.RaisePropertyChanged(() => Selected);
                if (SelectedChanged != null)
                {
                    SelectedChanged(this, EventArgs.Empty);
                }
            }
        }
        private Pager<LoadListModel> pageManager;
        public Pager<LoadListModel> PageManager
        {
            get { return pageManager; }
            set
            {
                pageManager = value;
                this.RaisePropertyChanged(() => PageManager);
            }
        }
        private bool listIsEmpty;

        public bool ListIsEmpty
        {
            get { return !listIsEmpty; }
            set
            {
                listIsEmpty = value;
                this.RaisePropertyChanged(() => ListIsEmpty);
            }
        }
        /// <summary>
        /// Does nothing, because NavigateTo returns early for position 0.
        /// </summary>
        public void ShowDefaultMenuItem()
        {
            NavigateTo(0);
        }

        /// <summary>
        /// Indexed in parallel with MenuItems: position 0 is this view model, 1 is About and 2 is
        /// Test Area.
        /// </summary>
        private readonly Type[] _menuItemTypes = new[] { typeof(SelectLoadViewModel), typeof(AboutViewModel), typeof(TestAreaViewModel) };
        public IEnumerable<string> MenuItems { get; private set; } = new[] { "Select Load", "About", "Test Area" };
        /// <summary>
        /// Position 0 is ignored because it names this same screen. Positions 1 and 2 open the
        /// matching type, and any position outside 0 to 2 throws IndexOutOfRangeException.
        /// </summary>
        public void NavigateTo(int position)
        {
            if (position == 0)
            {
                return;
            }

            ShowViewModel(_menuItemTypes[position]);
        }

        private int vinCount;
        public int VinCount
        {
            get { return vinCount; }
            set
            {
                vinCount = value;
                this.RaisePropertyChanged(() => VinCount);
            }
        }
        private int waitingLoadsCount;
        public int WaitingLoadsCount
        {
            get { return waitingLoadsCount; }
            set
            {
                waitingLoadsCount = value;
                this.RaisePropertyChanged(() => WaitingLoadsCount);
            }
        }
        private int dispatchedLoadsCount;
        public int DispatchedLoadsCount
        {
            get { return dispatchedLoadsCount; }
            set
            {
                dispatchedLoadsCount = value;
                this.RaisePropertyChanged(() => DispatchedLoadsCount);
            }
        }

        private IMvxCommand newLoadCommand;
        public IMvxCommand NewLoadCommand
        {
            // Created on first read and reused afterwards; every other command property follows
            // the same pattern.
            get
            {
                return newLoadCommand ??
                (newLoadCommand = new MvxCommand(NewLoad));
            }
        }
        public void NewLoad()
        {
            ShowViewModel<AddVehicleViewModel>();
        }

        public SelectLoadViewModel(ILoadService loadService)
        {
            this.loadService = loadService;
        }

        public override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Declared async void, so callers cannot await it, and loads may not be present yet when
        /// it returns. After loads arrive, the notifications screen opens when at least one
        /// notification exists and either ViewedNotificationsInSession is false or at least one
        /// notification is REQUIRED. Example: two notifications, none REQUIRED, already viewed this
        /// session, so nothing opens.
        /// </summary>
        public async void Setup()
        {
           await GetLoads();
           int NotificationCount = 0;
           if (Tools.UserInfo.Notifications != null)
           {
               NotificationCount = Tools.UserInfo.Notifications.Count(x => x.NotificationPriorityTypeID == (int)NotificationPriorityType.REQUIRED);
           }
           if (Tools.UserInfo.Notifications != null && Tools.UserInfo.Notifications.Count > 0)
           {
               if (!Tools.ViewedNotificationsInSession || NotificationCount > 0)
               {
                   ShowViewModel<NotificationViewModel>();
               }
           }
        }

        /// <summary>
        /// Returns true after replacing LoadList. Any exception in the fetch is caught instead: the
        /// loading dialog is hidden, the message is shown as an alert and the result is false.
        /// </summary>
        private async Task<bool> GetLoads()
        {
            try
            {
                DialogService.ShowLoading("Loading...");
                LoadListModel getLoadsResponse = await loadService.GetLoads(LoginService.GetCurrentUser().CenterId, LoginService.GetCurrentUser().OwnerOperatorId);
                // Each load's ManufacturerImage is replaced by the entry in ManufacturerImages
                // with the same id. Single throws unless exactly one entry matches, and that ends
                // in the catch block with an alert.
                foreach (var details in getLoadsResponse.Loads)
                {
                    details.ManufacturerImage = getLoadsResponse.ManufacturerImages.Where(x => x.id == details.ManufacturerImage.id).Single();
                }
                // Drops the response's reference to the shared image list once every load holds
                // its own entry, then forces a garbage collection.
                getLoadsResponse.ManufacturerImages = null;
                GC.Collect();
                // Assigning through the property recomputes the counts and empty flag. An empty
                // list leaves the previous SelectedLoad and summary lines in place.
                LoadList = new ObservableCollection<LoadDetailsModel>(getLoadsResponse.Loads);
                if (LoadList.Count > 0)
                {
                    SelectedLoad = LoadList[0];
                }
                DialogService.HideLoading();
                return true;
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                DialogService.Alert(ex.Message, "Error", "OK");
                return false;
            }
        }

        private MvxCommand<LoadDetailsModel> onLoadSelectedCommand;
        public MvxCommand<LoadDetailsModel> OnLoadSelectedCommand
        {
            get
            {
                return onLoadSelectedCommand ??
                (onLoadSelectedCommand = new MvxCommand<LoadDetailsModel>(OpenLoad));
            }
        }

        private IMvxCommand onOpenNotificationsCommand;
        public IMvxCommand OnOpenNotificationsCommand
        {
            get
            {
                return onOpenNotificationsCommand ??
                (onOpenNotificationsCommand = new MvxCommand(SelectNotification));
            }
        }

        public void SelectNotification()
        {
            ShowViewModel<NotificationViewModel>();
        }

        /// <summary>
        /// Bound through OnLoadSelectedCommand; it only changes the selection and opens no screen.
        /// </summary>
        public void OpenLoad(LoadDetailsModel selectedLoad)
        {
            SelectedLoad = selectedLoad;
        }

        private IMvxCommand onOpenLoadDetailsCommand;
        public IMvxCommand OnOpenLoadDetailsCommand
        {
            get
            {
                return onOpenLoadDetailsCommand ??
                (onOpenLoadDetailsCommand = new MvxCommand(ProgressLoad));
            }
        }

        /// <summary>
        /// Requires SelectedLoad to be non-null. The notification check comes first and does not
        /// stop the method. A waiting or ready load that needs a gate signature goes to the
        /// signature screen after a confirmation and a damage-list fetch. A waiting or ready load
        /// without one asks whether to dispatch. Any other status only opens the details screen.
        /// Only a Yes to the dispatch question reaches the status change below.
        /// </summary>
        public async void ProgressLoad()
        {
            int NotificationCount = 0;
            if (Tools.UserInfo.Notifications != null)
            {
                NotificationCount = Tools.UserInfo.Notifications.Count(x => x.NotificationPriorityTypeID == (int)NotificationPriorityType.REQUIRED);
            }
            if (Tools.UserInfo.Notifications != null && Tools.UserInfo.Notifications.Count > 0)
            {
                if (!Tools.ViewedNotificationsInSession || NotificationCount > 0)
                {
                    ShowViewModel<NotificationViewModel>();
                }
            }
            bool confirmed = false;
            if (SelectedLoad.TruckDispatchStatusTypeId == (int)TruckDispatchStatusType.WAITING_DISPATCH || SelectedLoad.TruckDispatchStatusTypeId == (int)TruckDispatchStatusType.READY_FOR_DISPATCH)
            {
                if (SelectedLoad.IsGateSignature == true)
                {
                    try
                    {
                        string message = "This load requires a gate inspection signature after all driver inspections entered. Are all inpections entered?";
                        confirmed = await DialogService.ConfirmAsync(new ConfirmConfig
                        {
                            OkText = "Yes",
                            CancelText = "No",
                            Message = message,
                            Title = "Ready for Signature"
                        });
                        if (!confirmed)
                        {
                            return;
                        }
                        // Cleared so that, after the signature screen opens, the check below
                        // returns instead of also changing the load's status.
                        confirmed = false;
                        DialogService.ShowLoading("Loading...");
                        var response = await loadService.GetDamageListByLoad(SelectedLoad.TruckDispatchId);
                        if (response != null)
                        {
                            // Stored in the shared Tools.CurrentDamageList; a null response leaves
                            // whatever value was already there.
                            Tools.CurrentDamageList = response.Damages.Damages;
                        }
                        DialogService.HideLoading();
                    }
                    catch (Exception ex)
                    {
                        DialogService.HideLoading();
                        DialogService.Alert(ex.Message, "Error", "OK");
                        return;
                    }


                    // Reached only when the damage list was fetched, so the signature screen never
                    // opens with an older cached one.
                    ShowViewModel<GrabGateSignatureViewModel>(new { truckDispatchId = SelectedLoad.TruckDispatchId });
                }
                else
                {
                    string message = "Are you sure you want to dispatch the load?";
                    confirmed = await DialogService.ConfirmAsync(new ConfirmConfig
                    {
                        OkText = "Yes",
                        CancelText = "No",
                        Message = message,
                        Title = "Progress Load"
                    });
                }
            }
            else
            {
                ShowViewModel<LoadDetailsViewModel>(new { truckDispatchId = SelectedLoad.TruckDispatchId });
                // Keeps the status change below from running for loads that are not waiting or
                // ready.
                confirmed = false;
            }
           
            if (!confirmed)
            {
                return;
            }
            try
            {
                DialogService.ShowLoading("Loading...");
                // The target status is recomputed from the selected load. On this path that load
                // is always waiting, so it always resolves to LOAD_DISPATCHED.
                var response = await loadService.ChangeLoadStatusOnLoadList(SelectedLoad.TruckDispatchId,
                   DateTime.UtcNow,
                   (SelectedLoad.TruckDispatchStatusTypeId == (int)TruckDispatchStatusType.WAITING_DISPATCH || SelectedLoad.TruckDispatchStatusTypeId == (int)TruckDispatchStatusType.READY_FOR_DISPATCH) ? TruckDispatchStatusType.LOAD_DISPATCHED : TruckDispatchStatusType.DELIVERED,
                   LoginService.GetCurrentUser().CenterId);
                // The refreshed list comes from the status-change response and is applied the same
                // way GetLoads applies its list.
                LoadList = new ObservableCollection<LoadDetailsModel>(response.Loads);
                if (LoadList.Count > 0)
                {
                    SelectedLoad = LoadList[0];
                }
                DialogService.HideLoading();
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                DialogService.Alert(ex.Message, "Error", "OK");
            }
        }

        private MvxCommand onItemClickOpenDetails;
        public MvxCommand OnItemClickOpenDetails
        {
            get
            {
                return onItemClickOpenDetails ??
                (onItemClickOpenDetails = new MvxCommand(OpenSelectedDetails));
            }
        }

      
        /// <summary>
        /// Marked async but contains no await, so it runs synchronously. It may request the
        /// notifications screen and then always requests the details screen for SelectedLoad, which
        /// must be non-null.
        /// </summary>
        public async void OpenSelectedDetails()

        {
            int NotificationCount = 0;
            if (Tools.UserInfo.Notifications != null)
            {
                NotificationCount = Tools.UserInfo.Notifications.Count(x => x.NotificationPriorityTypeID == (int)NotificationPriorityType.REQUIRED);
            }
            if (Tools.UserInfo.Notifications != null && Tools.UserInfo.Notifications.Count > 0)
            {
                if (!Tools.ViewedNotificationsInSession || NotificationCount > 0)
                {
                    ShowViewModel<NotificationViewModel>();
                }
            }
            ShowViewModel<LoadDetailsViewModel>(new { truckDispatchId = SelectedLoad.TruckDispatchId });
        }

        /// <summary>
        /// Wraps GetDamageForSignature in a loading dialog and an error alert. The fetched list is
        /// discarded, not stored in Tools.CurrentDamageList.
        /// </summary>
        public async void GetDamages(int truckDispatchId)
        {
            try
            {
                DialogService.ShowLoading("Loading...");
                await GetDamageForSignature(truckDispatchId);
                DialogService.HideLoading();
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                DialogService.Alert(ex.Message, "Error", "OK");
            }
        }

        /// <summary>
        /// Returns the service result directly; any exception is thrown on to the caller.
        /// </summary>
        public async Task<DamageListResponse> GetDamageForSignature(int truckDispatchId)
        {
            try
            {
                return await loadService.GetDamageListByLoad(truckDispatchId);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private IMvxCommand reloadCommand;
        public IMvxCommand ReloadCommand
        {
            get
            {
                return reloadCommand ??
                (reloadCommand = new MvxCommand(ReloadList));
            }
        }
        /// <summary>
        /// GetLoads catches exceptions from its own fetch, so IsRefreshing is set back to false
        /// after it returns.
        /// </summary>
        public async void ReloadList()
        {
            IsRefreshing = true;
            await GetLoads();
            IsRefreshing = false;
        }

        private IMvxCommand nextButtonCommand;
        public IMvxCommand NextButtonCommand
        {
            get
            {
                return nextButtonCommand ??
                (nextButtonCommand = new MvxCommand(NextButton_Click));
            }
        }

        /// <summary>
        /// PageManager must be assigned before the paging commands run, since no member of this
        /// class assigns it.
        /// </summary>
        private void NextButton_Click()
        {
            PageManager.NextPage();
        }
        private IMvxCommand prevButtonCommand;
        public IMvxCommand PrevButtonCommand
        {
            get
            {
                return prevButtonCommand ??
                (prevButtonCommand = new MvxCommand(PrevButton_Click));
            }
        }
        private void PrevButton_Click()
        {
            PageManager.PreviousPage();
        }

    }
}
