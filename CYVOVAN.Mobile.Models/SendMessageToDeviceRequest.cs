/*
 * Request sending a text Message to the truck identified by TruckId.
 */
using System.ComponentModel.DataAnnotations;

namespace CYVOVAN.Mobile.Models
{
    public class SendMessageToDeviceRequest : BaseRequest
    {
        public string Message { get; set; }

        public int TruckId { get; set; }
    }
}
