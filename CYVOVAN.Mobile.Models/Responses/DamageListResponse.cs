/*
 * Response wrapping a load's damages and signature document in one DamageSignatureModel.
 */
using CYVOVAN.Mobile.Models.Models;

namespace CYVOVAN.Mobile.Models.Responses
{
    public class DamageListResponse
    {
        public DamageSignatureModel Damages { get; set; }
    }
}
