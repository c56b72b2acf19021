namespace CYVOVAN.Mobile.Models.Models
{
    public enum NotificationPriorityType
    {
        /// <summary>
        /// The values are stored as NotificationPriorityTypeID on Notification.
        /// </summary>
        UNKNOWN = 0, //don't think we want to display the unknown to the user we want to say unknown because we don't know
        WARNING = 1, //notification priority type is a warning issue
        MONEY_DELAY = 2, //notification priority type is a money delay issue
        REQUIRED = 3 //notification priority type is a required issue
    }
}
