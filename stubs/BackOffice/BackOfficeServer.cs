// Stand-in for the back-office web service the app core calls: every route is a JSON POST under /API/,
// read and answered with Newtonsoft.Json as the app does. State lives in BackOfficeData; `--training`
// makes it the training service.
using System.ComponentModel.DataAnnotations;
using CYVOVAN.Mobile.Models;
using CYVOVAN.Mobile.Models.Models;
using CYVOVAN.Mobile.Models.Requests;
using CYVOVAN.Mobile.Models.Responses;
using Newtonsoft.Json;

namespace BackOffice
{
    public class Refusal : Exception
    {
        public Refusal(int status, string message) : base(message)
        {
            Status = status;
        }

        public int Status { get; }
    }

    public class BackOfficeServer
    {
        static readonly Dictionary<int, string> LoadStatusTexts = new Dictionary<int, string>
        {
            [1] = "Waiting Dispatch", [2] = "Dispatched", [3] = "Completed", [4] = "Deleted", [5] = "Delivered",
            [6] = "Partial Delivered", [7] = "Invoice", [8] = "Dispatch Ready", [9] = "Deviation", [99] = "Need Gate Signor"
        };

        public BackOfficeData Data { get; }
        public bool Training { get; }

        public BackOfficeServer(BackOfficeData data, bool training)
        {
            Data = data;
            Training = training;
        }

        public static async Task Main(string[] args) => await Build(args).RunAsync();

        /// <summary>
        /// Builds the service from its start arguments (--urls, --training) and data.json beside it.
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var training = args.Contains("--training");
            var builder = WebApplication.CreateBuilder(args.Where(a => a != "--training").ToArray());
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var server = new BackOfficeServer(BackOfficeData.Load(Path.Combine(AppContext.BaseDirectory, "data.json")), training);
            builder.Services.AddSingleton(server);
            var app = builder.Build();
            server.Map(app);
            return app;
        }

        void Post<TRequest>(WebApplication app, string route, Func<TRequest, HttpContext, object> handle)
        {
            app.MapPost("/API/" + route, async context =>
            {
                var body = await new StreamReader(context.Request.Body).ReadToEndAsync();
                var request = JsonConvert.DeserializeObject<TRequest>(body);
                int status = 200;
                string answer;
                var baseRequest = request as BaseRequest;
                try
                {
                    if (baseRequest != null)
                    {
                        var results = new List<ValidationResult>();
                        if (!Validator.TryValidateProperty(baseRequest.CurrentUser, new ValidationContext(baseRequest) { MemberName = nameof(BaseRequest.CurrentUser) }, results))
                            throw new Refusal(400, results[0].ErrorMessage);
                    }
                    lock (Data)
                    {
                        if (baseRequest?.CurrentLocation != null)
                        {
                            var user = Data.Users.FirstOrDefault(u => u.User.UserId == baseRequest.CurrentUser.UserId);
                            if (user != null)
                                user.LastLocation = baseRequest.CurrentLocation;
                        }
                        answer = JsonConvert.SerializeObject(handle(request, context));
                    }
                }
                catch (Refusal refusal)
                {
                    status = refusal.Status;
                    answer = refusal.Message;
                }
                context.Response.StatusCode = status;
                context.Response.ContentType = status == 200 ? "application/json" : "text/plain";
                await context.Response.WriteAsync(answer);
            });
        }

        static T Find<T>(IEnumerable<T> items, Func<T, bool> match, string what) =>
            items.FirstOrDefault(match) ?? throw new Refusal(404, what + " not found");

