/*
 * Response listing inspections with a DamageCount; the count is its own field, not derived from
 * the list.
 */
using CYVOVAN.Mobile.Models.Models;
using System.Collections.Generic;

namespace CYVOVAN.Mobile.Models.Responses
{
    public class InspectionDamageCountResponse
    {
        public List<InspectionModel> Inspections { get; set; }

        public int DamageCount { get; set; }
    }
}
