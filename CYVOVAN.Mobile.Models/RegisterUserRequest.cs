/*
 * Registration request pairing a device id with the chosen password.
 */
using System.ComponentModel.DataAnnotations;

namespace CYVOVAN.Mobile.Models
{
    public class RegisterUserRequest
    {
        public string DeviceId { get; set; }

        public string Password { get; set; }
    }
}
