/*
 * Request carrying the single Notification the user wants resolved.
 */
using CYVOVAN.Mobile.Models.Models;

namespace CYVOVAN.Mobile.Models.Requests
{
    public class NotificationResolveRequest : BaseRequest
    {
        public Notification NotificationToResolve { get; set; }
    }
}
