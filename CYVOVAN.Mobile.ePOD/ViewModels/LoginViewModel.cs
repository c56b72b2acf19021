/*
 * Runs the four-character passcode login and routes the user to the next screen. Submit awaits
 * LoginUserProcess, which checks the code length, resolves a device identifier, calls
 * LoginService.LoginUser and stores the result in Tools.UserInfo. On success, pending
 * notifications come first, then signature capture when no driver signature id is set, and
 * otherwise load selection. On failure the entered characters are cleared.
 */
using System;
using MvvmCross.Core.ViewModels;
using CYVOVAN.Mobile.ePOD.Utility;
using CYVOVAN.Mobile.ePOD.ViewModels.Base;
using CYVOVAN.Mobile.Models;
using System.Threading.Tasks;
using Plugin.DeviceInfo;
using Acr.UserDialogs;
using System.Linq;
using Plugin.Settings;

namespace CYVOVAN.Mobile.ePOD.ViewModels
{
  public class LoginViewModel : BaseLoginViewModel
  {
     public override void Init(){
        base.Init();
     }

    public override async void Submit(){
      if (await LoginUserProcess()){
        if (Tools.UserInfo.Notifications.Count > 0){
          ShowViewModel<NotificationViewModel>();
        }else if (Tools.UserInfo.DriverSignatureId == 0){
          ShowViewModel<GrabDriverSignatureViewModel>();
        }else{
          ShowViewModel<SelectLoadViewModel>();
        }
      }else{
        CoreChars.Clear();
      }
    }
    private async Task<bool> LoginUserProcess(){
      try{
        // Anything other than exactly four characters is rejected before any service call.
        if (CoreChars.Count != 4){
          DialogService.Alert("Please enter your password.", "Login Error", "OK");
          return false;
        }
        var isIOS = false;
        if (CrossDeviceInfo.Current.Platform == Plugin.DeviceInfo.Abstractions.Platform.iOS){
          isIOS = true;
        }
        var deviceID = "";
        if (isIOS)
        {
          deviceID = CrossDeviceInfo.Current.Id;
        }
        else
        {
          // On non-iOS the id lives in settings, and "UNK" marks that none is stored yet. On first
          // run a new GUID is saved and read back, so later logins send the same id.
          deviceID = CrossSettings.Current.GetValueOrDefault("ePODDeivceID", "UNK");
          if (deviceID.Equals("UNK"))
          {
            var guid = Guid.NewGuid().ToString();
            CrossSettings.Current.AddOrUpdateValue("ePODDeivceID", guid);
            deviceID = CrossSettings.Current.GetValueOrDefault("ePODDeivceID", "UNK");
          }
        }
        DialogService.ShowLoading("Loading...", MaskType.Black);
        Tools.UserInfo = await LoginService.LoginUser(new string(CoreChars.ToArray()), deviceID);
        DialogService.HideLoading();

        return true;
      }catch(Exception e){
        DialogService.HideLoading();
        DialogService.Alert(e.Message, "Error", "OK");
        return false;
      }

    }
  }
}
