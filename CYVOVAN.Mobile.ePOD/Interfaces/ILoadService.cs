/*
 * Declares the asynchronous operations a load service offers: listing loads by center with an
 * optional truck, reading and changing a dispatch's status, adding and removing vehicles,
 * delivering vehicles with signatures and cash and safe-place details, inspections and damage
 * reports, dealer details, gate signatures and location sending. Every member returns a Task, and
 * most are keyed by a truck dispatch id, some narrowed further by a mobile group-by key.
 */
using CYVOVAN.Mobile.Models;
using CYVOVAN.Mobile.Models.Responses;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CYVOVAN.Mobile.ePOD.Interfaces
{
    public interface ILoadService
    {
        Task<LoadListModel> GetLoads(int centerId, int? truckId);

        Task<LoadDetailsModel> GetLoadDetails(int TruckDispatchId);

        Task<AddVehicleToLoadResponse> AddVehicleToLoad(string vin, int centerId, int? truckId, int? truckDispatchId, int modelTypeId, int dealerId);

        Task<LoadDetailsModel> ChangeLoadStatus(int truckDispatchId, DateTime newStatusDate, TruckDispatchStatusType newTruckDispatchStatusType);

        Task<Lookups> GetAddVehiclePageLookups(int centerId);

        Task<bool> RemoveVehicleFromLoad(int vehicleId, int truckDispatchId);

        /// <summary>
        /// Takes the same inputs as ChangeLoadStatus plus a center id, and returns the whole load
        /// list rather than one load's details.
        /// </summary>
        Task<LoadListModel> ChangeLoadStatusOnLoadList(int truckDispatchId, DateTime newStatusDate, TruckDispatchStatusType newTruckDispatchStatusType, int centerId);

        Task<bool> DeliverVehicles(int truckDispatchId, string mobileGroupByKey, List<LoadVehicleModel> vehicles, string acceptSig, string rejectSig, string signorName, string dealerDeliveryReceipt, bool isKeptCash, decimal keptCashAmount, bool isSafePlace, string safePlaceComments);

        Task<InspectionPageLookupResponse> GetInspectionOptions(int vehicleId);

        Task<bool> SubmitInspections(int vehicleId, List<InspectionModel> inspections);

        Task<InspectionDamageCountResponse> GetInspectionDamageCount(int truckDispatchId, string mobileGroupByKey);
        Task<bool> SendInspectionDamageReport(int truckDispatchId, string mobileGroupByKey, string emailAddressList);

        Task<bool> SaveDealerDetailInfo(LoadDealerModel dealer);

        Task<bool> SendGPRSLocationInfo();

        Task<bool> SaveGateSignature(CYVOVAN.Mobile.Models.Models.DamageSignatureModel sigModel, String imageData);

        Task<DamageListResponse> GetDamageListByLoad(int truckDispatchId);
        Task<DamageListResponse> GetDamageListByLoadByDealer(int truckDispatchId, string mobileGroupByKey);

    }
}
