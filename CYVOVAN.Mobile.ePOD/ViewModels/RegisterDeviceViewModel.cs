/*
 * Collects a name, email and phone number and registers this device with the login service. Submit
 * and RegisterDeviceCommand both run RegisterDevice, which validates the three fields and resolves
 * the device id the same way login does. It then sends that id with the device model, platform and
 * version. A true result opens the login screen for one exact name and phone pair and the
 * already-registered screen otherwise; a false result or any exception becomes an alert.
 */
using System;
using Plugin.DeviceInfo;
using Acr.UserDialogs;
using Plugin.Settings;
using CYVOVAN.Mobile.ePOD.ViewModels.Base;
using MvvmCross.Core.ViewModels;
using CYVOVAN.Mobile.Models;

namespace CYVOVAN.Mobile.ePOD.ViewModels
{
    public class RegisterDeviceViewModel : BaseLoginViewModel
    {
        private string fullName;
        private string email;
        private string phoneNumber;
        private IMvxCommand registerDeviceCommand;

        public string FullName
        {
            get { return fullName; }
            set
            {
                fullName = value;
                RaisePropertyChanged(() => FullName);
            }
        }

        public string Email
        {
            get { return email; }
            set
            {
                email = value;
                RaisePropertyChanged(() => Email);
            }
        }

        public string PhoneNumber
        {
            get { return phoneNumber; }
            set
            {
                phoneNumber = value;
                RaisePropertyChanged(() => PhoneNumber);
            }
        }

        public IMvxCommand RegisterDeviceCommand
        {
            get
            {
                return registerDeviceCommand ?? (registerDeviceCommand = new MvxCommand(RegisterDevice));
            }
        }

        public override void Submit()
        {
            RegisterDevice();
            
        }

        public async void RegisterDevice()
        {
            try
            {
                // Each empty field throws so the catch below shows its message. Fields are checked
                // in the order name, email, phone, so only the first empty one is reported.
                if (String.IsNullOrEmpty(this.FullName)){
                    throw new Exception("Full Name was left empty.");
                }
                if (String.IsNullOrEmpty(this.Email))
                {
                    throw new Exception("Email was left empty.");
                }
                if (String.IsNullOrEmpty(this.PhoneNumber)){
                    throw new Exception("Phone Number was left empty.");
                }

                // The mask is shown before the device id is resolved, so it covers the whole
                // registration call.
                DialogService.ShowLoading("Loading...", MaskType.Black);

                var isIOS = false;
                if (CrossDeviceInfo.Current.Platform == Plugin.DeviceInfo.Abstractions.Platform.iOS){
                    isIOS = true;
                }
                var deviceID = "";
                if (isIOS)
                {
                    deviceID = CrossDeviceInfo.Current.Id;
                }else{
                    // This uses the same settings key and "UNK" default as LoginViewModel, so on
                    // non-iOS both screens send one stored id.
                    deviceID = CrossSettings.Current.GetValueOrDefault("ePODDeivceID", "UNK");
                    if (deviceID.Equals("UNK"))
                    {
                        var guid = Guid.NewGuid().ToString();
                        CrossSettings.Current.AddOrUpdateValue("ePODDeivceID", guid);
                        deviceID = CrossSettings.Current.GetValueOrDefault("ePODDeivceID", "UNK");
                    }
                }
                bool Registered = await LoginService.RegisterDevice(this.FullName, this.Email, this.PhoneNumber, deviceID, CrossDeviceInfo.Current.Model, CrossDeviceInfo.Current.Platform.ToString(), CrossDeviceInfo.Current.Version);
                DialogService.HideLoading();

                // The comparisons are exact and case-sensitive, so "mobiledemo" or a differently
                // formatted phone number takes the already-registered path.
                if (Registered && this.FullName.Equals("MOBILEDEMO") && this.PhoneNumber.Equals("5552968112")){
                  ShowViewModel<LoginViewModel>();
                }else if (Registered)
                {
                  ShowViewModel<AlreadyRegisteredViewModel>();
                }else{
                  // Thrown inside the try, so it ends up as an alert with this generic text.
                  throw new Exception("An Error Occured Somewhere");
                }

            }catch(Exception e){
                // Called even when validation failed before the mask was shown.
                DialogService.HideLoading();
                DialogService.Alert(e.Message);
            }
        }

        public override void Init()
        {
            base.Init();
            // Set after base.Init so that this value replaces whatever the base class set.
            EnableKeyPad = false;
        }
    }
}
