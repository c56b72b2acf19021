using System.Collections.Generic;

namespace CYVOVAN.Mobile.Models
{
    public class InspectionPageLookupResponse
    {
        /// <summary>
        /// the set of inspections associated with the VehicleId on the InspectionPageLookupRequest
        /// </summary>
        public List<InspectionModel> Inspections { get; set; }

        /// <summary>
        /// the set of lookups related to the Inspections
        /// </summary>
        public Lookups LookupLists { get; set; }

        /// <summary>
        /// the max allowable size of the inspection thumbnail image
        /// </summary>
        public int MaxTNInspectionImageSize { get; set; }

        /// <summary>
        /// the max allowable size of the inspection Full Size image
        /// </summary>
        public int MaxFullSizeInspectionImageSize { get; set; }
    }
}
