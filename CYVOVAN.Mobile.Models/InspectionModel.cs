/*
 * Describes one damage inspection on a vehicle: ids for inspection type, damage area, damage type
 * and damage code, using the same id names as the entries in the Lookups lists, plus a
 * description, date, images, image size limits and formatted damage strings for display and
 * sign-off.
 */
using System;
using System.Collections.Generic;

namespace CYVOVAN.Mobile.Models
{
    public class InspectionModel : BaseModel
    {
        public int InspectionId { get; set; }

        public int VehicleId { get; set; }

        public int InspectionTypeId { get; set; }

        public int DamageAreaId { get; set; }

        public int DamageTypeId { get; set; }

        public int DamageCodeId { get; set; }

        public string InspectionDesc { get; set; }

        public DateTime InspectionDate { get; set; }

        public bool IsDelete { get; set; }

        /// <summary>
        /// Full image set for the inspection; the Primary fields below single out one image by id,
        /// in full, thumbnail and URL forms.
        /// </summary>
        public List<Image64> InspectionImages { get; set; }
        public string PrimaryImageBase64Data { get; set; }
        public string PrimaryImageURL { get; set; }
        public string PrimaryTNImageBase64Data { get; set; }
        public int PrimaryImageId { get; set; }
        public int MaxTNInspectionImageSize { get; set; }
        public int MaxFullSizeInspectionImageSize { get; set; }
        public bool CanBeRemovedFromLoad { get; set; }
        public bool IsRemoveFromLoad { get; set; }
        public string VIN { get; set; }
        public string FormattedDamageString { get; set; }
        public string FormattedDamageForSignoff { get; set; }
    }
}
