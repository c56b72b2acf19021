/*
 * Captures a gate signature for one truck dispatch. Init stores the dispatch id and copies
 * Tools.CurrentDamageList into a bindable DamageList. A signature arrives through SubmitSignature,
 * which rejects empty data, or through OnSaveCommand. Both lead to Save, which sends a
 * DamageSignatureModel carrying only the dispatch id, together with the image data, to
 * LoadService.SaveGateSignature. After a successful save it navigates to SelectLoadViewModel.
 */
using System;
using System.Threading.Tasks;
using CYVOVAN.Mobile.ePOD.ViewModels.Base;
using Acr.UserDialogs;
using CYVOVAN.Mobile.Models.Models;
using CYVOVAN.Mobile.Models.Responses;
using CYVOVAN.Mobile.ePOD.Utility;
using MvvmCross.Core.ViewModels;
using System.Collections.ObjectModel;
using CYVOVAN.Mobile.ePOD.Interfaces;
using MvvmCross.Platform;
using CYVOVAN.Mobile.Models;
using Plugin.Settings;

namespace CYVOVAN.Mobile.ePOD.ViewModels
{
    public class GrabGateSignatureViewModel: BaseViewModel
    {
        readonly ILoadService LoadService;
        /// <summary>
        /// Set in Init and copied into the saved model; it stays 0 until Init runs.
        /// </summary>
        int m_truckDispatchId;
        
        ObservableCollection<CYVOVAN.Mobile.Models.InspectionModel> damageList;
        public InspectionModel CurrentDamage { get { return currentDamage; } set { currentDamage = value; } }
        public DamageListResponse DamageModel { get { return damageModel; } set { damageModel = value; RaisePropertyChanged(() => DamageModel); } }
        public ObservableCollection<CYVOVAN.Mobile.Models.InspectionModel> DamageList { get { return damageList; } set { damageList = value; RaisePropertyChanged(() => DamageList); } }
        private InspectionModel currentDamage;
        private DamageListResponse damageModel;

        private string driverSignatureImageData;
        public string DriverSignatureImageData { get { return driverSignatureImageData; } set { driverSignatureImageData = value; } }

        private IMvxCommand onSaveCommand;
        public IMvxCommand OnSaveCommand
        {
            get
            {
                // Unlike SubmitSignature, this command does not check the stored signature data
                // before saving.
                return onSaveCommand ?? (onSaveCommand = new MvxCommand(()=>Save()));
            }
        }

        public GrabGateSignatureViewModel(ILoadService loadService)
        {
            LoadService = loadService;
        }

        /// <summary>
        /// Shows the load selection first, then closes this screen.
        /// </summary>
        public void OnBackPressed()
        {
            ShowViewModel<SelectLoadViewModel>();
            Close(this);
        }

		public void Init(int truckDispatchId){
			m_truckDispatchId = truckDispatchId;

            // Each Init creates a new collection and copies the items, so later additions to
            // Tools.CurrentDamageList do not appear here.
            DamageList = new ObservableCollection<InspectionModel>();

            if (Tools.CurrentDamageList != null)
            {
                foreach (var damage in Tools.CurrentDamageList)
                {
                    DamageList.Add(damage);
                }
            }

			Setup(truckDispatchId);
		}
			

		public async void Setup(int truckDispatchId) {
		}     

		public void SubmitSignature(string sigData){
			if (string.IsNullOrEmpty (sigData)) {
				DialogService.Alert ("The signature was empty!", "Sig Error", "Ok");
				return;
			}
			driverSignatureImageData = sigData;
            Save();
		}        

        public async void Save(){
            if (await SaveSignature()) {
                ShowViewModel<SelectLoadViewModel>();
            }
        }

        /// <summary>
        /// The overlay is hidden on both paths. On failure the exception message is shown and false
        /// is returned, so Save stays on this screen.
        /// </summary>
        private async Task<bool> SaveSignature()
        {
            try
            {
                DialogService.ShowLoading("Loading...", MaskType.Black);
                var dsm = new DamageSignatureModel();
                dsm.TruckDispatchId = m_truckDispatchId;
                await LoadService.SaveGateSignature(dsm, driverSignatureImageData);
                DialogService.HideLoading();

                return true;
            }
            catch (Exception x)
            {
                DialogService.HideLoading();
                DialogService.Alert(x.Message, "Error", "OK");
                return false;
            }
        }
    }
}
