/*
 * Backs a screen that requires a picture of the dealer delivery receipt before a delivery is
 * submitted. Init takes the current parent from Tools.CurrentParent, hides its STI section and
 * runs Setup, which dismisses the loading dialog. Image strings arrive through Base64 and
 * FullSizeBase64, whose setters replace an empty string with the shared noImage value and notify
 * bindings. OnSubmitCommand copies the full-size string onto the parent when a thumbnail is
 * present, then either alerts that a receipt is missing or submits through the parent and closes
 * this view. Init must run before the submit command, because the parent is only assigned there.
 */
using System;
using MvvmCross.Core.ViewModels;
using CYVOVAN.Mobile.ePOD.Interfaces;
using CYVOVAN.Mobile.ePOD.Utility;
using CYVOVAN.Mobile.ePOD.ViewModels.Base;
using CYVOVAN.Mobile.Models;

namespace CYVOVAN.Mobile.ePOD.ViewModels
{
    public class CaptureDealerDRViewModel : BaseViewModel
    {
        #region private variables
        /// <summary>
        /// Injected through the constructor and kept for the life of the view model.
        /// </summary>
        private readonly ILoadService loadService;
        /// <summary>
        /// Assigned only in Init; OnSubmit_Clicked reads and writes the receipt on it, so it is
        /// null until Init has run.
        /// </summary>
        private DeliveryAcceptanceMainViewModel Parent;
        /// <summary>
        /// Default of 40, read and written only through MaxTNInspectionImageSize within this class.
        /// </summary>
        private int maxTNInspectionImageSize = 40;
        /// <summary>
        /// Default of 400, read and written only through MaxFullSizeInspectionImageSize within this
        /// class.
        /// </summary>
        private int maxFullSizeInspectionImageSize = 400;
        /// <summary>
        /// Starts as an empty string rather than noImage; the setter's substitution applies only
        /// once a value is assigned.
        /// </summary>
        private string base64 = "";
        private string fullSizeBase64 = "";
        private int imageId = 0;
        private MvxCommand onSubmitCommand;
        private MvxCommand onCameraCommand;
        #endregion

        #region public properties
        public int MaxTNInspectionImageSize
        {
            get { return this.maxTNInspectionImageSize; }
            set { maxTNInspectionImageSize = value; }
        }

        public int MaxFullSizeInspectionImageSize
        {
            get { return this.maxFullSizeInspectionImageSize; }
            set { maxFullSizeInspectionImageSize = value; }
        }

        public string Base64
        {
            get { return this.base64; }
            set
            {
                this.base64 = value;
                // An empty assignment becomes noImage, so bindings show that value and
                // OnSubmit_Clicked treats it as no picture. Assigning null throws at this length
                // check.
                if (this.base64.Length == 0)
                {
                    this.base64 = noImage;
                }
                // Raised after the substitution, so listeners see noImage rather than the empty
                // string.
                RaisePropertyChanged(() => Base64);
            }
        }
        public string FullSizeBase64
        {
            get { return this.fullSizeBase64; }
            set
            {
                fullSizeBase64 = value;
                // Same rule as Base64: empty input is stored as noImage, and null throws here.
                if (this.fullSizeBase64.Length == 0)
                {
                    this.fullSizeBase64 = noImage;
                }
                RaisePropertyChanged(() => FullSizeBase64);
            }
        }
        public int ImageId
        {
            get { return this.imageId; }
            // Unlike the image strings, changing this raises no property-changed notification.
            set { imageId = value; }
        }
        public MvxCommand OnSubmitCommand
        {
            // Created on first access and cached, so every binding shares one command instance.
            get { return onSubmitCommand ?? (onSubmitCommand = new MvxCommand(OnSubmit_Clicked)); }
        }
        public MvxCommand OnCameraCommand
        {
            get { return onCameraCommand ?? (onCameraCommand = new MvxCommand(OnTakePicture_Click)); }
        }
        #endregion

        #region constructors
        public CaptureDealerDRViewModel(ILoadService loadService)
        {
            this.loadService = loadService;
        }
        #endregion
        #region public methods
        public void Init()
        {
            // Requires Tools.CurrentParent to be a DeliveryAcceptanceMainViewModel; with any other
            // type the as-cast yields null and setting IsSTIVisible on the next line throws.
            Parent = Tools.CurrentParent as DeliveryAcceptanceMainViewModel;
            Parent.IsSTIVisible = false;
            Setup();
        }
        public async void Setup()
        {
            try
            {
                // Dismisses any loading indicator still showing; the catch hides it again and
                // shows the exception message.
                BaseViewModel.DialogService.HideLoading();
            }
            catch (Exception ex)
            {
                BaseViewModel.DialogService.HideLoading();
                BaseViewModel.DialogService.Alert(ex.Message, null, null);
            }
        }

