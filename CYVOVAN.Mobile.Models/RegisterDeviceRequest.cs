/*
 * Registration details for a device: the user's name, email and phone, plus the device's id,
 * model, platform and OS version; none carries a validation attribute, so any may arrive null.
 */
using System.ComponentModel.DataAnnotations;

namespace CYVOVAN.Mobile.Models
{
    public class RegisterDeviceRequest
    {
        public string FullName { get; set; }

        public string Email { get; set; }

        public string PhoneNumber { get; set; }

        public string DeviceId { get; set; }

        public string DeviceModel { get; set; }

        public string DevicePlatform { get; set; }//this could be Android, iOS, Windows or Windows Phone

        public string OSVersion { get; set; }
    }
}
