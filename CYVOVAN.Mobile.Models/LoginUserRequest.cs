using System.ComponentModel.DataAnnotations;

namespace CYVOVAN.Mobile.Models
{
    /// <summary>
    /// the Headers will have the DEVICE ID and such, this request is just used for sending users tokens
    /// </summary>
    public class LoginUserRequest
    {
        /// <summary>
        /// Plain text field and no validation attributes; the device is identified by DeviceId.
        /// </summary>
        public string Password { get; set; }

        public string DeviceId { get; set; }
    }
}
