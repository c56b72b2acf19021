using System.Collections.Generic;

namespace CYVOVAN.Mobile.Models
{
    /// <summary>
    /// Used for lookup lists that need a KeyValuePair.
    /// </summary>
    public class ModelTypeModel
    {
        /// <summary>
        /// Matches AddVehicleToLoadRequest.ModelTypeId.
        /// </summary>
        public int ModelTypeId { get; set; }

        public string ModelTypeName { get; set; }

        public string ModelTypeNumber { get; set; }
    }
}
