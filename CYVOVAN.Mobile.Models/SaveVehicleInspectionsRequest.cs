/*
 * Request to save inspections for one vehicle; each InspectionModel also carries its own VehicleId
 * and IsDelete flag.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace CYVOVAN.Mobile.Models
{
    public class SaveVehicleInspectionsRequest : BaseRequest
    {
        public int VehicleId { get; set; }

        public List<InspectionModel> VehicleInspections{ get; set; }
    }
}
