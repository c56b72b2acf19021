using System.Collections.Generic;

namespace CYVOVAN.Mobile.Models
{
    /// <summary>
    /// Used for lookup lists that need a KeyValuePair.
    /// </summary>
    public class InspectionTypeModel
    {
        //the primary key of the InspectionType
        public int InspectionTypeId { get; set; }

        public string InspectionTypeName { get; set; }
    }
}
