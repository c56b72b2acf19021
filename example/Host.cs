// Does the part of the phone's MvvmCross host: points the app at the back office, sets up what the
// platform provides, builds App and starts the screen App chose, then prints that screen's name.
using System;
using CYVOVAN.Mobile.ePOD.Utility;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using ZXing.Mobile;

namespace CYVOVAN.Mobile.ePOD.Example
{
    public static class Host
    {
        /// <summary>
        /// Starts the app against the back office at apiUrl (its API base address, ending in "/API/").
        /// The dialogs, settings, device and GPS stand-ins are ready as UserDialogs.Instance and the
        /// Cross*.Current objects; the camera is registered here for AddVehicleViewModel.
        /// </summary>
        public static void StartApp(string apiUrl)
        {
            Tools.url_endpoint = apiUrl;
            Tools.failover_url_endpoint = apiUrl;
            Mvx.RegisterSingleton<IMobileBarcodeScanner>(new MobileBarcodeScanner());
            new App();
            Mvx.Resolve<IMvxAppStart>().Start();
        }

        public static void Main(string[] args)
        {
            StartApp(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("EPOD_API_URL") ?? "http://127.0.0.1:5080/API/");
            Console.WriteLine(MvxPresenter.Top?.GetType().Name);
        }
    }
}
