/*
 * Pairs a device id with a token string to register for it.
 */
using System.ComponentModel.DataAnnotations;

namespace CYVOVAN.Mobile.Models
{
    public class RegisterTokenRequest
    {
        public string DeviceId { get; set; }

        public string Token { get; set; }
    }
}
