/*
 * Kinds of location event, numbered from one: dispatch, delivery, or where-are-you.
 */
namespace CYVOVAN.Mobile.Models
{
    public enum LocationEventType { 
        Dispatch = 1,
        Delivered = 2,
        WhereAreYou = 3
    }
}
