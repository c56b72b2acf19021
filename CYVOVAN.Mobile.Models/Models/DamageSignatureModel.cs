using System.Collections.Generic;

using CYVOVAN.Mobile.Models;

namespace CYVOVAN.Mobile.Models.Models
{
    /// <summary>
    /// the damages and signature document of a load
    /// </summary>
    public class DamageSignatureModel : BaseModel
    {
        public int TruckDispatchId { get; set; }
        public int DispatchLoadNumber { get; set; }
        public List<InspectionModel> Damages { get; set; }
        public Image64 DocumentImage { get; set; }
   }
}