        public async void ShowNoURLMessage()
        {
            BaseViewModel.DialogService.Alert("The image is not saved yet. You can take a new picture by clicking on the camera button", "Image not saved yet", "OK");
        }

        public async void OnSubmit_Clicked()
        {
            try
            {

                // The thumbnail string gates the copy, but the parent receives the full-size
                // string. Example: Base64 holds a capture while FullSizeBase64 was never assigned,
                // so the parent gets the initial empty string and the check below shows the alert.
                if (Base64 != null && Base64.Length > 0 && Base64 != noImage)
                {
                    Parent.DealerDeliveryReceipt = FullSizeBase64;
                }
                // Checked on the parent rather than on this view, so a receipt stored there
                // earlier still passes when no new picture was taken here.
                if ( Parent.DealerDeliveryReceipt == null || Parent.DealerDeliveryReceipt.Length == 0 || Parent.DealerDeliveryReceipt.Equals(noImage))
                {
                    BaseViewModel.DialogService.Alert("A picture of the Dealer Delivery Receipt is required for this dealer.", "Missing Dealer DR", "Ok");
                }
                else
                {
                    // Submit runs before Close; if Submit throws, the catch shows the message and
                    // this view stays open.
                    Parent.Submit();
                    Close(this);
                }

            }
            catch (Exception ex)
            {
                BaseViewModel.DialogService.HideLoading();
                BaseViewModel.DialogService.Alert(ex.Message, null, null);
            }
        }

        public void OnTakePicture_Click()
        {
        }

        public void BackPressed()
        {
            // Closes without copying anything to the parent, so a picture captured here is not
            // kept as the receipt.
            Close (this);
        }

        #endregion

