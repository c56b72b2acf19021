/*
 * Shows one load's details: it fetches the load through ILoadService, relinks each vehicle's and
 * dealer's manufacturer image to the load's own image list, and lists the dealers, where one
 * dealer at a time can expand to show its vehicles. Tapping items switches a detail pane between
 * the load, dealer and vehicle view models. On Android these panes are opened by navigation; on
 * other platforms they are child instances created by setupAppleFrags. Either way, each pane then
 * receives the data and this view model as Parent. LoadDetails, LoadList and Selected are the
 * shared state, where Selected indexes LoadList and -1 means nothing is selected. SetNextStatus,
 * RemoveVehicleFromLoad and Recreate assume Setup has already filled LoadDetails and LoadList.
 */
#region

using System;
using System.Collections.ObjectModel;
using System.Linq;
using Acr.UserDialogs;
using MvvmCross.Core.ViewModels;
using Plugin.DeviceInfo;
using Plugin.DeviceInfo.Abstractions;
using CYVOVAN.Mobile.ePOD.Interfaces;
using CYVOVAN.Mobile.ePOD.Utility;
using CYVOVAN.Mobile.ePOD.ViewModels.Base;
using CYVOVAN.Mobile.Models;

#endregion

namespace CYVOVAN.Mobile.ePOD.ViewModels
{
	public class LoadDetailsViewModel : BaseViewModel
	{
		private readonly ILoadService LoadService;

		private LoadDetailsModel loadDetails;

		/// <summary>
		/// Every assignment also rebuilds HeaderTitle from the new value, e.g. load 1234 with 3
		/// vehicles at rate 850 gives "Load: 1234 | VINS: 3 | $850". It does this both in Setup and
		/// after a status change.
		/// </summary>
		public LoadDetailsModel LoadDetails
		{
			get { return loadDetails;}
			set
			{
				loadDetails = value;
				RaisePropertyChanged (() => LoadDetails);
				HeaderTitle = string.Format("Load: {0} | VINS: {1} | ${2}", value.DispatchLoadNumber.ToString(), value.vehicles.Count.ToString(), value.Rate.ToString());
			}
		}

		private LoadInfoViewModel loadInfo;
		public LoadInfoViewModel LoadInfo 
		{ 
			get { return loadInfo;}
			set
			{
				loadInfo = value;
				RaisePropertyChanged (() => LoadInfo);
			}
		}

		private DealerInfoViewModel dealerInfo;
		public DealerInfoViewModel DealerInfo
		{ 
			get { return dealerInfo;}
			set
			{
				dealerInfo = value;
				RaisePropertyChanged (() => DealerInfo);
			}
		}

		private VehicleInfoViewModel vehicleInfo;
		public VehicleInfoViewModel VehicleInfo
		{ 
			get { return vehicleInfo;}
			set
			{
				vehicleInfo = value;
				RaisePropertyChanged (() => VehicleInfo);
			}
		}

		private string headerTitle;
		public string HeaderTitle
		{ 
			get { return headerTitle;}
			set
			{
				headerTitle = value;
				RaisePropertyChanged (() => HeaderTitle);
			}
		}

		/// <summary>
		/// Raised from the Selected setter after its property-change notification, on every
		/// assignment, even when the index does not change.
		/// </summary>
		public event EventHandler SelectedChanged;

		private ObservableCollection<IKeyValue> loadList;
		public ObservableCollection<IKeyValue> LoadList
		{ 
			get { return loadList;}
			set
			{
				loadList = value;
				RaisePropertyChanged (() => LoadList);
			}
		}

