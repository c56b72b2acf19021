using System.Collections.Generic;

namespace CYVOVAN.Mobile.Models
{
    /// <summary>
    /// Used for lookup lists that need a KeyValuePair.
    /// </summary>
    public class Lookups
    {
        /// <summary>
        /// The list of model types at the center impied by the MobileUser
        /// </summary>
        public List<ModelTypeModel> CenterModelTypes { get; set; }

        /// <summary>
        /// The list of dealers at the center impied by the MobileUser
        /// </summary>
        public List<DealerModel> CenterDealers { get; set; }

        /// <summary>
        /// The list of InspectionType on the Inspection
        /// </summary>
        public List<InspectionTypeModel> InspectionInspectionTypes { get; set; }

        /// <summary>
        /// The list of DamageArea on the Inspection
        /// </summary>
        public List<DamageAreaModel> InspectionDamageAreas { get; set; }

        /// <summary>
        /// The list of DamageType on the Inspection
        /// </summary>
        public List<DamageTypeModel> InspectionDamageTypes { get; set; }

        /// <summary>
        /// The list of DamageCode on the Inspection
        /// </summary>
        public List<DamageCodeModel> InspectionDamageCodes { get; set; }

        /// <summary>
        /// The list of Center
        /// </summary>
        public List<CenterModel> Centers { get; set; }

    }
}
