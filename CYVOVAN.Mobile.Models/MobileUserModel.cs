using CYVOVAN.Mobile.Models.Models;
using System.Collections.Generic;

namespace CYVOVAN.Mobile.Models
{
    public class MobileUserModel
    {
        public int UserId { get; set; }

        public string UserName { get; set; }

        /// <summary>
        /// This model travels on every BaseRequest, so any value set here is sent with each
        /// request.
        /// </summary>
        public string Password { get; set; }

        public int? OwnerOperatorId { get; set; }

        public int? UserProfileId { get; set; }

        public bool IsDriver { get; set; }

        /// <summary>
        /// Represents the circuit of Centers applicable for the mobile user
        /// </summary>
        public int CenterId { get; set; }

        /// <summary>
        /// An index into an array of CenterModel object that specifics the current
        /// CenterModel the MobileUser is in
        /// </summary>
        public int LocationId { get; set; }

        /// <summary>
        /// Refers to the signature saved by SaveDriverSignatureRequest.
        /// </summary>
        public int DriverSignatureId { get; set; }

        #region Changes 12-05-2016
        // contains any notifications for this particular driver
        // we can use this set for a flyover area in the main header
        // note that it contains ALL notifications for this
        // driver, not just shown notifications at a certain point in the app.
        // So one notification might not show every time if set to Dismiss = false.
        public List<Notification> Notifications { get; set; }
        #endregion
    }
}
