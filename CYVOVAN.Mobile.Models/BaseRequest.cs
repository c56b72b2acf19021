/*
 * Base for mobile requests: CurrentUser must be set to pass validation, while CurrentLocation may
 * stay null.
 */
using System.ComponentModel.DataAnnotations;

using CYVOVAN.Mobile.Models.Models;

namespace CYVOVAN.Mobile.Models
{
    public class BaseRequest
    {
        [Required(ErrorMessage = "CurrentUser is required")]
        public MobileUserModel CurrentUser { get; set; }

        public GeoLocationInfo CurrentLocation { get; set; } 
    }
}
