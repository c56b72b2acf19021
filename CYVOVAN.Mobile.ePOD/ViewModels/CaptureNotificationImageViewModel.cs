/*
 * Lets a driver attach a picture to a notification and resolve it. The notification arrives
 * through Init(Notification), and the picture data is held as text in Base64 and FullSizeBase64.
 * OnSubmitCommand sends the notification and the full-size data through the shared login service.
 * Both image properties fall back to the noImage constant when set to an empty string, and submit
 * treats that constant, or a still-empty value, as no picture at all. A successful submit replaces
 * the cached notification list in Tools.UserInfo and moves to the notification screen; any
 * exception is shown as an alert. Init(Notification) has to run before a submit, since submit
 * passes ActionNotification on as it is.
 */
using System;
using Acr.UserDialogs;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using CYVOVAN.Mobile.ePOD.Interfaces;
using CYVOVAN.Mobile.ePOD.Utility;
using CYVOVAN.Mobile.ePOD.ViewModels.Base;
using CYVOVAN.Mobile.Models;
using CYVOVAN.Mobile.Models.Models;

namespace CYVOVAN.Mobile.ePOD.ViewModels
{
    public class CaptureNotificationImageViewModel : BaseViewModel
    {

        private readonly ILoadService loadService;
        /// <summary>
        /// The notification being resolved. Only Init(Notification) sets it, and outside code can
        /// read it only through ActionNotification, so it stays null until that overload runs.
        /// </summary>
        private Notification mActionNotification;
        private int imageId;
        private MvxCommand onSubmitCommand;
        private MvxCommand onCameraCommand;
        public Notification ActionNotification { get { return mActionNotification; } }

        private int maxTNInspectionImageSize = 40;
        public int MaxTNInspectionImageSize
        {
            get { return maxTNInspectionImageSize; }
            set { maxTNInspectionImageSize = value; }
        }

        private int maxFullSizeInspectionImageSize = 800;
        public int MaxFullSizeInspectionImageSize
        {
            get { return maxFullSizeInspectionImageSize; }
            set { maxFullSizeInspectionImageSize = value; }
        }

        /// <summary>
        /// Starts as an empty string assigned without going through the setter, so no change
        /// notification is raised for the initial value.
        /// </summary>
        private string base64 = "";
        public string Base64
        {
            get { return base64; }
            set
            {
                base64 = value;
                // An empty assignment becomes the noImage constant, so a bound image view gets
                // placeholder data instead of nothing. For example, setting Base64 to "" stores
                // noImage and then raises the change for Base64.
                if (base64.Length == 0)
                {
                    base64 = noImage;
                }
                RaisePropertyChanged(() => Base64);
            }
        }

        /// <summary>
        /// This is the full-size picture data that submit sends. Its initial empty value bypasses
        /// the setter, which is why OnSubmit_Clicked also checks Length == 0 and not only for
        /// noImage.
        /// </summary>
        private string fullSizeBase64 = "";
        public string FullSizeBase64
        {
            get { return fullSizeBase64; }
            set
            {
                fullSizeBase64 = value;
                if (fullSizeBase64.Length == 0)
                {
                    fullSizeBase64 = noImage;
                }
                RaisePropertyChanged(() => FullSizeBase64);
            }
        }

        public int ImageId
        {
            get { return imageId; }
            set { imageId = value; }
        }

        /// <summary>
        /// Created on first access and cached, so every binding gets the same command instance;
        /// OnCameraCommand works the same way.
        /// </summary>
        public MvxCommand OnSubmitCommand
        {
            get
            {
                return onSubmitCommand ??
                    (onSubmitCommand = new MvxCommand(OnSubmit_Clicked));
            }
        }

        public MvxCommand OnCameraCommand
        {
            get
            {
                return onCameraCommand ??
                    (onCameraCommand = new MvxCommand(OnTakePicture_Click));
            }
        }

        public CaptureNotificationImageViewModel(ILoadService loadService)
        {
            this.loadService = loadService;
        }

        /// <summary>
        /// This parameterless overload only runs Setup and leaves ActionNotification untouched.
        /// </summary>
        public void Init()
        {
            Setup();
        }

        /// <summary>
        /// Runs from Init() and hides any loading dialog left open by the previous screen.
        /// </summary>
        public async void Setup()
        {
            try
            {
                BaseViewModel.DialogService.HideLoading();
            }
            catch (Exception ex)
            {
                BaseViewModel.DialogService.HideLoading();
                BaseViewModel.DialogService.Alert(ex.Message);
            }
        }

