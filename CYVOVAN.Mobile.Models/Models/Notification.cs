/*
 * Describes one notification: id, name, description, type and priority ids, an action URL and an
 * optional document image, plus IsSelected and IsAckOnly flags.
 */
namespace CYVOVAN.Mobile.Models.Models
{
    public class Notification
    {
        public int NotificationID { get; set; }
        public string NotificationName { get; set; }
        public string NotificationDesc { get; set; }
        public int NotificationTypeID { get; set; }
        public int NotificationPriorityTypeID { get; set; }
        public string NotificationActionURL { get; set; }
        public Image64 DocumentImage  { get; set; }
        public bool IsSelected { get; set; }
        public bool IsAckOnly { get; set; }

        /// <summary>
        /// Starts strings as empty rather than null and both flags false; DocumentImage is left
        /// null.
        /// </summary>
        public Notification()
        {
            this.NotificationID = 0;
            this.NotificationName = "";
            this.NotificationDesc = "";
            this.NotificationTypeID = 0;
            this.NotificationPriorityTypeID = 0;
            this.NotificationActionURL = "";
            this.IsSelected = false;
            this.IsAckOnly = false;
        }

        /// <summary>
        /// Key and value follow the IKeyValue shape: the id as text, and the name.
        /// </summary>
        public string GetKey()
        {
            return NotificationID.ToString();
        }

        public string GetValue()
        {
            return NotificationName;
        }
    }
}
