namespace CYVOVAN.Mobile.Models
{
    public enum NotificationLogTypes
    {        
       /// <summary>
       /// Each value is a stored log code, so do not renumber them. Failures are split by service
       /// so each kind can be handled on its own.
       /// </summary>
       Successful_Delivery = 1,//the notification was sent to the device(s) registered to the driver(s)
       Apple_Notification_Failed = 2,//the notification failed because we sent it to an Apple device rather than a device that uses Google Cloud Messaging
       Apple_Notification_Failed_Unknown = 3,//the notification failed because of an Apple related problem when sending to Apple devices
       GCM_Notification_Failed = 4,//the GCM service was not able to deliver the message (example: the device was registered to GCM yet the device had not pinged us in over a year)
       GCM_Multicast_Failed = 5,//the GCM service had a failure (example: some of the messages sent to multiple devices passed while some did not)
       GCM_Registration_Expired = 6,//the GCM service had a registration expiration for a device so we have to update our logic to expire the registration
       GCM_Rate_Limited = 7,//the GCM service noted that we have been rate limited and need to address this
       GCM_Notification_Failed_Unknown = 8//the GCM service had an unknown problem open ended and needs review
    }
}
