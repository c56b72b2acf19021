using MvvmCross.Platform;
using MvvmCross.Platform.IoC;
using MvvmCross.Core.ViewModels;
using System;
using CYVOVAN.Mobile.ePOD.ViewModels;
using System.Collections.Generic;
using ZXing.Mobile;
using CYVOVAN.Mobile.ePOD.Interfaces;
using Acr.UserDialogs;
using Plugin.Settings;
using System.Net.Http;
using System.Text;
using System.Net.Http.Headers;
using CYVOVAN.Mobile.Models;
using CYVOVAN.Mobile.Models.Models;
using CYVOVAN.Mobile.ePOD.Utility;
using Plugin.DeviceInfo;
using Plugin.DeviceInfo.Abstractions;
using Plugin.Settings.Abstractions;
using System.Threading;
namespace CYVOVAN.Mobile.ePOD
{
    /// <summary>
    /// Chooses the first screen while the app object is being built, so the server call at startup
    /// runs synchronously and blocks until it answers or times out.
    /// </summary>
    public class App : MvxApplication
    {

        /// <summary>
        /// Default Constructor
        /// </summary>
        public App()
        {
            //register all services.
            CreatableTypes().EndingWith("Service").AsInterfaces().RegisterAsLazySingleton();

            //setup barcode scanning options singleton.
            var options = new MobileBarcodeScanningOptions()
            {
                AutoRotate = false,
                TryHarder = false,
            };
            options.PossibleFormats.Add(ZXing.BarcodeFormat.CODE_39);
            options.PossibleFormats.Add(ZXing.BarcodeFormat.CODE_128);
            options.PossibleFormats.Add(ZXing.BarcodeFormat.QR_CODE);
            options.TryInverted = true;

            Mvx.RegisterSingleton<MobileBarcodeScanningOptions>(options);

            //register dialog service.
            Mvx.RegisterSingleton<IUserDialogs>(()=> UserDialogs.Instance);

            // Any failure while choosing a screen still registers a start screen; without this
            // catch the app would have no IMvxAppStart at all.
            try{
                SelectFirstScreen();
            }catch(System.Exception){
                Mvx.RegisterSingleton<IMvxAppStart>(new MvxAppStart<TryAgainLoginViewModel>());
            }
        }

        /// <summary>
        /// Selects the initial view for the app.
        /// </summary>
        public void SelectFirstScreen(){

            /*
             * Attempt to communicate with the webserver.
             */
            AccountStateResponse state = CheckServerForDeviceStatus();

            /*
             * If we are connecting to the training server.
             * We need do insert fake user data as to not break the app.
             */
            if(state == AccountStateResponse.Training){
                // IsTraining must be set before the screen is chosen, because
                // AlreadyRegisteredViewModel reads it to decide whether to jump straight into the
                // training flow.
                Tools.IsTraining = true;
                // Training mode has no real login, so this fixed user stands in for one and keeps
                // code that reads Tools.UserInfo from hitting null.
                Tools.UserInfo = new MobileUserModel()
                {
                    IsDriver = true,
                    Notifications = new List<Notification>(),
                    CenterId = 77,
                    DriverSignatureId = 234,
                    OwnerOperatorId = 2180,
                    Password = null,
                    LocationId = 31,
                    UserId = 83,
                    UserName = "OO2166",
                    UserProfileId = null
                };
            }else{
                // Reset explicitly so a non-training state never inherits an earlier training
                // flag.
                Tools.IsTraining = false;
            }

            //Select the intial view
            switch(state)
            {
                case AccountStateResponse.Needs_Registration:
                Mvx.RegisterSingleton<IMvxAppStart>(new MvxAppStart<RegisterDeviceViewModel>());
                break;
                case AccountStateResponse.Needs_Activation:
                Mvx.RegisterSingleton<IMvxAppStart>(new MvxAppStart<AlreadyRegisteredViewModel>());
                break;
                case AccountStateResponse.Training:
                // Training shares the already-registered screen; the IsTraining flag set above is
                // what makes that screen behave differently.
                Mvx.RegisterSingleton<IMvxAppStart>(new MvxAppStart<AlreadyRegisteredViewModel>());
                break;
                case AccountStateResponse.Needs_PasswordChanged:
                Mvx.RegisterSingleton<IMvxAppStart>(new MvxAppStart<NewPasswordViewModel>());
                break;
                case AccountStateResponse.Needs_Login:
                Mvx.RegisterSingleton<IMvxAppStart>(new MvxAppStart<LoginViewModel>());
                break;
                // Failed and any state not listed here land on the retry screen.
                default:
                Mvx.RegisterSingleton<IMvxAppStart>(new MvxAppStart<TryAgainLoginViewModel>());
                break;
            }           
        }

