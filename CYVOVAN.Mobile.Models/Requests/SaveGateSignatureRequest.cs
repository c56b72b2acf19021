/*
 * Request carrying a DamageSignatureModel, a load's damages and signed document, as the gate
 * signature.
 */
using CYVOVAN.Mobile.Models.Models;

namespace CYVOVAN.Mobile.Models.Requests
{
    public class SaveGateSignatureRequest : BaseRequest
    {
        public DamageSignatureModel GateSignature { get; set; }
    }
}
