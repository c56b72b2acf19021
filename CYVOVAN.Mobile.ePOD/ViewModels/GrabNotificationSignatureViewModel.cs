/*
 * Resolves a notification with a driver signature. Init stores the notification, and the signature
 * arrives through SubmitSignature, which rejects empty data, or through OnSaveCommand.
 * SaveSignature sends the notification and image data to LoginService.NotificationResolve,
 * replaces the cached notification list with the one returned, and on success Save navigates to
 * NotificationViewModel.
 */
using System;
using System.Threading.Tasks;
using CYVOVAN.Mobile.ePOD.ViewModels.Base;
using Acr.UserDialogs;
using CYVOVAN.Mobile.Models;
using CYVOVAN.Mobile.ePOD.Utility;
using MvvmCross.Core.ViewModels;
using CYVOVAN.Mobile.ePOD.Interfaces;
using MvvmCross.Platform;
using CYVOVAN.Mobile.Models.Models;

namespace CYVOVAN.Mobile.ePOD.ViewModels
{
    public class GrabNotificationSignatureViewModel : BaseViewModel
    {        
        private Notification mActionNotification;
        /// <summary>
        /// There is no setter, so Init is the only place the notification is assigned.
        /// </summary>
        public Notification ActionNotification { get { return mActionNotification; } }

        private string driverSignatureImageData;
        public string DriverSignatureImageData { get { return driverSignatureImageData; } set { driverSignatureImageData = value; } }

        public void Init(Notification actionNotification)
        {                        
            mActionNotification = actionNotification;			
        }

        public void SubmitSignature(string sigData){
			if (string.IsNullOrEmpty (sigData)) {
				DialogService.Alert ("The signature was empty!", "Sig Error", "Ok");
				return;
			}
			driverSignatureImageData = sigData;
            Save();
        }

        private IMvxCommand onSaveCommand;
        public IMvxCommand OnSaveCommand
        {
            get
            {
                // The command saves whatever signature data is stored, without the empty check
                // that SubmitSignature performs.
                return onSaveCommand ?? (onSaveCommand = new MvxCommand(()=>Save()));
            }
        }

        public async void Save(){
            if (await SaveSignature()) {
                ShowViewModel<NotificationViewModel>();
            }
        }

        private async Task<bool> SaveSignature()
        {
            try
            {
                DialogService.ShowLoading("Loading...", MaskType.Black);

                var notificationsResponse = await LoginService.NotificationResolve(ActionNotification, driverSignatureImageData);

                // The cached list is replaced entirely with the server's response rather than
                // having the resolved item removed locally.
                Tools.UserInfo.Notifications = notificationsResponse.Notifications;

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