        /// <summary>
        /// Communicates with the webserver to get our current user state.
        /// </summary>
        /// <returns>The user state.</returns>
        public AccountStateResponse CheckServerForDeviceStatus()
        {
            // Every failure in this method, including the bad status code thrown below, collapses
            // to AccountStateResponse.Failed instead of propagating.
            try{
                //Initialize the HTTP Client
                HttpClient client = new HttpClient();
                // Sixty seconds per attempt; with the retry below, startup can block for up to
                // about two minutes.
                client.Timeout = TimeSpan.FromMilliseconds(60000);
                string content = "";

                /*
                 * Determine what platform we are running on.
                 * NOTE: This is a very important step, we must know if this is an IOS build.
                 */
                bool isIOS = false;
                // The platform decides where the device ID comes from and is also sent to the
                // server as IsIOS.
                if(CrossDeviceInfo.Current.Platform == Plugin.DeviceInfo.Abstractions.Platform.iOS)
                {
                    isIOS = true;
                }

                /*
                 * Determine what our device identification number is.
                 * Notes: Some Android devices contain a duplicate device ID. So we first need to support
                 * a GUID for the individual device. 
                 * We need to ensure that the device ID is not the default value! 
                 */
                string deviceID = "";
                if(isIOS)
                {
                    deviceID = CrossDeviceInfo.Current.Id;
                }else{
                    // On Android the ID is a GUID that the app creates once and keeps in settings,
                    // because some devices report duplicate hardware IDs. "UNK" only marks that no
                    // GUID has been stored yet. The key's spelling must stay as it is, or every
                    // device would get a new ID.
                    deviceID = CrossSettings.Current.GetValueOrDefault("ePODDeivceID","UNK");
                    if(deviceID.Equals("UNK"))
                    {
                        var guid = System.Guid.NewGuid().ToString();
                        CrossSettings.Current.AddOrUpdateValue("ePODDeivceID",guid);
                        // Reads the value back from settings, so the ID sent is the one actually
                        // stored.
                        deviceID = CrossSettings.Current.GetValueOrDefault("ePODDeivceID","UNK");
                    }
                }

                //Reset our response object
                HttpResponseMessage response = null;

                //Setup the request object for the device.
                string toSerialize = Tools.serialize_json(new GetUserStateRequest(){
                    DeviceId = deviceID,
                    IsIOS = isIOS
                });

                //Forward the request parameters to the HTTP Message body.
                StringContent httpContent = null;

                //Initialize json response object
                RestResponseModel jsonResponse = new RestResponseModel();

                client.CancelPendingRequests();

                // Tools.encoding is used both as the content media type and, below, as the Accept
                // header value.
                httpContent = new StringContent(toSerialize, Encoding.UTF8, Tools.encoding);

                //we want our response to be in JSON
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(Tools.encoding));

                //post our request.
                try{
                    // .Result blocks the constructor thread until the request finishes.
                    response = client.PostAsync(Tools.url_endpoint + "Login/GetUserState", httpContent).Result;   
                    content = response.Content.ReadAsStringAsync().Result;
                }catch{

                    /*
                     * Try again but this time use the alternate meta data Set.
                     */
                    try{
                        // The retry reuses the same client and content after switching to the
                        // alternate metadata set.
                        Tools.SetAlternateMetaData("LoginService.GetUserState");
                        response = client.PostAsync(Tools.url_endpoint + "Login/GetUserState", httpContent).Result;   
                        content = response.Content.ReadAsStringAsync().Result;

                    }catch{ //we have tried twice now give up.

                    }
                }

                //did we get a successful request?
                if((int)response.StatusCode != 200)
                {
                    // If both attempts threw, response is still null; the dereference here then
                    // fails and the outer catch returns Failed.
                    throw new Exception("Bad Status Code");
                }

                //get rid of the client
                client.Dispose();


                //Return the resulting object we got from the server.
                return Tools.deserialize_json<AccountStateResponse>(content.Replace("\\", ""));

            }catch( Exception ){
                return AccountStateResponse.Failed;
            }
        }
    }
}
