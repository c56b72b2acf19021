// Stand-in for the back-office web service: its state, loaded at start from data.json and changed by
// the calls the app makes.
using CYVOVAN.Mobile.Models;
using CYVOVAN.Mobile.Models.Models;
using Newtonsoft.Json;

namespace BackOffice
{
    public class DeviceRecord
    {
        public string DeviceId { get; set; }
        public int? UserId { get; set; }
        public bool Approved { get; set; }
        public string FullName { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string DeviceModel { get; set; }
        public string DevicePlatform { get; set; }
        public string OSVersion { get; set; }
    }

    public class UserRecord
    {
        public MobileUserModel User { get; set; }
        public string Pin { get; set; }
        public string DriverSignature { get; set; }
        public GeoLocationInfo LastLocation { get; set; }
        public List<string> Messages { get; set; } = new List<string>();
        public List<Notification> Resolved { get; set; } = new List<Notification>();
    }

    public class CenterRecord : CenterModel
    {
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Phone { get; set; }
    }

    public class TruckRecord : TruckModel
    {
        public int OwnerOperatorId { get; set; }
        public int DriverUserId { get; set; }
    }

    /// <summary>
    /// A vehicle on a load, or in the yard's inventory when TruckDispatchId is null.
    /// </summary>
    public class VehicleRecord : LoadVehicleModel
    {
        public int? TruckDispatchId { get; set; }
    }

    public class BackOfficeData
    {
        public List<DeviceRecord> Devices { get; set; }
        public List<UserRecord> Users { get; set; }
        public List<CenterRecord> Centers { get; set; }
        public List<TruckRecord> Trucks { get; set; }
        public List<LoadDealerModel> Dealers { get; set; }
        public List<LoadDetailsModel> Loads { get; set; }
        public List<VehicleRecord> Vehicles { get; set; }
        public List<InspectionModel> Inspections { get; set; }
        public List<Image64> ManufacturerImages { get; set; }
        public List<ModelTypeModel> ModelTypes { get; set; }
        public List<InspectionTypeModel> InspectionTypes { get; set; }
        public List<DamageAreaModel> DamageAreas { get; set; }
        public List<DamageTypeModel> DamageTypes { get; set; }
        public List<DamageCodeModel> DamageCodes { get; set; }
        public int MaxTNInspectionImageSize { get; set; }
        public int MaxFullSizeInspectionImageSize { get; set; }

        // Kept by the calls.
        public Dictionary<int, DamageSignatureModel> GateSignatures { get; set; } = new Dictionary<int, DamageSignatureModel>();
        public List<DeliverVehiclesRequest> Deliveries { get; set; } = new List<DeliverVehiclesRequest>();
        public List<CYVOVAN.Mobile.Models.Requests.SendInspectionDamageReportRequest> DamageReports { get; set; } = new List<CYVOVAN.Mobile.Models.Requests.SendInspectionDamageReportRequest>();

        public static BackOfficeData Load(string path) => JsonConvert.DeserializeObject<BackOfficeData>(File.ReadAllText(path));
    }
}
