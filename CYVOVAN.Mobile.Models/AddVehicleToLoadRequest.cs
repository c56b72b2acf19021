using System.ComponentModel.DataAnnotations;

namespace CYVOVAN.Mobile.Models
{
    public class AddVehicleToLoadRequest : BaseRequest
    {
        /// <summary>
        /// The vehicle identification number of the vehicle being added to the load.
        /// </summary>
        public string VIN { get; set; }

        public int CenterId { get; set; }

        /// <summary>
        /// Both ids are nullable, so a request can come without a truck or without an existing
        /// dispatch.
        /// </summary>
        public int? TruckId { get; set; }

        public int? TruckDispatchId { get; set; }

        /// <summary>
        /// Which dealer the added vehicle is delivered to.
        /// </summary>
        public int DealerId { get; set; }

        /// <summary>
        /// We recommend that when the validation occurs that the ModelTypeId find a place 
        /// to live on the LoadVehiceModel as it may be needed at different point of the 
        /// code.  Because it is not currently a part of the code base the breaking 
        /// change does not make since.
        /// </summary>
        public int ModelTypeId { get; set; }
    }
}
