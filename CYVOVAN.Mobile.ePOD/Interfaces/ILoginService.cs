/*
 * Declares the account-side operations: device registration and state, password login and reset,
 * metadata, trucks, messaging, driver signature and notifications. All members are asynchronous
 * except GetCurrentUser, which returns a user directly; LoginService answers it from a static user
 * held in Utility.Tools.
 */
using CYVOVAN.Mobile.Models;
using CYVOVAN.Mobile.Models.Responses;
using System.Threading.Tasks;

namespace CYVOVAN.Mobile.ePOD.Interfaces
{
    public interface ILoginService
    {
		Task<GetMetaDataResponse> GetMetaData(string message);

        Task<MobileUserModel> LoginUser(string password, string deviceId);

        Task<AccountStateResponse> GetUserState(string deviceId, bool IsIOS);

        Task<bool> RegisterDevice(string fullName, string email, string phoneNumber, string deviceId, string deviceModel, string devicePlatform, string osVersion);

        Task<MobileUserModel> SendNewPassword(string password, string deviceId);

        MobileUserModel GetCurrentUser();

        Task<UserTrucksModel> GetUserTrucks(int? ownerOperatorId);

        Task<bool> SendMessageToUser(string message, int userId);

        Task<bool> SendMessageToTruck(string message, int truckId);

        Task<bool> SaveDriverSignature(string driverSig);

        Task<UserNotificationsResponse> NotificationResolve(Models.Models.Notification notificationToResolve, string imageData);

        Task<UserNotificationsResponse> GetUserNotifications();
    }
}
