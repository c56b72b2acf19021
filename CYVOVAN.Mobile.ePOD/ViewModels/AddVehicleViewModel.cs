using MvvmCross.Platform.IoC;
using MvvmCross.Core.ViewModels;
using CYVOVAN.Mobile.ePOD.Utility;
using CYVOVAN.Mobile.ePOD.ViewModels.Base;
using CYVOVAN.Mobile.Models;
using ZXing;
using ZXing.Mobile;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using CYVOVAN.Mobile.ePOD.Interfaces;

namespace CYVOVAN.Mobile.ePOD.ViewModels
{
    /// <summary>
    /// Adds a vehicle to a load. Init receives a truckDispatchId, where 0 means a new load, and a
    /// centerId that selects the lookup lists.
    /// </summary>
    public class AddVehicleViewModel
        : BaseViewModel
    {
        private readonly ILoadService LoadService;
        private readonly IMobileBarcodeScanner Scanner;
        private readonly MobileBarcodeScanningOptions Options;

        #region Properties

        private int? truckDispatchId;

        private string errorMessage;

        private string vin;

        private TruckModel selectedTruck;

        private DealerModel selectedDealer;

        private ModelTypeModel selectedModel;

        private ObservableCollection<TruckModel> trucks;
        private ObservableCollection<DealerModel> dealers;
        private ObservableCollection<ModelTypeModel> models;

        private MvxCommand onAddVehicleCommand;
        private MvxCommand onScanVINCommand;

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        /// <value>The error message.</value>
        public string ErrorMessage
        {
            get { return errorMessage;}
            set{ errorMessage = value; RaisePropertyChanged(()=> ErrorMessage);
            }
        }

        /// <summary>
        /// Gets or sets the vin.
        /// </summary>
        /// <value>The vin.</value>
        public string VIN
        {
            get { return vin;}
            set{ vin = value; RaisePropertyChanged(()=> VIN);}
        }

        /// <summary>
        /// Gets or sets the selected truck.
        /// </summary>
        /// <value>The selected truck.</value>
        public TruckModel SelectedTruck
        {
            get { return selectedTruck; }
            set { selectedTruck = value; RaisePropertyChanged(() => SelectedTruck);}
        }

        /// <summary>
        /// Gets or sets the selected dealer.
        /// </summary>
        /// <value>The selected dealer.</value>
        public DealerModel SelectedDealer
        {
            get { return selectedDealer; }
            set { selectedDealer = value; RaisePropertyChanged(() => SelectedDealer);
                // Remembers the last dealer chosen so ddlSetup can preselect it the next time this
                // page opens.
                if (value != null)
                {
                    Tools.SavedDealerId = value.DealerId;
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected model.
        /// </summary>
        /// <value>The selected model.</value>
        public ModelTypeModel SelectedModel
        {
            get { return selectedModel; }
            set { selectedModel = value; RaisePropertyChanged(() => SelectedModel);}
        }

        /// <summary>
        /// Gets or sets the trucks.
        /// </summary>
        /// <value>The trucks.</value>
        public ObservableCollection<TruckModel> Trucks
        {
            get { return trucks; }
            set { trucks = value; RaisePropertyChanged(() => Trucks);}
        }

        /// <summary>
        /// Gets or sets the dealers.
        /// </summary>
        /// <value>The dealers.</value>
        public ObservableCollection<DealerModel> Dealers
        {
            get { return dealers; }
            set { dealers = value; RaisePropertyChanged(() => Dealers);}
        }

        /// <summary>
        /// Gets or sets the models.
        /// </summary>
        /// <value>The models.</value>
        public ObservableCollection<ModelTypeModel> Models
        {
            get { return models; }
            set { models = value; RaisePropertyChanged(() => Models); }
        }

        /// <summary>
        /// Gets the on add vehicle command.
        /// </summary>
        /// <value>The on add vehicle command.</value>
        public MvxCommand OnAddVehicleCommand
        {
            get
            {
                return onAddVehicleCommand ?? (onAddVehicleCommand = new MvxCommand(OnAddVehicle_Click));
            }
        }

        /// <summary>
        /// Gets the on scan VIN command.
        /// </summary>
        /// <value>The on scan VIN command.</value>
        public MvxCommand OnScanVINCommand
        {
            get
            {
                return onScanVINCommand ?? (onScanVINCommand = new MvxCommand(OnScanVIN_Click));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [enable truck DDL].
        /// </summary>
        /// <value><c>true</c> if [enable truck DDL]; otherwise, <c>false</c>.</value>
        public bool EnableTruckDDL
        {
            get { return enableTruckDDL; }
            set { enableTruckDDL = value; RaisePropertyChanged(() => EnableTruckDDL); }
        }
        private bool enableTruckDDL;

        /// <summary>
        /// Gets or sets the centers.
        /// </summary>
        /// <value>The centers.</value>
        public ObservableCollection<CenterModel> Centers
        {
            get { return centers; }
            set { centers = value; RaisePropertyChanged(() => Centers); }
        }
        private ObservableCollection<CenterModel> centers;

        /// <summary>
        /// Gets or sets the curr center.
        /// </summary>
        /// <value>The curr center.</value>
        public CenterModel CurrCenter
        {
            get { return currCenter; }
            set { currCenter = value; RaisePropertyChanged(() => CurrCenter); }
        }
        private CenterModel currCenter;

        #endregion Properties

        /// <summary>
        /// Init the specified truckDispatchId.
        /// </summary>
        /// <param name="truckDispatchId">Truck dispatch identifier.</param>
        public void Init(int truckDispatchId,int centerId)
        {
            // A dispatch ID of 0 is stored as null. The service then receives no dispatch, and on
            // Back the page does not return to load details.
            if (truckDispatchId == 0)
            {
                this.truckDispatchId = null;
            }
            else
            {
                this.truckDispatchId = truckDispatchId;
            }

            // The truck can be chosen only for a new load; an existing dispatch already has its
            // truck.
            if (this.truckDispatchId == null)
            {
                EnableTruckDDL = true;
            }
            else
            {
                EnableTruckDDL = false;
            }
            // Not awaited, because ddlSetup is async void, so Init returns before the lookups
            // arrive.
            ddlSetup(centerId);
        }

        /// <summary>
        /// Setup out ddls for Dealers and VinModels
        /// </summary>
        public async void ddlSetup(int centerId)
        {
            try
            {
                var lookups = await this.LoadService.GetAddVehiclePageLookups(centerId);

                this.Dealers = new ObservableCollection<DealerModel>(lookups.CenterDealers);
                this.Models = new ObservableCollection<ModelTypeModel>(lookups.CenterModelTypes);
                this.Centers = new ObservableCollection<CenterModel>(lookups.Centers);

                if(Tools.SavedDealerId != 0)
                {
                    // SingleOrDefault gives null if the saved dealer is not in this center's list.
                    // It throws if the ID appears twice, and that error lands in the alert.
                    this.SelectedDealer = this.Dealers.Where(x=> x.DealerId == Tools.SavedDealerId).SingleOrDefault();
                }

                // Falls back to the first dealer when nothing saved matched, or when no dealer was
                // saved (ID 0).
                if (this.SelectedDealer == null && this.Dealers.Count > 0)
                {
                    this.SelectedDealer = this.Dealers[0];
                }

                if (this.Models.Count > 0)
                {
                    this.SelectedModel = this.Models[0];
                }

                if(this.Centers.Count > 0)
                {
                    this.CurrCenter = this.Centers[0];
                }
            }
            catch (Exception ex)
            {
                DialogService.Alert(ex.Message);
            }
        }

        /// <summary>
        /// Close this instance.
        /// </summary>
        public void OnBack()
        {
            // Reopens load details only when there is an existing dispatch; in both cases this
            // page then closes.
            if (this.truckDispatchId != null)
            {
                // Go back to the previous page
                ShowViewModel<LoadDetailsViewModel>(new { truckDispatchId = truckDispatchId.Value});
            }

            Close(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CYVOVAN.Mobile.ePOD.ViewModels.AddVehicleViewModel"/> class.
        /// </summary>
        public AddVehicleViewModel(IMobileBarcodeScanner scanner, 
                                   MobileBarcodeScanningOptions options, 
                                   ILoadService loadService)
        {
            this.Scanner = scanner;
            this.Options = options;
            this.LoadService = loadService;

            // Started from the constructor without being awaited, so Trucks can still be null
            // while Init runs.
            SetupTrucks();
        }

        /// <summary>
        /// Sets up the trucks for our Trucks DDL.
        /// </summary>
        public async void SetupTrucks()
        {
            try
            {
                // Trucks are loaded for the current user's OwnerOperatorId; in training mode that
                // comes from the fixed training user.
                UserTrucksModel data = await LoginService.GetUserTrucks(LoginService.GetCurrentUser().OwnerOperatorId);

                this.Trucks = new ObservableCollection<TruckModel>(data.Trucks);


                if (this.Trucks.Count > 0)
                {
                    this.SelectedTruck = this.Trucks[0];
                }
            }
            catch (Exception ex)
            {
                DialogService.Alert(ex.Message);
            }
        }

        /// <summary>
        /// Raises the scan VIN click event.
        /// </summary>
        public async void OnScanVIN_Click()
        {
            try
            {
                // Uses the scanning options registered in App (Code 39, Code 128 and QR, inverted
                // images allowed).
                var result = await Scanner.Scan(Options);

                // A cancelled or empty scan leaves the VIN the user already has.
                if (result != null && !string.IsNullOrEmpty(result.Text))
                {
                    VIN = result.Text;
                }
            }
            catch (Exception ex)
            {
                DialogService.Alert(ex.Message);
            }
        }

        /// <summary>
        /// Raises the add button click event.
        /// </summary>
        public async void OnAddVehicle_Click()
        {
            // The async void handler catches everything, so one error is shown both inline and as
            // an alert, and the loading dialog is hidden.
            try 
            {
                // Check for valid vin
                if (string.IsNullOrEmpty(VIN))
                {
                    ErrorMessage = "VIN was left empty. Please enter a VIN to continue.";

                    return;
                }

                // Check length of vin
                if (VIN.Length < 7) 
                {
                    ErrorMessage = "VIN is too short. VIN must be at least 7 characters long.";

                    return;
                }

                // Show the loading dialog
                DialogService.ShowLoading("Loading...", Acr.UserDialogs.MaskType.Black);

                // Call the add vehicle service
                var result = await this.LoadService.AddVehicleToLoad(this.VIN, this.CurrCenter.CenterId, this.SelectedTruck.TruckId, this.truckDispatchId, this.SelectedModel.ModelTypeId, this.SelectedDealer.DealerId);

                // Go back to the previous page
                ShowViewModel<LoadDetailsViewModel>(new
                    { 
                        truckDispatchId = result.TruckDispatchId, 
                        vehicleId = result.VehicleId
                    });

                // The loading dialog is hidden only after navigation has been requested, just
                // before this page closes.
                DialogService.HideLoading();

                // Close out the add vehicle page
                Close(this);
            } 
            catch (Exception ex) 
            {
                this.ErrorMessage = ex.Message;

                DialogService.HideLoading();

                DialogService.Alert(ex.Message, "Error", "OK");
            }
        }
    }
}
