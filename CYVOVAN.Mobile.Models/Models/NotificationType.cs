namespace CYVOVAN.Mobile.Models.Models
{
    public enum NotificationType
    {
        /// <summary>
        /// The values are stored as NotificationTypeID. ACK_ONLY matches the IsAckOnly flag, and
        /// the two should agree.
        /// </summary>
        UNKNOWN = 0, //don't think we want to display the unknown to the user we want to say unknown because we don't know
        SIGNATURE = 1, //notification wants to have a signature
        FILE = 2, //notification wants to have a file(commonly used to retrieve a PDF and open it)
        PICTURE = 3, //notification wants to have a picture
        ACK_ONLY = 4//notification requires the user to ack, this is a flag you could say to send the content yet the user needs to be notified before proceeding
    }
}
