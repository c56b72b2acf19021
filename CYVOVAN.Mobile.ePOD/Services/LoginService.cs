/*
 * Calls a remote HTTP service for metadata, login, device registration, trucks, messaging,
 * signatures and notifications. Apart from GetMetaData, each method builds a request object and
 * posts it through Utility.Tools.rest_client to url_endpoint plus a route. If that throws, it
 * calls SetAlternateMetaData and tries once more. A 200 status then yields the deserialized body
 * or true, and any other status throws. Shared state lives in Utility.Tools: LoginUser writes
 * UserInfo, and GetCurrentUser, GetMetaData and every request carrying CurrentUser read it, so
 * those calls send whichever user was last stored. GetMetaData instead uses its own HttpClient
 * against failover_url_endpoint and reports failure with an empty response rather than an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

using System.Net.Http;
using Newtonsoft.Json;
using CYVOVAN.Mobile.Models;
using CYVOVAN.Mobile.Models.Responses;
using Plugin.DeviceInfo;
using CYVOVAN.Mobile.Models.Requests;


using CYVOVAN.Mobile.ePOD.Interfaces;

namespace CYVOVAN.Mobile.ePOD.Services
{
    /// <summary>
    /// Holds no fields of its own; everything it reads or writes is static on Utility.Tools, so
    /// separate instances behave identically.
    /// </summary>
    public class LoginService : ILoginService
    {
		/// <summary>
		/// Posts the current user and the message to Login/GetMetaData; any failure, a non-200
		/// status included, returns a default GetMetaDataResponse, so callers cannot detect failure
		/// by catching an exception.
		/// </summary>
		public async Task<GetMetaDataResponse> GetMetaData(string message){

			GetMetaDataRequest requestObj = new GetMetaDataRequest();

			if (Utility.Tools.UserInfo != null)
				requestObj.CurrentUser = Utility.Tools.UserInfo;
			else
			{
				// Without a stored user a placeholder with zero ids, empty credentials and an
				// empty notification list is sent, so the request always carries a CurrentUser.
				requestObj.CurrentUser = new MobileUserModel();
				requestObj.CurrentUser.UserId = 0;
				requestObj.CurrentUser.UserName = "";
				requestObj.CurrentUser.Password = "";
				requestObj.CurrentUser.Notifications = new List<Models.Models.Notification>();
				requestObj.CurrentUser.LocationId = 0;
				requestObj.CurrentUser.IsDriver = false;
				requestObj.CurrentUser.DriverSignatureId = 0;
			}

            requestObj.Message = message;

			HttpClient client = new HttpClient();
			// A request that stalls past 30000 ms, that is 30 seconds, is cancelled by HttpClient,
			// and the resulting exception lands in the catch below.
			client.Timeout = TimeSpan.FromMilliseconds(30000);
			string response = "";

			string jsonData = Utility.Tools.serialize_json(requestObj);
			StringContent content = null;

			client.CancelPendingRequests();

			// Utility.Tools.encoding serves as the media type both for the body and for the Accept
			// header added next.
			content = new StringContent(jsonData, System.Text.Encoding.UTF8, Utility.Tools.encoding);

			client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue(Utility.Tools.encoding));
			try
			{
				// Uses failover_url_endpoint rather than url_endpoint, and unlike the other
				// methods it has no SetAlternateMetaData retry.
				HttpResponseMessage respData_result = client.PostAsync(Utility.Tools.failover_url_endpoint + "Login/GetMetaData", content).Result;

				// The body is read before the status check, so on a non-200 reply it is fetched
				// and then dropped when the throw below jumps to the catch.
				response = respData_result.Content.ReadAsStringAsync().Result;

				if ((int)respData_result.StatusCode != 200)
				{
					throw new Exception("Bad Status Code");
				}

				client.Dispose();

				return Utility.Tools.deserialize_json<GetMetaDataResponse>(response);
			}
			catch (Exception e)
			{
				// The exception is neither logged nor rethrown; the default-constructed response
				// is the only failure signal.
				return new GetMetaDataResponse();
			}
			finally
			{
				// Runs on success and failure alike; disposing again after the earlier Dispose is
				// wrapped so that nothing thrown by it escapes.
				if (client != null)
				{
					try
					{
						client.Dispose();
					}
					catch (Exception)
					{ }
				}
			}
		}


        /// <summary>
        /// Authenticates by password and device id; on 200 the returned user is both stored in
        /// Utility.Tools.UserInfo and returned, and every later request in this class that carries
        /// CurrentUser sends that stored user.
        /// </summary>
        public async Task<MobileUserModel> LoginUser(string password, string deviceId)
        {
            try
            {

                LoginUserRequest req = new LoginUserRequest { Password = password, DeviceId = deviceId };


                RestResponseModel respServices = new RestResponseModel();
                // Any exception from the first attempt triggers one retry after switching
                // metadata. If the retry also throws, its exception reaches the caller.
                try
                {
                    respServices = await Utility.Tools.rest_client(Utility.Tools.url_endpoint + "Login", "POST", req);
                }
                catch
                {
                    Utility.Tools.SetAlternateMetaData("LoginService.Login");
                    respServices = await Utility.Tools.rest_client(Utility.Tools.url_endpoint + "Login", "POST", req);

                }


                // Only an exception from rest_client triggers the retry; a non-200 status returned
                // on the first attempt reaches this check directly and throws "Invalid login".
                if (respServices.status_code == 200) //OK
                    return Utility.Tools.UserInfo = Utility.Tools.deserialize_json<MobileUserModel>(respServices.response_body);
                else
                    throw new Exception("Invalid login");                
            }
            catch (Exception e)
            {
                throw e;
            }
        }



        /// <summary>
        /// Makes no network call; it reflects whatever was last assigned to Utility.Tools.UserInfo,
        /// for example by LoginUser.
        /// </summary>
        public MobileUserModel GetCurrentUser()
        {
            return Utility.Tools.UserInfo;
        }



        /// <summary>
        /// Sends the optional owner-operator id, which may be null, together with the stored user;
        /// a 200 body becomes a UserTrucksModel and any other status throws.
        /// </summary>
        public async Task<UserTrucksModel> GetUserTrucks(int? ownerOperatorId)
        {
            try
            {
                UserTrucksRequest req = new UserTrucksRequest { OwnerOperatorId = ownerOperatorId, CurrentUser = Utility.Tools.UserInfo };
              

                RestResponseModel respServices = new RestResponseModel();
                try
                {
                    respServices = await Utility.Tools.rest_client(Utility.Tools.url_endpoint + "Login/GetUserTrucks", "POST", req);
                }
                catch
                {
                    // The label passed to SetAlternateMetaData is this class and method name, so
                    // each call site identifies itself when switching metadata.
                    Utility.Tools.SetAlternateMetaData("LoginService.GetUserTrucks");
                    respServices = await Utility.Tools.rest_client(Utility.Tools.url_endpoint + "Login/GetUserTrucks", "POST", req);

                }


                if (respServices.status_code == 200) //OK
                    return Utility.Tools.deserialize_json<UserTrucksModel>(respServices.response_body);
                else
                    throw new Exception("Invalid trucks");
            }
            catch (Exception e)
            {
                throw e;
            }
        }







        /// <summary>
        /// Only the message and the stored user go into the request; success is signalled solely by
        /// a 200 status and the response body is not read.
        /// </summary>
        public async Task<bool> SendMessageToUser(string message, int userId)
        {
            try
            {
                SendMessageToDeviceRequest req = new SendMessageToDeviceRequest { Message = message, CurrentUser = Utility.Tools.UserInfo };
                

                RestResponseModel respServices = new RestResponseModel();
                try
                {
                    respServices = await Utility.Tools.rest_client(Utility.Tools.url_endpoint + "Login/SendMessageToDevice", "POST", req);
                }
                catch
                {
                    Utility.Tools.SetAlternateMetaData("LoginService.SendMessageToDevice");
                    respServices = await Utility.Tools.rest_client(Utility.Tools.url_endpoint + "Login/SendMessageToDevice", "POST", req);

                }

                if (respServices.status_code == 200) //OK
                    return true;
                else
                    throw new Exception("Invalid trucks");


            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// No CurrentUser is sent, so this call does not depend on Utility.Tools.UserInfo; the
        /// device id and platform flag form the whole request.
        /// </summary>
        public async Task<AccountStateResponse> GetUserState(string deviceId, bool isIOS)
        {
            try
            {
                GetUserStateRequest req = new GetUserStateRequest { DeviceId = deviceId, IsIOS = isIOS };


                RestResponseModel respServices = new RestResponseModel();
                try
                {
                    respServices = await Utility.Tools.rest_client(Utility.Tools.url_endpoint + "Login/GetUserState", "POST", req);
                }
                catch
                {
                    Utility.Tools.SetAlternateMetaData("LoginService.GetUserState");
                    respServices = await Utility.Tools.rest_client(Utility.Tools.url_endpoint + "Login/GetUserState", "POST", req);

                }



                // Every backslash is stripped before deserializing, so a body of {\"A\":1} becomes
                // {"A":1}; backslashes inside string values are removed as well. A non-200 reply
                // throws with its code, for example "Error: 500".
                if (respServices.status_code == 200) //OK
                    return Utility.Tools.deserialize_json<AccountStateResponse>(respServices.response_body.Replace(@"\", @""));
                else
                    throw new Exception("Error: " + respServices.status_code);
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// Sends the profile and device details; it returns true on 200 and never reads the
        /// response body.
        /// </summary>
        public async Task<bool> RegisterDevice(string fullName, string email, string phoneNumber, string deviceId, string deviceModel, string devicePlatform, string osVersion)
        {
            try
            {
                RegisterDeviceRequest req = new RegisterDeviceRequest { FullName = fullName, Email = email, PhoneNumber = phoneNumber, DeviceId = deviceId, DeviceModel = deviceModel, DevicePlatform = devicePlatform, OSVersion = osVersion };
                

                RestResponseModel respServices = new RestResponseModel();
                try
                {
                    respServices = await Utility.Tools.rest_client(Utility.Tools.url_endpoint + "Login/RegisterDevice", "POST", req);
                }
                catch
                {
                    Utility.Tools.SetAlternateMetaData("LoginService.RegisterDevice");
                    respServices = await Utility.Tools.rest_client(Utility.Tools.url_endpoint + "Login/RegisterDevice", "POST", req);

                }

                if (respServices.status_code == 200) //OK
                    return true;
                else
                    throw new Exception("Something went wrong");
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// Posts to Login/RegisterUser and returns the deserialized user, but unlike LoginUser it
        /// does not assign Utility.Tools.UserInfo, so GetCurrentUser is unchanged by this call.
        /// </summary>
        public async Task<MobileUserModel> SendNewPassword(string password, string deviceId)
        {
            try
            {
                RegisterUserRequest req = new RegisterUserRequest { Password = password, DeviceId = deviceId };
                

                RestResponseModel respServices = new RestResponseModel();
                try
                {
                    respServices = await Utility.Tools.rest_client(Utility.Tools.url_endpoint + "Login/RegisterUser", "POST", req);
                }
                catch
                {
                    Utility.Tools.SetAlternateMetaData("LoginService.RegisterUser");
                    respServices = await Utility.Tools.rest_client(Utility.Tools.url_endpoint + "Login/RegisterUser", "POST", req);

                }


                if (respServices.status_code == 200) //OK
                    return Utility.Tools.deserialize_json<MobileUserModel>(respServices.response_body);
                else
                    throw new Exception("Something went wrong");
            }
            catch (Exception e)
            {
                throw e;
            }
        }




        /// <summary>
        /// Same pattern as SendMessageToUser, but posts to SendMessageToDeviceByTruck with TruckId
        /// set, so the target is chosen by truck.
        /// </summary>
        public async Task<bool> SendMessageToTruck(string message, int truckId)
        {
            try
            {
                SendMessageToDeviceRequest req = new SendMessageToDeviceRequest { Message = message, TruckId = truckId, CurrentUser = Utility.Tools.UserInfo };
               

                RestResponseModel respServices = new RestResponseModel();
                try
                {
                    respServices = await Utility.Tools.rest_client(Utility.Tools.url_endpoint + "Login/SendMessageToDeviceByTruck", "POST", req);
                }
                catch
                {
                    Utility.Tools.SetAlternateMetaData("LoginService.SendMessageToDeviceByTruck");
                    respServices = await Utility.Tools.rest_client(Utility.Tools.url_endpoint + "Login/SendMessageToDeviceByTruck", "POST", req);

                }


                if (respServices.status_code == 200) //OK
                    return true;
                else
                    throw new Exception("Invalid trucks");
            }
            catch (Exception e)
            {
                throw e;
            }
        }



        /// <summary>
        /// Wraps the base64 signature string in an Image64; on a non-200 status the server's
        /// response body becomes the exception message.
        /// </summary>
        public async Task<bool> SaveDriverSignature(string driverSig)
        {
            try
            {
                SaveDriverSignatureRequest req = new SaveDriverSignatureRequest { DriverSignature = new Image64 { base64 = driverSig }, CurrentUser = Utility.Tools.UserInfo };
              

                RestResponseModel respServices = new RestResponseModel();
                try
                {
                    respServices = await Utility.Tools.rest_client(Utility.Tools.url_endpoint + "Login/SaveDriverSignature", "POST", req);
                }
                catch
                {
                    Utility.Tools.SetAlternateMetaData("LoginService.SaveDriverSignature");
                    respServices = await Utility.Tools.rest_client(Utility.Tools.url_endpoint + "Login/SaveDriverSignature", "POST", req);

                }

                if (respServices.status_code == 200) //OK
                    return true;
                else
                    throw new Exception(respServices.response_body);
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        public async Task<UserNotificationsResponse> NotificationResolve(Models.Models.Notification notificationToResolve, string imageData)
        {
            try
            {
                // Changes the caller's own notification object: its DocumentImage is replaced
                // before sending, and the change remains whether or not the request succeeds.
                notificationToResolve.DocumentImage = new Image64 { base64 = imageData };

                NotificationResolveRequest req = new NotificationResolveRequest { NotificationToResolve = notificationToResolve, CurrentUser = Utility.Tools.UserInfo };
               

                RestResponseModel respServices = new RestResponseModel();
                try
                {
                    respServices = await Utility.Tools.rest_client(Utility.Tools.url_endpoint + "Login/NotificationResolve", "POST", req);
                }
                catch
                {
                    Utility.Tools.SetAlternateMetaData("LoginService.NotificationResolve");
                    respServices = await Utility.Tools.rest_client(Utility.Tools.url_endpoint + "Login/NotificationResolve", "POST", req);

                }

                if (respServices.status_code == 200) //OK
                    return Utility.Tools.deserialize_json<UserNotificationsResponse>(respServices.response_body);
                else
                    throw new Exception(respServices.response_body);
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        public async Task<UserNotificationsResponse> GetUserNotifications()
        {
            try
            {



                // Reuses the NotificationResolveRequest shape with a blank placeholder
                // notification holding an empty image, so the route and the stored user are what
                // set this call apart from NotificationResolve.
                NotificationResolveRequest req = new NotificationResolveRequest 
                { 
                    NotificationToResolve = new Models.Models.Notification { DocumentImage = new Image64 { base64 = "" } }, 
                    CurrentUser = Utility.Tools.UserInfo 
                };
               

                RestResponseModel respServices = new RestResponseModel();
                try
                {
                    respServices = await Utility.Tools.rest_client(Utility.Tools.url_endpoint + "Login/GetUserNotifications", "POST", req);
                }
                catch
                {
                    Utility.Tools.SetAlternateMetaData("LoginService.GetUserNotifications");
                    respServices = await Utility.Tools.rest_client(Utility.Tools.url_endpoint + "Login/GetUserNotifications", "POST", req);

                }

                // As in NotificationResolve, a 200 body becomes a UserNotificationsResponse, and
                // any other status throws with the server's body as the message.
                if (respServices.status_code == 200) //OK
                    return Utility.Tools.deserialize_json<UserNotificationsResponse>(respServices.response_body);
                else
                    throw new Exception(respServices.response_body);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
