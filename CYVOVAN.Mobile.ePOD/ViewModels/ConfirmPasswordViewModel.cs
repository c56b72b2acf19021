/*
 * Handles the second step of choosing a PIN. The PIN typed here is compared with the one passed
 * from the previous screen, and on a match it is sent with a device identifier through the shared
 * login service, which returns the user info that is then stored. On success, Submit routes to
 * signature capture when no driver signature is on file and to load selection otherwise.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using MvvmCross.Core.ViewModels;
using Plugin.DeviceInfo;
using Plugin.Settings;
using CYVOVAN.Mobile.ePOD.Utility;
using CYVOVAN.Mobile.ePOD.ViewModels.Base;

namespace CYVOVAN.Mobile.ePOD.ViewModels
{
    public class ConfirmPasswordViewModel : BaseLoginViewModel
    {
        string password;

        public void Init(string password)
        {
            // Keeps the first entry for comparison, then runs the base Init.
            this.password = password;
            Init();
        }

        public override async void Submit()
        {
            var success = await SendNewPass();
            if (success)
            {
                // A signature id of 0 means none is stored for the driver, so one is captured
                // first.
                if (Tools.UserInfo.DriverSignatureId == 0)
                {
                    ShowViewModel<GrabDriverSignatureViewModel>();
                }
                else
                {
                    ShowViewModel<SelectLoadViewModel>();
                }
            }
        }


        // ICommand for going back to previous page
        public ICommand GoBack => new MvxCommand(GoBackEvent);
        public void GoBackEvent()
        {
            Close(this);
        }

        public async Task<bool> SendNewPass()
        {
            try
            {
                // The PIN typed on this screen is rebuilt from the characters collected in
                // CoreChars.
                var newPass = new string(CoreChars.ToArray());
                // On a mismatch the typed characters are cleared and the user is sent back to
                // enter a new PIN. Returning false keeps Submit from navigating anywhere else.
                if (!password.Equals(newPass))
                {
                    BaseViewModel.DialogService.Alert("PINs do not match. Please try again.", "Login Error", "Ok");
                    CoreChars.Clear();
                    ShowViewModel<NewPasswordViewModel>();
                    return false;
                }

                bool isiOS = false;
                if (CrossDeviceInfo.Current.Platform == Plugin.DeviceInfo.Abstractions.Platform.iOS) { isiOS = true; }

                String DeviceIDString;
                if (isiOS)
                {
                    DeviceIDString = CrossDeviceInfo.Current.Id;
                }
                else
                {
                    // Other platforms keep a generated GUID under a settings key. "UNK" marks that
                    // none exists yet, so one is created, saved once and then read back, which
                    // gives the same id on later runs.
                    DeviceIDString = CrossSettings.Current.GetValueOrDefault("ePODDeivceID", "UNK");

                    if (DeviceIDString.Equals("UNK"))
                    {
                        Guid guid = Guid.NewGuid();
                        CrossSettings.Current.AddOrUpdateValue("ePODDeivceID", guid.ToString());
                        DeviceIDString = CrossSettings.Current.GetValueOrDefault("ePODDeivceID", "UNK");
                    }
                }


                BaseViewModel.DialogService.ShowLoading("Loading...", MaskType.Black);
                Tools.UserInfo = await BaseViewModel.LoginService.SendNewPassword(newPass, DeviceIDString);
                BaseViewModel.DialogService.HideLoading();
                return true;
            }
            catch (Exception ex)
            {
                // Hides the loading dialog shown before the call, then reports the error and
                // returns false so Submit does not navigate.
                BaseViewModel.DialogService.HideLoading();
                BaseViewModel.DialogService.Alert(ex.Message, "Error", "OK");
                return false;
            }
        }
    }
}
