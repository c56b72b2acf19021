/*
 * Takes the driver's signature image data, rejecting empty input, and saves it through
 * LoginService.SaveDriverSignature. After a successful save it navigates to SelectLoadViewModel;
 * after a failure it shows the error and stays on the screen.
 */
using System;
using System.Threading.Tasks;
using CYVOVAN.Mobile.ePOD.ViewModels.Base;
using Acr.UserDialogs;
using CYVOVAN.Mobile.Models;
using CYVOVAN.Mobile.ePOD.Utility;
using MvvmCross.Platform;

namespace CYVOVAN.Mobile.ePOD.ViewModels
{
	public class GrabDriverSignatureViewModel: BaseLoginViewModel
    {
        private string driverSignatureImageData;
        public string DriverSignatureImageData { get { return driverSignatureImageData; } set { driverSignatureImageData = value; } }

		public override void Init ()
		{
			base.Init ();
		}

		/// <summary>
		/// Empty or null signature data raises an alert and nothing is saved.
		/// </summary>
		public void SubmitSignature(string sigData){
			if (string.IsNullOrEmpty (sigData)) {
				DialogService.Alert ("The signature was empty!", "Sig Error", "Ok");
				return;
			}
			driverSignatureImageData = sigData;
			Submit ();
		}

		public override async void Submit(){
            if (await SaveDriverSignature()) {                
                ShowViewModel<SelectLoadViewModel>();
            }
		}        

        /// <summary>
        /// The loading overlay is hidden on both success and failure. A failure shows the exception
        /// message and returns false, so Submit does not navigate.
        /// </summary>
        private async Task<bool> SaveDriverSignature()
        {
            try
            {
                DialogService.ShowLoading("Loading...", MaskType.Black);
                await LoginService.SaveDriverSignature(driverSignatureImageData);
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
