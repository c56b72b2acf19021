using CYVOVAN.Mobile.Models.Models;
using System.Collections.Generic;

namespace CYVOVAN.Mobile.Models
{
    /// <summary>
    /// One row per load. Loads can also carry full detail models for the same list.
    /// </summary>
    public class LoadListModel
    {
        /// <summary>
        /// grab the TruckDispatchId to populate details
        /// </summary>
        public int TruckDispatchId { get; set; }

        /// <summary>
        /// The manufacturer associated with the load
        /// </summary>
        public string ManufacturerTypeName { get; set; }

        /// <summary>
        /// the dispatch number of the load
        /// </summary>
        public int DispatchLoadNumber { get; set; }

        /// <summary>
        /// The truckid the load is assigned to
        /// </summary>
        public int? TruckId { get; set; }

        /// <summary>
        /// The number of the truck the load is assigned to
        /// </summary>
        public string TruckNumber { get; set; }

        /// <summary>
        /// The status of the truck, not the load. Expected values can include
        /// In Transit, Need Gate Signor, Released, etc.
        /// </summary>
        public string TruckStatusTypeName { get; set; }

        /// <summary>
        /// speciifies how many vehicles are currently associated with the load
        /// </summary>
        public int VehicleCount { get; set; }

        /// <summary>
        /// a list of Loads the mobile users can see
        /// </summary>
        public List<LoadDetailsModel> Loads { get; set; }

        #region Changes 12-05-2016
        public List<Image64> ManufacturerImages { get; set; }

        // contains all load and vehicle notifications for this load
        public List<Notification> Notifications { get; set; }

        #endregion
    }
}
