/*
 * Response carrying the list of Notification objects for the user.
 */
using CYVOVAN.Mobile.Models.Models;
using System.Collections.Generic;

namespace CYVOVAN.Mobile.Models.Responses
{
    public class UserNotificationsResponse
    {
        public List<Notification> Notifications { get; set; }
    }
}