        /// <summary>
        /// Shows a fixed alert with its own message, title and button text, and changes no state.
        /// </summary>
        public async void ShowNoURLMessage()
        {
            BaseViewModel.DialogService.Alert("The image is not saved yet. You can take a new picture by clicking on the camera button", "Image not saved yet", "OK");
        }

        public async void OnSubmit_Clicked()
        {
            try
            {
                // There are three ways to have no picture: null, the initial empty value, or the
                // noImage placeholder that the setter substitutes for an empty assignment. In each
                // case the user is alerted and nothing is sent.
                if (FullSizeBase64 == null || FullSizeBase64.Length == 0 || FullSizeBase64.Equals(noImage))
                {
                    BaseViewModel.DialogService.Alert("A valid picture is required for this notification.", "Missing Picture", "Ok");
                    return;
                }

                // Sends the notification together with the full-size data; the awaited response
                // carries the updated notification list.
                var response = await BaseViewModel.LoginService.NotificationResolve(ActionNotification, FullSizeBase64);
                // The cached list in the shared user info is replaced before navigating, so the
                // next screen reads the updated notifications.
                Tools.UserInfo.Notifications = response.Notifications;
                ShowViewModel<NotificationViewModel>();
            }
            catch (Exception ex)
            {
                // Any failure from the resolve call or the navigation lands here. Hiding the
                // loading dialog first keeps a spinner from staying over the alert.
                BaseViewModel.DialogService.HideLoading();
                BaseViewModel.DialogService.Alert(ex.Message);
            }
        }

