using System.ComponentModel.DataAnnotations;

namespace CYVOVAN.Mobile.Models
{
    /// <summary>
    /// the Headers will have the DEVICE ID and such, this request is just used for sending users tokens
    /// </summary>
    public class GetUserStateRequest
    {
        /// <summary>
        /// The same device id that was used in RegisterDeviceRequest.
        /// </summary>
        public string DeviceId { get; set; }

        //It determines if it's an Apple User and they will need
        //to be approved (Since there are two sets of user logic depending
        //on the device, it was decided we need a new flag for Web App approval)
        public bool IsIOS { get; set; }
    }
}
