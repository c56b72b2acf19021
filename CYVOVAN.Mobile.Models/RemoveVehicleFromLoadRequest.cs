/*
 * Request to take the vehicle with VehicleId off the load identified by TruckDispatchId.
 */
using System.ComponentModel.DataAnnotations;

namespace CYVOVAN.Mobile.Models
{
    public class RemoveVehicleFromLoadRequest : BaseRequest
    {
        public int VehicleId { get; set; }

        public int TruckDispatchId { get; set; }
    }
}