        /// <summary>
        /// Placeholder image data that the Base64 and FullSizeBase64 setters substitute for empty
        /// input and that OnSubmit_Clicked rejects as a missing picture. Being static, one copy is
        /// shared by all instances.
        /// </summary>
        private static string noImage = "iVBORw0KGgoAAAANSUhEUgAAAHoAAAB6CAYAAABwWUfkAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAA5ZSURBVHhe7Z1nqFRHG8fPa4mKLTawYI+9CyZRsQu2gB/EAqKgfhAVBbF9UPENBE1CREQURFEQBEWUBDSKKDZUVOwNG/YC9oaaRN43v7nnWeeOZ/fuvXfPOrszPzjs2dN3/s8888xz5pz9z//+JfDkPWXCT0+e44V2BC+0I3ihHcEL7QheaEfwQjuCF9oRvNCO4IV2BC+0I3ihHcEL7QheaEfwQjuCF9oRvNCO4IV2BC+0I+TdmLGXL18G7969U/OVKlUKvvrqq6B8+fJBuXLl1DJXySuh//nnn+Dq1avB33//HS75BGIjPPDpmhHkldDU5Js3b4bfChMlPiC0gPhVqlRRBgCVK1dWn/lgCHklNG771q1b4bfSI0YgHkDmc9ET5JXQjx8/Dh48eBB+ix+9Oahbt25i3kbyKur++PFjOPeJatWqqQlRdDedCWgOXr16paZkTYYt5FWNvnTp0mdtcbt27RIulmCN9X/99Zea3rx5o5ZLlJ6sHU8HjKlp06bhN/vIK6HPnj0bzhXw4cOH4Ntvvw2/pcY0AsAQTCPgmBUqVFDzAssaNWqk3Let5JXQx48fV58IIYJ06tRJLSsNGAEgNuITC4g3EKjNderUCb/ZR1610Xqtg0y1ybh+JoItxKxZs2a4pgDOK10yW8kboelamcQVBYs715E+t63kjdC0q2YNJvkRB0TZOpzX9j513ghN10pctxCHO6W9lqZBMIMzG8kbofXoWASPQ2g5vj5lun8eB3kjtOlOIQ4BpOulY3NGTMgLoaPcKe1zptpNAj2SMRAViMUVC2SSnBMaUSl4+rJMgPvUBWCbVLUs3XQl5yEJc+bMmUJZNOlXA/Ne6AxAQVK4FPqjR4+Cu3fvBs+ePVMFL7ltcadsq4tgwnEQ7saNGynFZjvWI/CLFy/CpQWIQRV1LtuwUmgKUBeWT8SVQhbKli2rPllOrdbRazTHQ7hTp04p4Wi779y5o46rIwKzHcagI7XWzIjRPPhgrIQ8efIkUlgTiarZ1izs6tWrq0+OIcKZNfDKlSuJc9AMsB0GwHb68TAiyYaZ18R2tvehIaeDMRFaujkyCdTYAwcOJCJycxs+Effw4cPByZMnlYhR24DpPWTKhT40WCm0FGpRSK0zI25xp9TOZLVNBEQ4pqjtZBvAqKLaZNOT2IqVQqcbxSIOhR/lTkEXqjTQ3pPLpkkxMW9w2IqVQqdTSyTYQkxdaISXPrRpACVBPx6xgA7rciFZAlYKTaEWVYC6e8d1U+hMzLOvfC/tBGJ4EnHr62y/ayVYG4ylW1PM7o4ERxhLq1atlGvlWHwvLWZTwDEzcdxsYO0IE2oMfehkICBdKFKT165dKxT9du7cOahdu/ZnInDMt2/fFuq6PX/+XM1LDTUDO/juu+/U8fbv36/251xs9/XXXwd9+vQJt7Ibq4cS0T1K1s7K8FqGDz18+PCzbg4i43IRg4F7wPZMyQbmcy4SNRgCtRcxWca4M7JvCC3nYV2TJk0yMlQpG1gttBR6FA0bNlRC0QeOioaTgVBiBHwSaGEIGADtPt+ZF6jpbEdC5ciRI+HSAjp27Gj1yE8dq4WmNplpSoECRgRxp6VB3DaCYghS85nHIGgmuJZz586p7YB9evbsafXITx2rhYZkNx8QmsIn8xXVrmYCMQABQ9Dp0aOH1SM/dayNugXdjQqyDNcel8iAsPqkQ21PN7FjAzkptJ53NmtdtkD4dBI7tmC90FEJCbmZgdDpgDFk0iA4FgZo1nKbsV5oCtOs1SI0QRLrRchkkxC1riQT5JLbBuuDMTAfgZGuFVDwRN3UbrpiegKE9pvP9+/fBxUrVlTbZ4quXbvmTNcKckJohNO7WdSmGjVqFOk62Y9EBxOGwn1pPlmOcYgRQHENIZe6VpATQiNIVDpUd+kEaLh0JgmSUhmCGAGfkgnDCF6/fp3wBKkYOHBgYhRLLpATQkOqdGgyMATdGDACs703QWC5eSHnlHQoHgFPQN6bGp1L5IzQZjtdXHD3ZnqzuIgRSPo0l8gZoZO572QgqLjW0oibL+SM0JBqLDbQ3ZI2OtdqXNzklNDm3SxcMcKSVPHCpianhAbE9rW2+OSc0J6SYX0K1JMZvNCO4IV2BC+0I3ihHcEL7QheaEfwQjuCF9oRvNCO4IV2BC+0I8R6U4PBAvI/VC1btiw0AIC7UPyjDU8kRo29YhgPtyTZRx6RLQruVzPcRz+XXAOwzBy5KdfB3TDWmYMU9P25jqIGBMpIGBn2xCM7+mM7rGcyibq2TBKr0PzYhQsXqpGW/fr1C0aMGBGuKfhbhGXLlgVz584N2rZtGy4tEHjnzp3qmWd5URy3Jfv37x/07ds35a3JFStWqLcL/fzzzwlBuIZff/1VFS5PTS5evFgtF7Zu3Rrs27dPzU+dOrXQtQDPX69bt079hg4dOgSTJ08O1xSG6967d29w8eJFdd0yupRzzpw5MyH2nj17gt9//12NOpVtgGNPmjQptluvsbvuqlWrqh+LABSGjjkIHlHWr1+vREbY2bNnB9OmTQvq1asX7Nq1K9ixY0e4ZTQYhHlMYLkUtD5KhfNRm1knz1CbcC38Bt6ecPv27URN1cGIVq9eHZw+fVr9WcvEiRODWbNmKcPp3bt3oWvCcyByr1691DYyDR8+PNb767ELzehJfjwPpVFTU7Ft27bg/v37waBBg9RwWmol7mzKlClBrVq1gkOHDhU5nMhExnV/8803SjBeIidgeE+fPlVvNMDly+hPnevXr6s/RuFZaLaJOv+GDRvUMOFRo0YFY8eOVV6B6+Zz8ODBnzUHgPGyjUxxjxHPSjCGRVOY1Grzn2wE2kLcHrXL/GcbLL1bt25qXn9GOR2ogYiAoVCY1DqBYyE+QkaBIfA2BUShRlMTL1++HK4tAOHZBmNO9x95vgRZEZrgpHv37krEP//8M1xaGN5aQM1DjKga0Lx5c/Vpuv904Zg8yoPHwNViWLS/euBmvuD1woULqh1FZK4LwVnGvoL8cx7HFliPAchkBl80JceOHVPNlEzymui4yFr3iqiZWo2r5HUUtFU6UW2fCQUkAVq6yGBCxMRYcM+Ig2FxLW3atFHro8D7YJziVnH/iKYPO8ZbgP57eP5r6dKlwcqVK9VkvhIDMH6ZuEY+4yRrQgO1mlpx8ODBcMknZEQnPzhZwIPI9evXD5cUH9pCXDXtLm018yzDCHDLeo3mGqQ9Xrt2rQq2qHUEbXrzQZcL9H15LowAizab32TC7yBImz59uprYNm63n1WhqdVEm7hP2kr9wTZqDgVPexflnqVtpVYVB6kpEvnSlhJpIxbHimomgL4z10f7Lf9SJ10vDEXcN4YCGAF9ciCmYDm/yRayKjRgubR5BF4mQ4cOVZ+bNm0qJDZ9T7o5jRs3VkIVBzOSZn+Mia5S+/bt1TLEFm8i8NZf+OGHH1TXRyY8EvuL+0bMLl26qGaA6LukMUTcZF1ooPBwX3rCAHhnF90RCu23335TCZAlS5aoBEOLFi2CMWPGFNnXNIWVZkBqLkYGeA+ycgLXI+0/NRPDQlTcsA7dLNC7aaNHj1ZiYzw//fSTumaufc2aNapLFgXGy3ZMP/74o2rT04lTSkrZ//5LOJ9xcG/8eApMd7kUHj+KAIYaphdms2bNVGHyGCzbUGOGDBmi+taIkwqaBPrr7C+vxKDmkfyj9uK+ccccl+8YD7D+3r176lytW7dWNZYJ8bgeHfYnXsBw+E1lypRRE+dkkrcwcP0cf8CAAepNhtJMYUScn2vhGEzMsx+BoRmkZopYU6Aee/girtuTfbzQjuCFdgQvtCNYE4wRifJK5qjuE6lTczmRL5krulNE7ZLh0iHCPXHihMqmmfeZScMCr5GS/Tgef7jCq5/11zPTe6Bfzbnk3SVcL0kV7s4xz/URPXMumxIlgjVCI9wvv/yi5vWcNvMMXhAxKPQ//vgjOHr0aCK9yLZ0vcaPH5/IVAHZquXLlwfff/99MGHChHBpAdzrZn99UAD3vLdv367SnDNmzEjkuDknxyGhsmjRIrUMo6CfDHTpANFB+vym4X1JrHLdFDyFROHPmzdPTczrBbZ582Y1IoS8OesxgnHjxqlCpuD1zBT70S8Vg9DBMBBIX0etlAEIW7ZsUZ8C20Udh2wd4s+fP18ZB3kBsn6rVq0Kt7ADK9toapg+CdRQct5ktxiWRO4cMXGzw4YNUzW7qMENRYH4NBVkvtK5dSjiYyR4ALJkkmalKbIF64SOqjUCaUlACBNpO2lj5eZCScAzkOFq0KCBMhq5eZEuCC7XV5y3KMWNdULjehmwJxM5YaDA5d6yXst1cMfcHyY4Kil4BbwEL12nHZabG8VBmpri/AVE3FgnNAVNNCtT3LVCgj4T/v2G9ppaXdK/ckjlnbKNdULTzs2ZMycxEWiBHigluyNE5E6t1oO3okglBu0+x+R/pLnpkMwoTNiHO3MyKMEGrAzGEFWfBLkDFjVChcCHO0RsI4P9pXuEy9fbWtpw2mKESPVPdLT7BH4MBaJJSaeG0mwwWpVriYolvhRWCp0Molm6M9z6pC8tt/yIjnGxCMFtQYGazcB4tidBwrZM9JWpnQRduiFFwb1z2v2ixnRxXNp0Bh/wSfdPDM0GrEuY0I9O9jQEUKAUJuLpiQrmR44c+VkGjJq4ceNG1d2R+9kIhxCMaNHdvCRMFixYUEgkRmnSN2b/qIQJyzEcuQ5qMgMobMKqFOju3bvTekUybphAjdGczDOwIdkzXMCxz58/r1w4NZjRoHoGTcAz0IXj0R/9WHgOMnHsy4MFsoyhvzIKFIMhdZrqOr4kfuCBI+RUG+0pOV5oR/BCO4IX2hG80I7ghXYEL7QjeKEdwQvtCF5oR/BCO4IX2hG80I7ghXYEL7QTBMH/AY2KAk/RQQhyAAAAAElFTkSuQmCC";
        #region Camera

        public void OnTakePicture_Click()
        {
        }

        #endregion

        /// <summary>
        /// Receives the notification to resolve. It must run before OnSubmit_Clicked, which
        /// forwards ActionNotification without checking it.
        /// </summary>
        public void Init(Notification actionNotification)
        {
            mActionNotification = actionNotification;
        }

        public void BackPressed()
        {
            // Closes this screen without sending anything, so any captured picture data is
            // dropped.
            Close(this);
        }
    }
}
