/*
 * Empty request and response types; GPRSRequest carries only the BaseRequest user and location.
 */
namespace CYVOVAN.Mobile.Models.Requests
{
    public class GPRSRequest : BaseRequest
    {
    }

    public class GPRSResponse
    {
    }
}
