using CYVOVAN.Mobile.Models.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CYVOVAN.Mobile.Models
{
    public class LoadDetailsModel : BaseModel
    {
        /// <summary>
        /// the list of vehicles associated with the load
        /// </summary>
        public List<LoadVehicleModel> vehicles { get; set; }

        /// <summary>
        /// the list of dealers associated with the load
        /// </summary>
        public List<LoadDealerModel> dealers { get; set; }

        /// <summary>
        /// The TruckDispatchId of the load
        /// </summary>
        public int TruckDispatchId { get; set; }

        /// <summary>
        /// The dispatch number of the load
        /// </summary>
        public int DispatchLoadNumber { get; set; }

        /// <summary>
        /// The status name of the load
        /// </summary>
        public string TruckDispatchStatusTypeName { get; set; }

        /// <summary>
        /// The status type id of the load
        /// </summary>
        public int TruckDispatchStatusTypeId { get; set; }

        /// <summary>
        /// The status type id of the load, based on dispatched vehicles. Used for ManufacturerImage in load details
        /// </summary>
        public int TruckDispatchStatusTypeIdForImage { get; set; }

        /// <summary>
        /// The manufacturer type name of the load
        /// </summary>
        public string ManufacturerTypeName { get; set; }

        /// <summary>
        /// Notes left by the driver from medium security
        /// </summary>
        public string DriverNotes { get; set; }

        /// <summary>
        /// just in case the mobile user wants to know human readable info about the date
        /// </summary>
        public DateTime LoadStatusDate { get; set; }

        /// <summary>
        /// just in case the mobile user wants to know human readable info about truck
        /// </summary>
        public int? TruckId { get; set; }

        /// <summary>
        /// just in case the mobile user wants to know human readable info about truck
        /// </summary>
        public string TruckNumber { get; set; }

        /// <summary>
        /// just in case the mobile user wants to know human readable info about center
        /// </summary>
        public string VPC { get; set; }

        /// <summary>
        /// just in case the mobile user wants to know human readable info about center
        /// </summary>
        public string City { get; set; }

        /// <summary>
        /// just in case the mobile user wants to know human readable info about center
        /// </summary>
        public string Center { get; set; }

        /// <summary>
        /// Shortens Center to at most 23 characters for display. For example, a 30 character name
        /// returns its first 23 characters, and a 10 character name is returned unchanged. Center
        /// must not be null when this is read.
        /// </summary>
        public string CenterShortName
    {
            get
            {

                if (Center.Length > 23)
                {
                    return Center.Substring(0, 23);
                }
                else
                {
                    return Center;
                }

            }

        }

        public string Phone { get; set; }

        /// <summary>
        /// used for client code when a user reports damage on one or more vehicles for a given load
        /// </summary>
        public int CenterId { get; set; }

        /// <summary>
        /// the address of the center
        /// </summary>
        public string CenterAddress { get; set; }

        /// <summary>
        /// the two letter abbreviation of the state where the center is located
        /// </summary>
        public string CenterStateAbbrev { get; set; }

        /// <summary>
        /// the zip code where the center is located
        /// </summary>
        public string CenterZipCode { get; set; }

        /// <summary>
        /// get the vehicle count for a given load
        /// </summary>
        public int VehicleCount { get; set; }

        /// <summary>
        /// The rate of the load. Can be null.
        /// </summary>
        public decimal? Rate { get; set; }

        public string LoadStatus { get; set; }

        #region Changes 12-05-2016
        
        /// <summary>
        /// A single image, next to the list in ManufacturerImages.
        /// </summary>
        public Image64 ManufacturerImage { get; set; }

        public List<Image64> ManufacturerImages { get; set; }

        /// <summary>
        /// When true, the client may add vehicles by VIN to this load.
        /// </summary>
        public bool IsMobileAddVin { get; set; }

        public int ManufacturerTypeId { get; set; }

        // This contains any notifications this load has
        // note that it contains ALL notifications for this
        // load, not just shown notifications at a certain point in the app.
        // So one notification might not show every time if set to Dismiss = false.
        // Important: The Load notifications does NOT include any notifications
        // we received from the Vehicle Details API.
        public List<Notification> Notifications { get; set; }

        #endregion

        /// <summary>
        /// A load level switch; individual inspections carry CanBeRemovedFromLoad.
        /// </summary>
        public bool CanDamagedVINBeRemovedFromLoad { get; set; }
        
        /// <summary>
        /// Nullable, so null means not decided, which is different from false.
        /// </summary>
        public bool? IsGateSignature { get; set; }

        /// <summary>
        /// Same as above: null means unknown and is not the same as false.
        /// </summary>
        public bool? IsSafePlaceNeeded { get; set; }
    }
}
