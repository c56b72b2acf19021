/*
 * Response returning the TruckDispatchId and VehicleId of a vehicle added to a load.
 */
namespace CYVOVAN.Mobile.Models
{
    public class AddVehicleToLoadResponse
    {
        public int TruckDispatchId { get; set; }

        public int VehicleId { get; set; }

    }
}
