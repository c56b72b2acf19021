/*
 * Runs the base login initialisation unchanged and then sets EnableKeyPad to false.
 */
using Acr.UserDialogs;
using MvvmCross.Core.ViewModels;
using CYVOVAN.Mobile.ePOD.ViewModels.Base;
using Plugin.DeviceInfo.Abstractions;
using Plugin.Settings.Abstractions;


namespace CYVOVAN.Mobile.ePOD.ViewModels
{
    public class TryAgainLoginViewModel : BaseLoginViewModel
    {
        public override void Init()
        {
            base.Init();
            EnableKeyPad = false;
        }
    }
}
