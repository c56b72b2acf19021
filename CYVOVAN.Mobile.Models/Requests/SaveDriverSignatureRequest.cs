/*
 * Request carrying the driver's signature as an Image64 to save.
 */
namespace CYVOVAN.Mobile.Models.Requests
{
    public class SaveDriverSignatureRequest : BaseRequest
    {
        public Image64 DriverSignature { get; set; }
    }
}
