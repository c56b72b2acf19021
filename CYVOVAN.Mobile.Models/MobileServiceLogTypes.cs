/*
 * Log entry kinds: an incoming message or a server exception.
 */
namespace CYVOVAN.Mobile.Models
{
    public enum MobileServiceLogTypes
    {
        Incoming_Message = 1,
        Server_Exception = 2
    }
}
