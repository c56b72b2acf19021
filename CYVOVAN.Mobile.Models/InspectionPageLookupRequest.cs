using System.ComponentModel.DataAnnotations;

namespace CYVOVAN.Mobile.Models
{
    public class InspectionPageLookupRequest : BaseRequest
    {
        /// <summary>
        /// the VehicleId we need to get a list of inspections for
        /// </summary>
        public int VehicleId { get; set; }
    }
}
