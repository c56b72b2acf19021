namespace CYVOVAN.Mobile.Models.Models
{
    public enum NotificationQueueStatusType
    {
        /// <summary>
        /// IN_REVIEW is 0, so a default value means not yet reviewed.
        /// </summary>
        IN_REVIEW = 0, //received; but we need to review before sending
        APPROVED = 1,
        REJECTED = 2,
        WAITING_TO_SEND = 3
    }
}