        #region private methods
        /// <summary>
        /// Static, so every instance shares this value; the setters store it on empty input and
        /// OnSubmit_Clicked compares against it to decide that no picture exists.
        /// </summary>
        private static string noImage = "iVBORw0KGgoAAAANSUhEUgAAAHoAAAB6CAYAAABwWUfkAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAA5ZSURBVHhe7Z1nqFRHG8fPa4mKLTawYI+9CyZRsQu2gB/EAqKgfhAVBbF9UPENBE1CREQURFEQBEWUBDSKKDZUVOwNG/YC9oaaRN43v7nnWeeOZ/fuvXfPOrszPzjs2dN3/s8888xz5pz9z//+JfDkPWXCT0+e44V2BC+0I3ihHcEL7QheaEfwQjuCF9oRvNCO4IV2BC+0I3ihHcEL7QheaEfwQjuCF9oRvNCO4IV2BC+0I+TdmLGXL18G7969U/OVKlUKvvrqq6B8+fJBuXLl1DJXySuh//nnn+Dq1avB33//HS75BGIjPPDpmhHkldDU5Js3b4bfChMlPiC0gPhVqlRRBgCVK1dWn/lgCHklNG771q1b4bfSI0YgHkDmc9ET5JXQjx8/Dh48eBB+ix+9Oahbt25i3kbyKur++PFjOPeJatWqqQlRdDedCWgOXr16paZkTYYt5FWNvnTp0mdtcbt27RIulmCN9X/99Zea3rx5o5ZLlJ6sHU8HjKlp06bhN/vIK6HPnj0bzhXw4cOH4Ntvvw2/pcY0AsAQTCPgmBUqVFDzAssaNWqk3Let5JXQx48fV58IIYJ06tRJLSsNGAEgNuITC4g3EKjNderUCb/ZR1610Xqtg0y1ybh+JoItxKxZs2a4pgDOK10yW8kboelamcQVBYs715E+t63kjdC0q2YNJvkRB0TZOpzX9j513ghN10pctxCHO6W9lqZBMIMzG8kbofXoWASPQ2g5vj5lun8eB3kjtOlOIQ4BpOulY3NGTMgLoaPcKe1zptpNAj2SMRAViMUVC2SSnBMaUSl4+rJMgPvUBWCbVLUs3XQl5yEJc+bMmUJZNOlXA/Ne6AxAQVK4FPqjR4+Cu3fvBs+ePVMFL7ltcadsq4tgwnEQ7saNGynFZjvWI/CLFy/CpQWIQRV1LtuwUmgKUBeWT8SVQhbKli2rPllOrdbRazTHQ7hTp04p4Wi779y5o46rIwKzHcagI7XWzIjRPPhgrIQ8efIkUlgTiarZ1izs6tWrq0+OIcKZNfDKlSuJc9AMsB0GwHb68TAiyYaZ18R2tvehIaeDMRFaujkyCdTYAwcOJCJycxs+Effw4cPByZMnlYhR24DpPWTKhT40WCm0FGpRSK0zI25xp9TOZLVNBEQ4pqjtZBvAqKLaZNOT2IqVQqcbxSIOhR/lTkEXqjTQ3pPLpkkxMW9w2IqVQqdTSyTYQkxdaISXPrRpACVBPx6xgA7rciFZAlYKTaEWVYC6e8d1U+hMzLOvfC/tBGJ4EnHr62y/ayVYG4ylW1PM7o4ERxhLq1atlGvlWHwvLWZTwDEzcdxsYO0IE2oMfehkICBdKFKT165dKxT9du7cOahdu/ZnInDMt2/fFuq6PX/+XM1LDTUDO/juu+/U8fbv36/251xs9/XXXwd9+vQJt7Ibq4cS0T1K1s7K8FqGDz18+PCzbg4i43IRg4F7wPZMyQbmcy4SNRgCtRcxWca4M7JvCC3nYV2TJk0yMlQpG1gttBR6FA0bNlRC0QeOioaTgVBiBHwSaGEIGADtPt+ZF6jpbEdC5ciRI+HSAjp27Gj1yE8dq4WmNplpSoECRgRxp6VB3DaCYghS85nHIGgmuJZz586p7YB9evbsafXITx2rhYZkNx8QmsIn8xXVrmYCMQABQ9Dp0aOH1SM/dayNugXdjQqyDNcel8iAsPqkQ21PN7FjAzkptJ53NmtdtkD4dBI7tmC90FEJCbmZgdDpgDFk0iA4FgZo1nKbsV5oCtOs1SI0QRLrRchkkxC1riQT5JLbBuuDMTAfgZGuFVDwRN3UbrpiegKE9pvP9+/fBxUrVlTbZ4quXbvmTNcKckJohNO7WdSmGjVqFOk62Y9EBxOGwn1pPlmOcYgRQHENIZe6VpATQiNIVDpUd+kEaLh0JgmSUhmCGAGfkgnDCF6/fp3wBKkYOHBgYhRLLpATQkOqdGgyMATdGDACs703QWC5eSHnlHQoHgFPQN6bGp1L5IzQZjtdXHD3ZnqzuIgRSPo0l8gZoZO572QgqLjW0oibL+SM0JBqLDbQ3ZI2OtdqXNzklNDm3SxcMcKSVPHCpianhAbE9rW2+OSc0J6SYX0K1JMZvNCO4IV2BC+0I3ihHcEL7QheaEfwQjuCF9oRvNCO4IV2BC+0I8R6U4PBAvI/VC1btiw0AIC7UPyjDU8kRo29YhgPtyTZRx6RLQruVzPcRz+XXAOwzBy5KdfB3TDWmYMU9P25jqIGBMpIGBn2xCM7+mM7rGcyibq2TBKr0PzYhQsXqpGW/fr1C0aMGBGuKfhbhGXLlgVz584N2rZtGy4tEHjnzp3qmWd5URy3Jfv37x/07ds35a3JFStWqLcL/fzzzwlBuIZff/1VFS5PTS5evFgtF7Zu3Rrs27dPzU+dOrXQtQDPX69bt079hg4dOgSTJ08O1xSG6967d29w8eJFdd0yupRzzpw5MyH2nj17gt9//12NOpVtgGNPmjQptluvsbvuqlWrqh+LABSGjjkIHlHWr1+vREbY2bNnB9OmTQvq1asX7Nq1K9ixY0e4ZTQYhHlMYLkUtD5KhfNRm1knz1CbcC38Bt6ecPv27URN1cGIVq9eHZw+fVr9WcvEiRODWbNmKcPp3bt3oWvCcyByr1691DYyDR8+PNb767ELzehJfjwPpVFTU7Ft27bg/v37waBBg9RwWmol7mzKlClBrVq1gkOHDhU5nMhExnV/8803SjBeIidgeE+fPlVvNMDly+hPnevXr6s/RuFZaLaJOv+GDRvUMOFRo0YFY8eOVV6B6+Zz8ODBnzUHgPGyjUxxjxHPSjCGRVOY1Grzn2wE2kLcHrXL/GcbLL1bt25qXn9GOR2ogYiAoVCY1DqBYyE+QkaBIfA2BUShRlMTL1++HK4tAOHZBmNO9x95vgRZEZrgpHv37krEP//8M1xaGN5aQM1DjKga0Lx5c/Vpuv904Zg8yoPHwNViWLS/euBmvuD1woULqh1FZK4LwVnGvoL8cx7HFliPAchkBl80JceOHVPNlEzymui4yFr3iqiZWo2r5HUUtFU6UW2fCQUkAVq6yGBCxMRYcM+Ig2FxLW3atFHro8D7YJziVnH/iKYPO8ZbgP57eP5r6dKlwcqVK9VkvhIDMH6ZuEY+4yRrQgO1mlpx8ODBcMknZEQnPzhZwIPI9evXD5cUH9pCXDXtLm018yzDCHDLeo3mGqQ9Xrt2rQq2qHUEbXrzQZcL9H15LowAizab32TC7yBImz59uprYNm63n1WhqdVEm7hP2kr9wTZqDgVPexflnqVtpVYVB6kpEvnSlhJpIxbHimomgL4z10f7Lf9SJ10vDEXcN4YCGAF9ciCmYDm/yRayKjRgubR5BF4mQ4cOVZ+bNm0qJDZ9T7o5jRs3VkIVBzOSZn+Mia5S+/bt1TLEFm8i8NZf+OGHH1TXRyY8EvuL+0bMLl26qGaA6LukMUTcZF1ooPBwX3rCAHhnF90RCu23335TCZAlS5aoBEOLFi2CMWPGFNnXNIWVZkBqLkYGeA+ycgLXI+0/NRPDQlTcsA7dLNC7aaNHj1ZiYzw//fSTumaufc2aNapLFgXGy3ZMP/74o2rT04lTSkrZ//5LOJ9xcG/8eApMd7kUHj+KAIYaphdms2bNVGHyGCzbUGOGDBmi+taIkwqaBPrr7C+vxKDmkfyj9uK+ccccl+8YD7D+3r176lytW7dWNZYJ8bgeHfYnXsBw+E1lypRRE+dkkrcwcP0cf8CAAepNhtJMYUScn2vhGEzMsx+BoRmkZopYU6Aee/girtuTfbzQjuCFdgQvtCNYE4wRifJK5qjuE6lTczmRL5krulNE7ZLh0iHCPXHihMqmmfeZScMCr5GS/Tgef7jCq5/11zPTe6Bfzbnk3SVcL0kV7s4xz/URPXMumxIlgjVCI9wvv/yi5vWcNvMMXhAxKPQ//vgjOHr0aCK9yLZ0vcaPH5/IVAHZquXLlwfff/99MGHChHBpAdzrZn99UAD3vLdv367SnDNmzEjkuDknxyGhsmjRIrUMo6CfDHTpANFB+vym4X1JrHLdFDyFROHPmzdPTczrBbZ582Y1IoS8OesxgnHjxqlCpuD1zBT70S8Vg9DBMBBIX0etlAEIW7ZsUZ8C20Udh2wd4s+fP18ZB3kBsn6rVq0Kt7ADK9toapg+CdRQct5ktxiWRO4cMXGzw4YNUzW7qMENRYH4NBVkvtK5dSjiYyR4ALJkkmalKbIF64SOqjUCaUlACBNpO2lj5eZCScAzkOFq0KCBMhq5eZEuCC7XV5y3KMWNdULjehmwJxM5YaDA5d6yXst1cMfcHyY4Kil4BbwEL12nHZabG8VBmpri/AVE3FgnNAVNNCtT3LVCgj4T/v2G9ppaXdK/ckjlnbKNdULTzs2ZMycxEWiBHigluyNE5E6t1oO3okglBu0+x+R/pLnpkMwoTNiHO3MyKMEGrAzGEFWfBLkDFjVChcCHO0RsI4P9pXuEy9fbWtpw2mKESPVPdLT7BH4MBaJJSaeG0mwwWpVriYolvhRWCp0Molm6M9z6pC8tt/yIjnGxCMFtQYGazcB4tidBwrZM9JWpnQRduiFFwb1z2v2ixnRxXNp0Bh/wSfdPDM0GrEuY0I9O9jQEUKAUJuLpiQrmR44c+VkGjJq4ceNG1d2R+9kIhxCMaNHdvCRMFixYUEgkRmnSN2b/qIQJyzEcuQ5qMgMobMKqFOju3bvTekUybphAjdGczDOwIdkzXMCxz58/r1w4NZjRoHoGTcAz0IXj0R/9WHgOMnHsy4MFsoyhvzIKFIMhdZrqOr4kfuCBI+RUG+0pOV5oR/BCO4IX2hG80I7ghXYEL7QjeKEdwQvtCF5oR/BCO4IX2hG80I7ghXYEL7QTBMH/AY2KAk/RQQhyAAAAAElFTkSuQmCC";
        #endregion
    }
}
