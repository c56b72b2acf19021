/*
 * Request carrying the CenterId whose add-vehicle page lookups are wanted.
 */
using System.ComponentModel.DataAnnotations;

namespace CYVOVAN.Mobile.Models
{
    public class AddVehiclePageLookupRequest : BaseRequest
    {
        public int CenterId { get; set; }

    }
}