		private int selected;
		/// <summary>
		/// Index into LoadList, or -1 for no selection. Recreate resets the backing field directly
		/// in one branch, so that reset raises neither notification nor SelectedChanged.
		/// </summary>
		public int Selected
		{ 
			get { return selected;}
			set 
			{ 
				selected = value;
				RaisePropertyChanged (() => Selected);
				if (SelectedChanged != null) 
					SelectedChanged (this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Each command is created on first read and cached, so bindings always get the same
		/// instance.
		/// </summary>
		private MvxCommand onAddVehicleCommand;
		public MvxCommand OnAddVehicleCommand
		{
			get
			{
				if (onAddVehicleCommand == null) {
					onAddVehicleCommand = new MvxCommand (OnAddVehicle_Click);
				}
				return onAddVehicleCommand;
			}
		}


		private MvxCommand onDealerDetailInfoCommand;
		public MvxCommand OnDealerDetailInfoCommand
		{
			get
			{
				if (onDealerDetailInfoCommand == null) {
					onDealerDetailInfoCommand = new MvxCommand (OnDealerDetailInfo_Click);
				}
				return onDealerDetailInfoCommand;

			}
		}

		private bool isAddVisible;
		public bool IsAddVisible
		{ 
			get { return isAddVisible;}
			set
			{
				isAddVisible = value;
				RaisePropertyChanged (() => IsAddVisible);
			}
		}

		public LoadDetailsViewModel(ILoadService loadService)
		{
			LoadService = loadService;
		}

		/// <summary>
		/// MvvmCross passes navigation parameters to Init by name. A vehicleId of 0 means open on
		/// load info; otherwise the screen opens on that vehicle.
		/// </summary>
		public void Init(int truckDispatchId, int vehicleId)
		{
			// Setup is async void, so Init returns before loading finishes; any failure is shown
			// as an alert inside Setup.
			Setup (truckDispatchId, vehicleId);
		}

		public async void Setup(int truckDispatchId, int vehicleId)
		{
			try
			{
				DialogService.ShowLoading ("Loading...");

				LoadDetails = await LoadService.GetLoadDetails(truckDispatchId);

				// Single throws unless exactly one image in ManufacturerImages has the id, and the
				// catch below then turns that into an error alert.
				foreach (LoadVehicleModel veh in LoadDetails.vehicles) {
					veh.ManufacturerImage = LoadDetails.ManufacturerImages.Where (x => x.id == veh.ManufacturerImage.id).Single ();
				}

				foreach (LoadDealerModel dealer in LoadDetails.dealers) {
					dealer.ManufacturerImage = LoadDetails.ManufacturerImages.Where (x => x.id == dealer.ManufacturerImage.id).Single ();
				}

				// The new collection must exist before Recreate, which clears and refills loadList
				// in place.
				LoadList = new ObservableCollection<IKeyValue> ();

				// Adding VINs is hidden for status 5, 6 and 2, or when the load does not allow
				// mobile add.
				if(LoadDetails.TruckDispatchStatusTypeId == (int)TruckDispatchStatusType.DELIVERED || LoadDetails.TruckDispatchStatusTypeId == (int)TruckDispatchStatusType.PARTIAL_DELIVERED || LoadDetails.TruckDispatchStatusTypeId == (int)TruckDispatchStatusType.LOAD_DISPATCHED || !LoadDetails.IsMobileAddVin)
				{
					IsAddVisible = false;
				}
				else
				{
					IsAddVisible = true;
				}

				// Builds the dealer list; a nonzero vehicleId also expands that vehicle's dealer
				// and selects the vehicle.
				Recreate(vehicleId);

				// When we come back from something like a signature the Id will be 0 and we need to repopulate load info
				if (vehicleId == 0) {
					if (CrossDeviceInfo.Current.Platform == Platform.Android) {
						ShowViewModel<LoadInfoViewModel>();
					}
					else {
						setupAppleFrags();
						LoadInfo.Init();
					}
					// Whichever platform path ran, the pane instance returned by
					// Tools.GetCurrentFragment receives the load and this view model as Parent.
					Tools.GetCurrentFragment<LoadInfoViewModel>().Load = LoadDetails;
					Tools.GetCurrentFragment<LoadInfoViewModel>().Parent = this;
				}
				// When we come back from something like a vehicle edit we need to load the vehicle fragment
				else {
					if (CrossDeviceInfo.Current.Platform == Platform.Android) {
						ShowViewModel<VehicleInfoViewModel>();
					}
					else {
						setupAppleFrags();
						VehicleInfo.Init();
					}
					// Throws, and so alerts, if vehicleId is not one of the load's vehicles.
					Tools.GetCurrentFragment<VehicleInfoViewModel>().Vehicle = LoadDetails.vehicles.Where (x => x.VehicleId == vehicleId).Single ();
					Tools.GetCurrentFragment<VehicleInfoViewModel>().Parent = this;
				}

				DialogService.HideLoading ();
			}
			catch (Exception ex)
			{
				DialogService.HideLoading();
				DialogService.Alert(ex.Message, "Error", "OK");
			}
		}

		/// <summary>
		/// Only the non-Android paths call this, so DealerInfo stays null on Android until
		/// SetDroidDealer creates it.
		/// </summary>
		private void setupAppleFrags ()
		{
			LoadInfo = new LoadInfoViewModel ();
			DealerInfo = new DealerInfoViewModel ();
			VehicleInfo = new VehicleInfoViewModel ();
		}

		/// <summary>
		/// Called when the add vin button is clicked
		/// </summary>
		public void OnAddVehicle_Click()
		{
			if (loadDetails == null) {
				return;
			}
			ShowViewModel<AddVehicleViewModel> (new { truckDispatchId = LoadDetails.TruckDispatchId, centerId = LoadDetails.CenterId });
			Close (this); 
		}

		/// <summary>
		/// Called when dealer detail info is clicked
		/// </summary>
		public void OnDealerDetailInfo_Click()
		{
			if (loadDetails == null) {
				return;
			}
			// LoadDetails is stored through Tools.SetStoredObject, and only the dispatch id and
			// the dealer's group key travel as navigation parameters. DealerInfo.Dealer must
			// already be set.
			Tools.SetStoredObject(LoadDetails);
			ShowViewModel<DealerDetailInfoViewModel>(new { truckDispatchId = LoadDetails.TruckDispatchId, mobileGroupByKey = DealerInfo.Dealer.MobileGroupByKey });	
			Close (this); 
		}

		/// <summary>
		/// Sets the droid dealer before going to the dealer detail page
		/// </summary>
		/// <param name="dealer">Dealer.</param>
		public void SetDroidDealer(LoadDealerModel dealer)
		{
			// On Android nothing else in this class creates DealerInfo, so it is made here before
			// the dealer is attached.
			if (DealerInfo == null) {
				DealerInfo = new DealerInfoViewModel ();
			}
			DealerInfo.Dealer = dealer;
			OnDealerDetailInfo_Click ();
		}

		private MvxCommand<IKeyValue> onLoadItemSelectedCommand;
		public MvxCommand<IKeyValue> OnLoadItemSelectedCommand
		{
			get
			{
				if (onLoadItemSelectedCommand == null) {
					onLoadItemSelectedCommand = new MvxCommand<IKeyValue> (SelectLoadItem);
				}
				return onLoadItemSelectedCommand;
			}
		}

		private MvxCommand onNextStatus;
		public MvxCommand OnNextStatus
		{ 
			get
			{
				if (onNextStatus == null) {
					onNextStatus = new MvxCommand (SetNextStatus);
				}
				return onNextStatus;
			}
		}

		/// <summary>
		/// Picks one of three outcomes: a gate-signature flow, opening delivery acceptance for
		/// partially delivered or dispatched loads, or a server status change followed by a full
		/// rebuild of the screen.
		/// </summary>
		public async void SetNextStatus()
		{
			string message;
			// For status 1 or 8 with a gate signature, the flow asks for confirmation and
			// prefetches the damage list into Tools.CurrentDamageList. It then opens the signature
			// screen and never changes status here. A failed fetch alerts and stops before the
			// navigation.
			if ((LoadDetails.TruckDispatchStatusTypeId == (int)TruckDispatchStatusType.WAITING_DISPATCH || LoadDetails.TruckDispatchStatusTypeId == (int)TruckDispatchStatusType.READY_FOR_DISPATCH) && LoadDetails.IsGateSignature == true)
			{
				try
				{
					message =  "This load requires a gate inspection signature after all driver inspections entered. Are all inpections entered?";

					var confirmConfig = new ConfirmConfig { 
						OkText = "Yes",
						CancelText = "No",
						Message = message,
						Title = "Ready for Signature"
					};
					if (!await DialogService.ConfirmAsync(confirmConfig)) return;

					DialogService.ShowLoading ("Loading...");
					var damageListResponse = await LoadService.GetDamageListByLoad(LoadDetails.TruckDispatchId);
					if (damageListResponse != null) {
						// If the response is null, the previous Tools.CurrentDamageList is kept.
						Tools.CurrentDamageList = damageListResponse.Damages.Damages;
					}
					DialogService.HideLoading ();
				}
				catch (Exception ex) {
					DialogService.HideLoading ();
					DialogService.Alert(ex.Message, "Error", "OK");
					return;
				}

				ShowViewModel<GrabGateSignatureViewModel> (new { truckDispatchId = LoadDetails.TruckDispatchId });
				return;
			}
			else if (LoadDetails.TruckDispatchStatusTypeId == (int)TruckDispatchStatusType.WAITING_DISPATCH || LoadDetails.TruckDispatchStatusTypeId == (int)TruckDispatchStatusType.READY_FOR_DISPATCH)
			{
				message =  "Are you sure you want to dispatch the load?";
			}
			else if(Tools.CurrentFragment.GetType() == typeof(LoadInfoViewModel))
			{
				// Delivery needs a dealer context, so asking to deliver while the load pane is
				// showing only alerts.
				DialogService.Alert("Please select a dealer to deliver");
				return;
			}
			else
			{
				message = "Are you sure you want to deliver this load?";
			}

			if(Tools.CurrentFragment.GetType() == typeof(DealerInfoViewModel))
			{
				// Checks the vehicles whose group key matches the selected dealer. All returns
				// true for an empty sequence, so a dealer with no matching vehicles is also
				// reported as delivered.
				if (LoadDetails.vehicles.Where(x => x.MobileGroupByKey == LoadList[Selected].GetKey()).All(x => x.Status.Equals("Delivery") || x.Status.Equals("Vehicle Rejected") || x.Status.Equals("Invoice")))
				{
					DialogService.Alert("This dealer has already been Delivered.");
					return;
				}
			}

			var config = new ConfirmConfig { 
				OkText = "Yes",
				CancelText = "No",
				Message = message,
				Title = "Progress Load"
			};
			if (!await DialogService.ConfirmAsync(config)) return;

			// Check if we are already in driver inspections
			if (LoadDetails.TruckDispatchStatusTypeId == (int)TruckDispatchStatusType.PARTIAL_DELIVERED || LoadDetails.TruckDispatchStatusTypeId == (int)TruckDispatchStatusType.LOAD_DISPATCHED) {

				// Next step will be delivery accept into a vehicle, or dealer 
				Tools.SetStoredObject(LoadDetails);
				if (CrossDeviceInfo.Current.Platform == Platform.Android) {
					if (Selected != -1) {
						ShowViewModel<DeliveryAcceptanceMainViewModel> (new { mobileGroupByKey = (LoadList[Selected] as LoadVehicleModel)?.MobileGroupByKey ?? LoadList[Selected].GetKey() });
					}
					else {
						ShowViewModel<DeliveryAcceptanceMainViewModel> ();
					}
				}
				else {
					if (Selected != -1) {
						// This requires at least one vehicle whose group key equals the selected
						// item's key, so selecting a dealer passes; otherwise it alerts and stays
						// on this screen.
						var vehToDelivery = LoadDetails.vehicles.Where (x => x.MobileGroupByKey == LoadList[Selected].GetKey ()).ToList ();
						if (vehToDelivery == null || vehToDelivery.Count == 0) {
							DialogService.Alert("Please select a dealer to deliver");
							return;
						}
						ShowViewModel<DeliveryAcceptanceViewModel> (new { mobileGroupByKey = LoadList[Selected].GetKey() });
					}
					else {
						ShowViewModel<DeliveryAcceptanceViewModel> ();
					}
				}

				// Both platforms close this screen after navigating to acceptance.
				Close (this);
				return;
			}

			// Not in driver inspections, so we are updating the status
			try
			{
				DialogService.ShowLoading ("Loading...");

				TruckDispatchStatusType nextStatus;
				// Waiting Dispatch and Dispatch Ready move to LOAD_DISPATCHED. Any other status text
				// moves to LOAD_DISPATCHED too.
				if (LoadDetails.LoadStatus.Equals("Waiting Dispatch") || LoadDetails.LoadStatus.Equals("Dispatch Ready"))
				{
					nextStatus = TruckDispatchStatusType.LOAD_DISPATCHED;
				}
				else
				{
					nextStatus = TruckDispatchStatusType.LOAD_DISPATCHED;
				}

				// The returned load replaces LoadDetails, which also refreshes HeaderTitle. Its
				// images must then be relinked, just as in Setup.
				LoadDetails = await LoadService.ChangeLoadStatus(LoadDetails.TruckDispatchId, System.DateTime.UtcNow, nextStatus);
				// With a gate signature, SelectLoadViewModel is shown, but the rebuild below still
				// runs on this instance.
				if (nextStatus == TruckDispatchStatusType.LOAD_DISPATCHED && loadDetails.IsGateSignature == true) {
					ShowViewModel<SelectLoadViewModel> ();
				}

				foreach (LoadVehicleModel veh in LoadDetails.vehicles) {
					veh.ManufacturerImage = LoadDetails.ManufacturerImages.Where (x => x.id == veh.ManufacturerImage.id).Single ();
				}

				foreach (LoadDealerModel dealer in LoadDetails.dealers) {
					dealer.ManufacturerImage = LoadDetails.ManufacturerImages.Where (x => x.id == dealer.ManufacturerImage.id).Single ();
				}

				LoadList = new ObservableCollection<IKeyValue> ();

				// Recomputed from the returned status, so a load that is now dispatched hides Add
				// VIN.
				if (LoadDetails.TruckDispatchStatusTypeId == (int)TruckDispatchStatusType.DELIVERED || LoadDetails.TruckDispatchStatusTypeId == (int)TruckDispatchStatusType.PARTIAL_DELIVERED || LoadDetails.TruckDispatchStatusTypeId == (int)TruckDispatchStatusType.LOAD_DISPATCHED || !LoadDetails.IsMobileAddVin) {
					IsAddVisible = false;
				} else {
					IsAddVisible = true;
				}

				// Recreate the dealer list and vehicle list in case they have been changed
				Recreate (0);

				// After a status change the pane always returns to load info, with no selection.
				if (CrossDeviceInfo.Current.Platform == Platform.Android) {
					ShowViewModel<LoadInfoViewModel> ();
				} else {
					LoadInfo.Init ();
				}
				Tools.GetCurrentFragment<LoadInfoViewModel> ().Load = LoadDetails;
				Tools.GetCurrentFragment<LoadInfoViewModel> ().Parent = this;

				DialogService.HideLoading ();
			}
			catch (Exception ex)
			{
				DialogService.HideLoading();
				DialogService.Alert(ex.Message, "Error", "OK");
			}
		}

		/// <summary>
		/// Handles Android back button.
		/// </summary>
		public void OnBackPressed()
		{
			// Opens load selection first and then closes this screen.
			ShowViewModel<SelectLoadViewModel> ();
			Close (this);
		}

		/// <summary>
		/// Simpler variant of SetNextStatus: no gate-signature flow, and only PARTIAL_DELIVERED
		/// opens delivery acceptance. The group key is passed only when the selected item is a
		/// dealer. It reads LoadList[Selected] outside the try.
		/// </summary>
		public async void LegacySetNextStatus()
		{
			string message;
			if(LoadDetails.TruckDispatchStatusTypeId == (int)TruckDispatchStatusType.WAITING_DISPATCH || LoadDetails.TruckDispatchStatusTypeId == (int)TruckDispatchStatusType.READY_FOR_DISPATCH)
			{
				message =  "Are you sure you want to dispatch the load?";
			}
			else
			{
				message = "Are you sure you want to deliver this load?";
			}

			var config = new ConfirmConfig { 
				OkText = "Yes",
				CancelText = "No",
				Message = message,
				Title = "Progress Load"
			};
			if (!await DialogService.ConfirmAsync(config)) return;

			// Check if we are already in driver inspections
			if (LoadDetails.TruckDispatchStatusTypeId == (int)TruckDispatchStatusType.PARTIAL_DELIVERED) {

				// Next step will be either delivery acceptance or signature
				Tools.SetStoredObject(LoadDetails);
				if (LoadList [Selected].GetType () == typeof(LoadDealerModel)) {
					ShowViewModel<DeliveryAcceptanceMainViewModel> (new { mobileGroupByKey = LoadList[Selected].GetKey() });
				}
				else {
					ShowViewModel<DeliveryAcceptanceMainViewModel> ();
				}
				Close (this);
				return;
			}

			// Not in driver inspections, so we are updating the status
			try
			{
				DialogService.ShowLoading ("Loading...");

				TruckDispatchStatusType nextStatus;
				if (LoadDetails.LoadStatus.Equals("Waiting Dispatch") || LoadDetails.LoadStatus.Equals("Dispatch Ready"))
				{
					nextStatus = TruckDispatchStatusType.LOAD_DISPATCHED;
				}
				else
				{
					nextStatus = TruckDispatchStatusType.LOAD_DISPATCHED;
				}

				// Rebuilds the screen just as SetNextStatus does, but never navigates to
				// SelectLoadViewModel.
				LoadDetails = await LoadService.ChangeLoadStatus(LoadDetails.TruckDispatchId, System.DateTime.UtcNow, nextStatus);

				foreach (LoadVehicleModel veh in LoadDetails.vehicles) {
					veh.ManufacturerImage = LoadDetails.ManufacturerImages.Where (x => x.id == veh.ManufacturerImage.id).Single ();
				}

				foreach (LoadDealerModel dealer in LoadDetails.dealers) {
					dealer.ManufacturerImage = LoadDetails.ManufacturerImages.Where (x => x.id == dealer.ManufacturerImage.id).Single ();
				}

				LoadList = new ObservableCollection<IKeyValue> ();

				if(LoadDetails.TruckDispatchStatusTypeId == (int)TruckDispatchStatusType.DELIVERED || LoadDetails.TruckDispatchStatusTypeId == (int)TruckDispatchStatusType.PARTIAL_DELIVERED || LoadDetails.TruckDispatchStatusTypeId == (int)TruckDispatchStatusType.LOAD_DISPATCHED || !LoadDetails.IsMobileAddVin)
				{
					IsAddVisible = false;
				}
				else
				{
					IsAddVisible = true;
				}

				// Recreate the dealer list and vehicle list in case they have been changed
				Recreate(0);

				if (CrossDeviceInfo.Current.Platform == Platform.Android) {
					ShowViewModel<LoadInfoViewModel> ();
				}
				else {
					LoadInfo.Init ();
				}
				Tools.GetCurrentFragment<LoadInfoViewModel>().Load = LoadDetails;
				Tools.GetCurrentFragment<LoadInfoViewModel>().Parent = this;

				DialogService.HideLoading ();
			}
			catch (Exception ex)
			{
				DialogService.HideLoading();
				DialogService.Alert(ex.Message, "Error", "OK");
			}
		}

		/// <summary>
		/// Removes the vehicle from load (removes from trip).
		/// </summary>
		/// <param name="vehicleId">Vehicle identifier.</param>
		public async void RemoveVehicleFromLoad(int vehicleId)
		{
			// A positive Tools.VINToRemoveVehicleId skips both the confirmation and the server
			// call, and the removal is treated as successful.
			bool skipRemoveCall = false;

			if (Tools.VINToRemoveVehicleId >0) {
				// The VIN was already remove from the trip in the add VIN (due to VIN scanned was not on this trip)
				skipRemoveCall = true;
			} else {
				var config = new ConfirmConfig { 
					OkText = "Yes",
					CancelText = "No",
					Message = "Are you sure you want to remove VIN: " + LoadDetails.vehicles.Where(x => x.VehicleId == vehicleId).Single().VIN + " from this load?",
					Title = "Remove VIN"
				};
				if (!await DialogService.ConfirmAsync(config)) return;				
			}

			try
			{
				DialogService.ShowLoading ("Loading...");
				bool response = false;

				if (skipRemoveCall) {
					//since the remove was called server-side in the add vin, don't call it here and just set response to true
					response = true;
				} else {
					response = await LoadService.RemoveVehicleFromLoad (vehicleId, LoadDetails.TruckDispatchId);
				}

				// If we were successful remove the vehicle/possible dealer 
				if (response) {
					// The group key is read before RemoveAll, because afterwards the vehicle is
					// gone and Single would throw.
					string mobileGroupByKey = LoadDetails.vehicles.Where(x => x.VehicleId == vehicleId).Single().MobileGroupByKey;
					LoadDetails.vehicles.RemoveAll (x => x.VehicleId == vehicleId);
					// When the last vehicle of a group is removed, its dealer is removed too and
					// the list collapses to dealers only.
					if(LoadDetails.vehicles.Where(x => x.MobileGroupByKey == mobileGroupByKey).Count() == 0)
					{
						LoadDetails.dealers.RemoveAll (x => x.MobileGroupByKey == mobileGroupByKey);
						Recreate (0);
					}
					else
					{
						Selected = -1;
						// A vehicle entry's key is matched against its id as text. Single needs
						// exactly one such entry in LoadList; otherwise the catch alerts, even
						// though the vehicle has already left LoadDetails.vehicles.
						LoadList.Remove (LoadList.Where (x => x.GetKey () == vehicleId.ToString ()).Single());
					}
				}
				DialogService.HideLoading ();

				// The pane returns to load info even when the server reported failure and nothing
				// was removed.
				if (CrossDeviceInfo.Current.Platform == Platform.Android) {
					ShowViewModel<LoadInfoViewModel> ();
				}
				else {
					LoadInfo.Init ();
				}
				Tools.GetCurrentFragment<LoadInfoViewModel>().Load = LoadDetails;
				Tools.GetCurrentFragment<LoadInfoViewModel>().Parent = this;
			}
			catch (Exception ex)
			{
				DialogService.HideLoading();
				DialogService.Alert(ex.Message, "Error", "OK");
			}
		}

		public void SetDealerNextStep(LoadDealerModel dealer)
		{
		}

		/// <summary>
		/// Figure out if the selected item is a vehicle or dealer selected and respond to it
		/// </summary>
		/// <param name="selectedLoadItem">Selected load item.</param>
		public void SelectLoadItem(IKeyValue selectedLoadItem)
		{
			try
			{
				// The index comes from the list as it is before any rebuild below, so comparing it
				// with Selected detects a tap on the current selection.
				int index = loadList.IndexOf(selectedLoadItem);
				if (selectedLoadItem.GetType () == typeof(LoadVehicleModel)) {
					// Tapping the selected vehicle again toggles it off and returns to load info.
					if (index == Selected) { // If he click a vehicle that is already selected, show load info
						Selected = -1;
						if (CrossDeviceInfo.Current.Platform == Platform.Android) {
							ShowViewModel<LoadInfoViewModel>();
						}
						else {
							LoadInfo.Init ();
						}
						Tools.GetCurrentFragment<LoadInfoViewModel>().Load = LoadDetails;
						Tools.GetCurrentFragment<LoadInfoViewModel>().Parent = this;
					} else { 
						// Show vehicle fragment
						Selected = index;
						if (CrossDeviceInfo.Current.Platform == Platform.Android) {
							ShowViewModel<VehicleInfoViewModel>();
						}
						else {
							VehicleInfo.Init();	
						}
						Tools.GetCurrentFragment<VehicleInfoViewModel>().Vehicle = selectedLoadItem as LoadVehicleModel;
						Tools.GetCurrentFragment<VehicleInfoViewModel>().Parent = this;
					}
				} else { // We have clicked a dealer
					if (index == Selected) {
						// Tapping the expanded dealer again collapses the list to dealers only and
						// clears the selection.
						Recreate (0);
						// This is deselecting a dealer
						if (CrossDeviceInfo.Current.Platform == Platform.Android) {
							ShowViewModel<LoadInfoViewModel>();
						}
						else {
							LoadInfo.Init ();
						}
						Tools.GetCurrentFragment<LoadInfoViewModel>().Load = LoadDetails;
						Tools.GetCurrentFragment<LoadInfoViewModel>().Parent = this;
						return;
					} else {
						// This is dealing specifc stuff
						var mobileGroupByKey = selectedLoadItem.GetKey();
						// Rebuilds the list so that only the tapped dealer is expanded. For
						// example, dealers A, B, C with B tapped and two vehicles gives A, B, v1,
						// v2, C with Selected 1. Vehicles are ordered by BayLoc.
						loadList.Clear ();
						foreach (LoadDealerModel dealer in LoadDetails.dealers) {
							loadList.Add(dealer);
							if (dealer.GetKey () == mobileGroupByKey) {
								Selected = loadList.Count - 1;
								foreach (LoadVehicleModel veh in LoadDetails.vehicles.Where(veh => veh.MobileGroupByKey == mobileGroupByKey).OrderBy(veh => veh.BayLoc).ToList()) {
									loadList.Add(veh);
								}
							}
						}
					}

					if (CrossDeviceInfo.Current.Platform == Platform.Android) {
						ShowViewModel<DealerInfoViewModel>();
					}
					else {
						DealerInfo.Init();
					}
					// The pane gets the dealer that was tapped.
					Tools.GetCurrentFragment<DealerInfoViewModel>().Dealer = selectedLoadItem as LoadDealerModel;
					Tools.GetCurrentFragment<DealerInfoViewModel>().Parent = this;
				}
			} catch (Exception ex)
			{
				DialogService.Alert (ex.Message);
			}

		}

		/// <summary>
		/// Recreates the dealer and vehicle list
		/// </summary>
		public void Recreate(int vehicleId)
		{
			// 0 means dealers only and no selection. Any other value must be an existing vehicle
			// id, or Single throws.
			if (vehicleId == 0) {
				Selected = -1;
				loadList.Clear ();
				foreach (LoadDealerModel dealer in LoadDetails.dealers) {
					loadList.Add (dealer);
				}
			} else {
				// Find a matching vehicle to get the vehicle group by key
				string mobileGroupByKey = LoadDetails.vehicles.Where(x => x.VehicleId == vehicleId).Single().MobileGroupByKey;
				// Expands only the vehicle's dealer group, in source order (unlike SelectLoadItem,
				// which sorts by BayLoc). If the dealer is missing from dealers, the vehicle is
				// not listed and nothing is selected.
				selected = -1;
				loadList.Clear ();
				foreach (LoadDealerModel dealer in LoadDetails.dealers) {
					loadList.Add (dealer);
					if (dealer.MobileGroupByKey == mobileGroupByKey) {
						foreach (LoadVehicleModel veh in LoadDetails.vehicles.Where(x => x.MobileGroupByKey == mobileGroupByKey)) {
							if (veh.VehicleId == vehicleId) {
								// Count is read before the Add, so it equals the vehicle's index:
								// dealers A, B with vehicles v41, v42 under B give Selected 3 for
								// v42.
								Selected = loadList.Count;
							}
							loadList.Add (veh);
						}
					}
				}
			}
		}
	}
}