        static T Clone<T>(object value) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));

        UserRecord UserOf(MobileUserModel user) => Find(Data.Users, u => u.User.UserId == user.UserId, "User");

        LoadDetailsModel LoadOf(int truckDispatchId) => Find(Data.Loads, l => l.TruckDispatchId == truckDispatchId, "Load");

        VehicleRecord VehicleOf(int vehicleId) => Find(Data.Vehicles, v => v.VehicleId == vehicleId, "Vehicle");

        AccountStateResponse StateOf(string deviceId)
        {
            if (Training)
                return AccountStateResponse.Training;
            var device = Data.Devices.FirstOrDefault(d => d.DeviceId == deviceId);
            if (device == null)
                return AccountStateResponse.Needs_Registration;
            if (!device.Approved || device.UserId == null)
                return AccountStateResponse.Needs_Activation;
            return Data.Users.Single(u => u.User.UserId == device.UserId).Pin == null
                ? AccountStateResponse.Needs_PasswordChanged
                : AccountStateResponse.Needs_Login;
        }

        UserRecord ApprovedUserOf(string deviceId)
        {
            var device = Data.Devices.FirstOrDefault(d => d.DeviceId == deviceId && d.Approved && d.UserId != null)
                ?? throw new Refusal(400, "The device is not approved");
            return Data.Users.Single(u => u.User.UserId == device.UserId);
        }

        /// <summary>
        /// A load as the app reads it: its center, truck, vehicles, one dealer per group, and each
        /// manufacturer image it references once.
        /// </summary>
        LoadDetailsModel Details(LoadDetailsModel load)
        {
            var center = Data.Centers.Single(c => c.CenterId == load.CenterId);
            load.Center = center.CenterName;
            load.VPC = center.VPC;
            load.City = center.City;
            load.CenterAddress = center.Address;
            load.CenterStateAbbrev = center.State;
            load.CenterZipCode = center.Zip;
            load.Phone = center.Phone;
            var details = Clone<LoadDetailsModel>(load);
            details.TruckNumber = Data.Trucks.FirstOrDefault(t => t.TruckId == load.TruckId)?.TruckNumber;
            details.vehicles = Data.Vehicles.Where(v => v.TruckDispatchId == load.TruckDispatchId).Select(Clone<LoadVehicleModel>).ToList();
            details.dealers = details.vehicles.Select(v => v.MobileGroupByKey).Distinct()
                .Select(key => Clone<LoadDealerModel>(Data.Dealers.Single(d => d.MobileGroupByKey == key))).ToList();
            details.VehicleCount = details.vehicles.Count;
            details.Rate = details.vehicles.Sum(v => v.Rate);
            details.LoadStatus = details.TruckDispatchStatusTypeName = LoadStatusTexts[load.TruckDispatchStatusTypeId];
            details.Notifications = new List<Notification>();
            details.ManufacturerImages = Images(new[] { load.ManufacturerImage }
                .Concat(details.vehicles.Select(v => v.ManufacturerImage)).Concat(details.dealers.Select(d => d.ManufacturerImage)));
            return details;
        }

        List<Image64> Images(IEnumerable<Image64> references) =>
            references.Select(r => r.id).Distinct().Select(id => Data.ManufacturerImages.Single(i => i.id == id)).ToList();

        LoadListModel LoadList(int centerId, int? ownerOperatorId)
        {
            var trucks = Data.Trucks.Where(t => ownerOperatorId == null || t.OwnerOperatorId == ownerOperatorId).Select(t => (int?)t.TruckId).ToList();
            var loads = Data.Loads.Where(l => l.CenterId == centerId && trucks.Contains(l.TruckId)).Select(Details).ToList();
            foreach (var load in loads)
                load.ManufacturerImages = null;
            return new LoadListModel
            {
                Loads = loads,
                ManufacturerImages = Images(loads.Select(l => l.ManufacturerImage)),
                Notifications = new List<Notification>()
            };
        }

        /// <summary>
        /// Sets the load's status and date, and the status of its vehicles not yet delivered or rejected.
        /// </summary>
        void SetLoadStatus(LoadDetailsModel load, TruckDispatchStatusType status, DateTime date)
        {
            load.TruckDispatchStatusTypeId = (int)status;
            load.LoadStatusDate = date;
            var vehicleStatus = status == TruckDispatchStatusType.LOAD_DISPATCHED ? VehicleStatusType.Dispatch
                : status == TruckDispatchStatusType.WAITING_DISPATCH || status == TruckDispatchStatusType.READY_FOR_DISPATCH ? VehicleStatusType.Assigned_To_Load
                : (VehicleStatusType?)null;
            if (vehicleStatus == null)
                return;
            foreach (var vehicle in Data.Vehicles.Where(v => v.TruckDispatchId == load.TruckDispatchId && v.VehicleStatusId != (int)VehicleStatusType.Delivery && v.VehicleStatusId != (int)VehicleStatusType.Vehicle_Rejected))
                SetVehicleStatus(vehicle, vehicleStatus.Value);
        }

        static void SetVehicleStatus(LoadVehicleModel vehicle, VehicleStatusType status)
        {
            vehicle.VehicleStatusId = (int)status;
            vehicle.Status = status.ToString().Replace('_', ' ');
        }

        /// <summary>
        /// The damages (inspections whose area is not 1, "no damage") of the load's vehicles in one
        /// group, or in the whole load for an empty group key.
        /// </summary>
        List<InspectionModel> Damages(int truckDispatchId, string mobileGroupByKey)
        {
            var vehicles = Data.Vehicles.Where(v => v.TruckDispatchId == truckDispatchId
                && (string.IsNullOrEmpty(mobileGroupByKey) || v.MobileGroupByKey == mobileGroupByKey)).ToList();
            return Data.Inspections.Where(i => i.DamageAreaId != 1 && vehicles.Any(v => v.VehicleId == i.VehicleId))
                .Select(i => Described(i, vehicles.Single(v => v.VehicleId == i.VehicleId).VIN)).ToList();
        }

        InspectionModel Described(InspectionModel inspection, string vin)
        {
            var described = Clone<InspectionModel>(inspection);
            described.VIN = vin;
            described.FormattedDamageString = string.Join("-",
                Data.DamageAreas.Single(a => a.DamageAreaId == inspection.DamageAreaId).DamageAreaName.Split(' ')[0],
                Data.DamageTypes.Single(t => t.DamageTypeId == inspection.DamageTypeId).DamageTypeName.Split(' ')[0],
                Data.DamageCodes.Single(c => c.DamageCodeId == inspection.DamageCodeId).DamageCodeName.Split(' ')[0]);
            described.FormattedDamageForSignoff = described.VIN + " " + described.FormattedDamageString;
            var image = described.InspectionImages.FirstOrDefault();
            if (image != null)
            {
                described.PrimaryImageId = image.id;
                described.PrimaryImageBase64Data = image.base64;
                described.PrimaryTNImageBase64Data = image.tnBase64 ?? image.base64;
            }
            return described;
        }

        DamageListResponse DamageList(int truckDispatchId, string mobileGroupByKey)
        {
            var load = LoadOf(truckDispatchId);
            return new DamageListResponse
            {
                Damages = new DamageSignatureModel
                {
                    TruckDispatchId = load.TruckDispatchId,
                    DispatchLoadNumber = load.DispatchLoadNumber,
                    Damages = Damages(truckDispatchId, mobileGroupByKey)
                }
            };
        }

        void Map(WebApplication app)
        {
            Post<GetUserStateRequest>(app, "Login/GetUserState", (r, c) => StateOf(r.DeviceId));
            Post<RegisterDeviceRequest>(app, "Login/RegisterDevice", (r, c) =>
            {
                if (string.IsNullOrWhiteSpace(r.FullName) || string.IsNullOrWhiteSpace(r.Email) || string.IsNullOrWhiteSpace(r.PhoneNumber))
                    throw new Refusal(400, "Full name, email and phone number are required");
                if (!Data.Devices.Any(d => d.DeviceId == r.DeviceId))
                    Data.Devices.Add(new DeviceRecord
                    {
                        DeviceId = r.DeviceId, FullName = r.FullName, Email = r.Email, PhoneNumber = r.PhoneNumber,
                        DeviceModel = r.DeviceModel, DevicePlatform = r.DevicePlatform, OSVersion = r.OSVersion
                    });
                return true;
            });
            Post<RegisterUserRequest>(app, "Login/RegisterUser", (r, c) =>
            {
                if (string.IsNullOrEmpty(r.Password))
                    throw new Refusal(400, "A PIN is required");
                var user = ApprovedUserOf(r.DeviceId);
                user.Pin = r.Password;
                return user.User;
            });
            Post<LoginUserRequest>(app, "Login", (r, c) =>
            {
                var device = Data.Devices.FirstOrDefault(d => d.DeviceId == r.DeviceId && d.Approved && d.UserId != null);
                var user = device == null ? null : Data.Users.Single(u => u.User.UserId == device.UserId);
                if (user?.Pin == null || user.Pin != r.Password)
                    throw new Refusal(401, "Invalid login");
                return user.User;
            });
            Post<GetMetaDataRequest>(app, "Login/GetMetaData", (r, c) => new GetMetaDataResponse
            {
                MetaDatas = new List<MetaData>
                {
                    new MetaData { MetaDataTypeId = (int)MetaDataType.ALT_SERVICE_URL, MetaDataValue = $"{c.Request.Scheme}://{c.Request.Host}/API/" }
                }
            });
            Post<UserTrucksRequest>(app, "Login/GetUserTrucks", (r, c) => new UserTrucksModel
            {
                Trucks = Data.Trucks.Where(t => r.OwnerOperatorId == null || t.OwnerOperatorId == r.OwnerOperatorId)
                    .Select(t => new TruckModel { TruckId = t.TruckId, TruckNumber = t.TruckNumber }).ToList()
            });
            Post<SendMessageToDeviceRequest>(app, "Login/SendMessageToDevice", (r, c) =>
            {
                UserOf(r.CurrentUser).Messages.Add(r.Message);
                return true;
            });
            Post<SendMessageToDeviceRequest>(app, "Login/SendMessageToDeviceByTruck", (r, c) =>
            {
                var truck = Find(Data.Trucks, t => t.TruckId == r.TruckId, "Truck");
                Data.Users.Single(u => u.User.UserId == truck.DriverUserId).Messages.Add(r.Message);
                return true;
            });
            Post<SaveDriverSignatureRequest>(app, "Login/SaveDriverSignature", (r, c) =>
            {
                if (string.IsNullOrEmpty(r.DriverSignature?.base64))
                    throw new Refusal(400, "The signature is empty");
                var user = UserOf(r.CurrentUser);
                user.DriverSignature = r.DriverSignature.base64;
                user.User.DriverSignatureId = Data.Users.Max(u => u.User.DriverSignatureId) + 1;
                return true;
            });
            Post<NotificationResolveRequest>(app, "Login/GetUserNotifications", (r, c) =>
                new UserNotificationsResponse { Notifications = UserOf(r.CurrentUser).User.Notifications });
            Post<NotificationResolveRequest>(app, "Login/NotificationResolve", (r, c) =>
            {
                var user = UserOf(r.CurrentUser);
                var notification = Find(user.User.Notifications, n => n.NotificationID == r.NotificationToResolve.NotificationID, "Notification");
                notification.DocumentImage = r.NotificationToResolve.DocumentImage;
                user.User.Notifications.Remove(notification);
                user.Resolved.Add(notification);
                return new UserNotificationsResponse { Notifications = user.User.Notifications };
            });

            Post<LoadListRequest>(app, "Load", (r, c) => LoadList(r.CenterId, r.OwnerOperatorId));
            Post<LoadDetailsRequest>(app, "Load/GetLoadDetails", (r, c) => Details(LoadOf(r.TruckDispatchId)));
            Post<AddVehiclePageLookupRequest>(app, "Load/GetAddVehiclePageLookups", (r, c) =>
            {
                // A new load is opened without a center; the user's own center stands in.
                var centerId = r.CenterId != 0 ? r.CenterId : r.CurrentUser.CenterId;
                return new Lookups
                {
                    CenterDealers = Data.Dealers.Select(d => new DealerModel { DealerId = d.DealerId, DealerName = d.DealerName, DealerNumber = d.MobileGroupByKey, DealerAlias = d.DealerAlias }).ToList(),
                    CenterModelTypes = Data.ModelTypes,
                    Centers = Data.Centers.Where(x => x.CenterId == centerId).Select(x => new CenterModel { CenterId = x.CenterId, CenterName = x.CenterName, VPC = x.VPC }).ToList()
                };
            });
            Post<AddVehicleToLoadRequest>(app, "Load/AddVehicleToLoad", (r, c) =>
            {
                var vehicle = Find(Data.Vehicles, v => v.VIN == r.VIN && v.TruckDispatchId == null, "VIN");
                var dealer = Find(Data.Dealers, d => d.DealerId == r.DealerId, "Dealer");
                var load = r.TruckDispatchId == null ? null : LoadOf(r.TruckDispatchId.Value);
                if (load == null)
                {
                    Find(Data.Trucks, t => t.TruckId == r.TruckId, "Truck");
                    var id = Data.Loads.Max(l => l.TruckDispatchId) + 1;
                    load = new LoadDetailsModel
                    {
                        TruckDispatchId = id, DispatchLoadNumber = Data.Loads.Max(l => l.DispatchLoadNumber) + 1, TruckId = r.TruckId,
                        CenterId = r.CenterId, TruckDispatchStatusTypeId = (int)TruckDispatchStatusType.WAITING_DISPATCH, LoadStatusDate = DateTime.UtcNow,
                        ManufacturerImage = new Image64 { id = vehicle.ManufacturerImage.id }, ManufacturerTypeId = vehicle.ManufacturerId,
                        IsMobileAddVin = true, IsGateSignature = false, IsSafePlaceNeeded = false
                    };
                    Data.Loads.Add(load);
                }
                vehicle.TruckDispatchId = load.TruckDispatchId;
                vehicle.DealerId = dealer.DealerId;
                vehicle.MobileGroupByKey = dealer.MobileGroupByKey;
                vehicle.Model = Data.ModelTypes.FirstOrDefault(m => m.ModelTypeId == r.ModelTypeId)?.ModelTypeName ?? vehicle.Model;
                SetVehicleStatus(vehicle, load.TruckDispatchStatusTypeId == (int)TruckDispatchStatusType.LOAD_DISPATCHED ? VehicleStatusType.Dispatch : VehicleStatusType.Assigned_To_Load);
                return new AddVehicleToLoadResponse { TruckDispatchId = load.TruckDispatchId, VehicleId = vehicle.VehicleId };
            });
            Post<RemoveVehicleFromLoadRequest>(app, "Load/RemoveVehicleFromLoad", (r, c) =>
            {
                Find(Data.Vehicles, v => v.VehicleId == r.VehicleId && v.TruckDispatchId == r.TruckDispatchId, "Vehicle").TruckDispatchId = null;
                return true;
            });
            Post<ChangeLoadStatusRequest>(app, "Load/ChangeLoadStatus", (r, c) =>
            {
                var load = LoadOf(r.TruckDispatchId);
                SetLoadStatus(load, r.NewTruckDispatchStatusType, r.NewStatusDate);
                return Details(load);
            });
            Post<ChangeLoadStatusOnLoadListRequest>(app, "Load/ChangeLoadStatusOnLoadList", (r, c) =>
            {
                SetLoadStatus(LoadOf(r.TruckDispatchId), r.NewTruckDispatchStatusType, r.NewStatusDate);
                return LoadList(r.CenterId, r.CurrentUser.OwnerOperatorId);
            });
            Post<SaveGateSignatureRequest>(app, "Load/SaveGateSignature", (r, c) =>
            {
                var load = LoadOf(r.GateSignature.TruckDispatchId);
                Data.GateSignatures[load.TruckDispatchId] = r.GateSignature;
                if (load.TruckDispatchStatusTypeId == (int)TruckDispatchStatusType.WAITING_DISPATCH || load.TruckDispatchStatusTypeId == (int)TruckDispatchStatusType.READY_FOR_DISPATCH)
                    SetLoadStatus(load, TruckDispatchStatusType.LOAD_DISPATCHED, DateTime.UtcNow);
                return true;
            });
            Post<InspectionPageLookupRequest>(app, "Load/GetInspectionPageLookups", (r, c) =>
            {
                var vehicle = VehicleOf(r.VehicleId);
                return new InspectionPageLookupResponse
                {
                    Inspections = Data.Inspections.Where(i => i.VehicleId == vehicle.VehicleId).Select(i => Described(i, vehicle.VIN)).ToList(),
                    LookupLists = new Lookups
                    {
                        InspectionInspectionTypes = Data.InspectionTypes, InspectionDamageAreas = Data.DamageAreas,
                        InspectionDamageTypes = Data.DamageTypes, InspectionDamageCodes = Data.DamageCodes
                    },
                    MaxTNInspectionImageSize = Data.MaxTNInspectionImageSize,
                    MaxFullSizeInspectionImageSize = Data.MaxFullSizeInspectionImageSize
                };
            });
            Post<SaveVehicleInspectionsRequest>(app, "Load/SaveVehicleInspections", (r, c) =>
            {
                var vehicle = VehicleOf(r.VehicleId);
                foreach (var inspection in r.VehicleInspections)
                {
                    if (inspection.InspectionId != 0 && inspection.IsDelete)
                        Data.Inspections.RemoveAll(i => i.InspectionId == inspection.InspectionId && i.VehicleId == vehicle.VehicleId);
                    else if (inspection.InspectionId == 0 && !inspection.IsDelete && inspection.DamageAreaId != 1)
                    {
                        var kept = Clone<InspectionModel>(inspection);
                        kept.InspectionId = Data.Inspections.Select(i => i.InspectionId).DefaultIfEmpty(0).Max() + 1;
                        kept.VehicleId = vehicle.VehicleId;
                        kept.InspectionImages = new List<Image64>
                        {
                            new Image64 { id = kept.InspectionId, base64 = inspection.PrimaryImageBase64Data, tnBase64 = inspection.PrimaryTNImageBase64Data }
                        };
                        Data.Inspections.Add(kept);
                    }
                }
                if (r.VehicleInspections.Any(i => i.IsRemoveFromLoad))
                    vehicle.TruckDispatchId = null;
                return true;
            });
            Post<InspectionDamageCountRequest>(app, "Load/GetInspectionDamageCount", (r, c) =>
            {
                var damages = Damages(LoadOf(r.TruckDispatchId).TruckDispatchId, r.MobileGroupByKey);
                return new InspectionDamageCountResponse { Inspections = damages, DamageCount = damages.Count };
            });
            Post<DamageListRequest>(app, "Load/GetDamageListByLoad", (r, c) => DamageList(r.TruckDispatchId, ""));
            Post<DamageListRequest>(app, "Load/GetDamageListByLoadByDealer", (r, c) => DamageList(r.TruckDispatchId, r.MobileGroupByKey));
            Post<SendInspectionDamageReportRequest>(app, "Load/SendInspectionDamageReport", (r, c) =>
            {
                if (string.IsNullOrWhiteSpace(r.EmailAddressList))
                    throw new Refusal(400, "Email Address is required");
                LoadOf(r.TruckDispatchId);
                Data.DamageReports.Add(r);
                return true;
            });
            Post<SaveDealerDetailInfoRequest>(app, "Load/SaveDealerDetailInfo", (r, c) =>
            {
                var dealer = Find(Data.Dealers, d => d.DealerId == r.Dealer.DealerId, "Dealer");
                dealer.DealerPhone = r.Dealer.DealerPhone;
                dealer.DealerDelivery = r.Dealer.DealerDelivery;
                dealer.IsEmailPOP = r.Dealer.IsEmailPOP;
                dealer.IsEmailPOD = r.Dealer.IsEmailPOD;
                dealer.IsEmailInvoice = r.Dealer.IsEmailInvoice;
                dealer.DealerEmail = string.IsNullOrWhiteSpace(r.Dealer.EmailToAdd) ? r.Dealer.DealerEmail
                    : string.IsNullOrWhiteSpace(r.Dealer.DealerEmail) ? r.Dealer.EmailToAdd.Trim()
                    : r.Dealer.DealerEmail + ";" + r.Dealer.EmailToAdd.Trim();
                dealer.EmailToAdd = "";
                return true;
            });
            Post<DeliverVehiclesRequest>(app, "Load/DeliverVehicles", (r, c) =>
            {
                var load = LoadOf(r.TruckDispatchId);
                foreach (var accepted in r.AcceptedVINs)
                {
                    var vehicle = VehicleOf(accepted.VehicleId);
                    SetVehicleStatus(vehicle, VehicleStatusType.Delivery);
                    vehicle.IsKeptCash = accepted.IsKeptCash;
                    vehicle.KeptCashAmount = accepted.KeptCashAmount;
                    vehicle.KeptCashTypeID = accepted.KeptCashTypeID;
                }
                foreach (var rejected in r.RejectedVINs)
                    SetVehicleStatus(VehicleOf(rejected.VehicleId), VehicleStatusType.Vehicle_Rejected);
                Data.Deliveries.Add(r);
                var delivered = Data.Vehicles.Where(v => v.TruckDispatchId == load.TruckDispatchId).All(v => v.VehicleStatusId == (int)VehicleStatusType.Delivery || v.VehicleStatusId == (int)VehicleStatusType.Vehicle_Rejected);
                SetLoadStatus(load, delivered ? TruckDispatchStatusType.DELIVERED : TruckDispatchStatusType.PARTIAL_DELIVERED, DateTime.UtcNow);
                return true;
            });
            Post<GPRSRequest>(app, "Load/SendGPRSLocationInfo", (r, c) =>
            {
                UserOf(r.CurrentUser);
                return true;
            });
        }
    }
}
