/*
 * Wraps the server's Load endpoints for the delivery app and attaches a device position to the
 * requests. Each public request method builds a request object from its arguments and
 * Tools.UserInfo. All of them except SaveGateSignature also add a fresh result from
 * GetCurrentLocationInfo. The request is posted through Tools.rest_client to Tools.url_endpoint
 * plus a path, and if that call throws, Tools.SetAlternateMetaData is called with a label and the
 * same request is posted once more. A 200 status becomes the method's result and any other status
 * becomes an Exception, so a failed call never shows up as a false return. The class keeps no
 * fields; the shared state it reads lives in Tools.
 */
using CYVOVAN.Mobile.Models;
using CYVOVAN.Mobile.ePOD.Utility;
using CYVOVAN.Mobile.ePOD.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CYVOVAN.Mobile.Models.Models;
using CYVOVAN.Mobile.Models.Requests;
using CYVOVAN.Mobile.Models.Responses;
using Newtonsoft.Json;
using Plugin.Geolocator;

namespace CYVOVAN.Mobile.ePOD.Services
{
	/// <summary>
	/// Has no fields, so instances keep nothing between calls. Each call depends only on the
	/// arguments and on the static values in Tools at the moment it runs.
	/// </summary>
	public class LoadService : ILoadService
	{				
		/// <summary>
		/// Fetches the load list for a center; ownerOperatorId may be null and is passed into the
		/// request unchanged. The location lookup is awaited while the request is built, so the
		/// call can wait for a GPS fix before any network traffic starts.
		/// </summary>
		public async Task<LoadListModel> GetLoads(int centerId, int? ownerOperatorId)
		{
			try
			{				
				LoadListRequest req = new LoadListRequest
				{
					CenterId = centerId,
					OwnerOperatorId = ownerOperatorId,
					CurrentUser = Tools.UserInfo,
					CurrentLocation = await GetCurrentLocationInfo()
				};
				// This placeholder is replaced by the result of the first or second rest_client
				// call; the status check is reached only with one of those results.
				RestResponseModel respServices = new RestResponseModel();
				try
				{
					respServices = await Tools.rest_client(Tools.url_endpoint + "Load", "POST", req);				
				}				
				catch
				{
					//Try to do another way
					// Before the second attempt, the metadata is switched using this method's
					// name. A failure on the second attempt reaches the caller.
					Tools.SetAlternateMetaData("LoadService.GetLoads");
					respServices = await Tools.rest_client(Tools.url_endpoint + "Load", "POST", req);						
				}
					
				// Any status other than 200 ends in the fixed "Invalid Load" message, so text the
				// server put in the body is not passed on by this method.
				if (respServices.status_code == 200)
				{
					// Tools.deserialize_json parses the body; an exception thrown while parsing
					// also goes through the outer catch to the caller.
					return Tools.deserialize_json<LoadListModel>(respServices.response_body);
				}
				throw new Exception("Invalid Load");
				
			}
			catch (Exception ex)
			{
				// Rethrows the caught exception object. It may come from the location step, the
				// second post, parsing or the status check.
				throw ex;
			}
		}

		/// <summary>
		/// Fetches one load by its truck dispatch id. It uses the same retry and status rules as
		/// GetLoads, including the fixed "Invalid Load" message on any non-200 reply.
		/// </summary>
		public async Task<LoadDetailsModel> GetLoadDetails(int truckDispatchId)
		{
			try
			{				
				LoadDetailsRequest req = new LoadDetailsRequest
				{
					TruckDispatchId = truckDispatchId,
					CurrentUser = Tools.UserInfo,
					CurrentLocation = await GetCurrentLocationInfo()
				};				
				RestResponseModel respServices = new RestResponseModel();
				
				try
				{
					respServices = await Tools.rest_client(Tools.url_endpoint + "Load/GetLoadDetails", "POST", req);				
				}				
				catch
				{
					//Try to do another way
					Tools.SetAlternateMetaData("LoadService.GetLoadDetails");
					respServices = await Tools.rest_client(Tools.url_endpoint + "Load/GetLoadDetails", "POST", req);						
				}
				
				if (respServices.status_code == 200)
				{
					return Tools.deserialize_json<LoadDetailsModel>(respServices.response_body);
				}
				throw new Exception("Invalid Load");
							
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Asks the server to add a vehicle, given by VIN, to a load. The truck and dispatch ids
		/// are nullable and are copied into the request as given.
		/// </summary>
		public async Task<AddVehicleToLoadResponse> AddVehicleToLoad(string vin, int centerId, int? truckId, int? truckDispatchId, int modelTypeId, int dealerId)
		{
			try
			{				
				AddVehicleToLoadRequest req = new AddVehicleToLoadRequest
				{
					VIN = vin,
					CenterId = centerId,
					TruckId = truckId,
					TruckDispatchId = truckDispatchId,
					DealerId = dealerId,
					ModelTypeId = modelTypeId,
					CurrentUser = Tools.UserInfo,
					CurrentLocation = await GetCurrentLocationInfo()
				};					
				RestResponseModel respServices = new RestResponseModel();
				try
				{
					respServices = await Tools.rest_client(Tools.url_endpoint + "Load/AddVehicleToLoad", "POST", req);				
				}				
				catch
				{
					//Try to do another way
					Tools.SetAlternateMetaData("LoadService.AddVehicleToLoad");
					respServices = await Tools.rest_client(Tools.url_endpoint + "Load/AddVehicleToLoad", "POST", req);						
				}

				// There are three outcomes. A 200 reply returns the parsed response, and a 404
				// becomes the fixed VIN message. Every other status throws with the raw response
				// body as the message; for example, a 500 reply hands the server's text to the
				// caller.
				if(respServices.status_code == 200)
				{
					return Tools.deserialize_json<AddVehicleToLoadResponse>(respServices.response_body);
				}
				else if(respServices.status_code == 404)
				{
					throw new Exception("VIN not found in the database.");
				}
				else	
				{
					throw new Exception(respServices.response_body);
				}
				
							
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Sends a new dispatch status with its date and returns the load details parsed from the
		/// reply, so one round trip both changes the status and yields refreshed details.
		/// newStatusDate is passed as given, with no time-zone conversion here.
		/// </summary>
		public async Task<LoadDetailsModel> ChangeLoadStatus(int truckDispatchId, DateTime newStatusDate, TruckDispatchStatusType newTruckDispatchStatusType)
		{
			try
			{
				
				ChangeLoadStatusRequest req = new ChangeLoadStatusRequest
				{
					TruckDispatchId = truckDispatchId,
					NewStatusDate = newStatusDate,
					NewTruckDispatchStatusType = newTruckDispatchStatusType,
					CurrentUser = Tools.UserInfo,
					CurrentLocation = await GetCurrentLocationInfo()
				};				

				RestResponseModel respServices = new RestResponseModel();
				try
				{
					respServices = await Tools.rest_client(Tools.url_endpoint + "Load/ChangeLoadStatus", "POST", req);				
				}				
				catch
				{
					//Try to do another way
					Tools.SetAlternateMetaData("LoadService.ChangeLoadStatus");
					respServices = await Tools.rest_client(Tools.url_endpoint + "Load/ChangeLoadStatus", "POST", req);						
				}
				
				if (respServices.status_code == 200)
				{
					return Tools.deserialize_json<LoadDetailsModel>(respServices.response_body);
				}
				// Unlike GetLoadDetails, a non-200 reply here surfaces the server's response body
				// as the exception message.
				throw new Exception(respServices.response_body);
					
				
							
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Never throws, because any exception from the plugin is swallowed by the empty catch.
		/// Callers therefore always get a non-null GeoLocationInfo. If the failure comes after the
		/// flags are set, the availability flags may read true while the coordinates still hold
		/// their default values.
		/// </summary>
		public async Task<Models.Models.GeoLocationInfo> GetCurrentLocationInfo()
		{
			Models.Models.GeoLocationInfo currentLocation = new Models.Models.GeoLocationInfo();

			try
			{
                var locator = CrossGeolocator.Current;
                // When Current is null, nothing is filled in and the object is returned with all
                // defaults.
                if (locator != null)
                {
                   
                    currentLocation.IsGeolocationAvailable = locator.IsGeolocationAvailable;
                    currentLocation.IsGeolocationEnabled = locator.IsGeolocationEnabled;
                    currentLocation.SupportsHeading = (locator.SupportsHeading);                        

                    // A position is requested only when geolocation is both available and enabled;
                    // otherwise only the three capability values are filled.
                    if (currentLocation.IsGeolocationAvailable && currentLocation.IsGeolocationEnabled)
                    {
                        // Sets the desired accuracy to 500, which the Geolocator plugin reads as
                        // meters. The setting is made on the shared Current instance, so it stays
                        // for later users of that locator.
                        locator.DesiredAccuracy = 500;
                        // Passes 10000 as the timeout, in milliseconds for this int overload, and
                        // false for including heading. If this call throws, control goes to the
                        // empty catch and the coordinates stay at their defaults.
                        var position = await locator.GetPositionAsync(10000, null, false);
                        if (position != null)
                        {
                            currentLocation.Accuracy = position.Accuracy;
                            currentLocation.Altitude = position.Altitude;
                            currentLocation.AltitudeAccuracy = position.AltitudeAccuracy;
                            currentLocation.Latitude = position.Latitude;
                            currentLocation.Longitude = position.Longitude;
                            currentLocation.Speed = position.Speed;
                            currentLocation.Timestamp = position.Timestamp;
                                                       
                            // Heading is copied only when the locator reports heading support;
                            // otherwise it keeps its default value.
                            if (currentLocation.SupportsHeading)
                                currentLocation.Heading = position.Heading;                            
                        }
                    }

                }
            }
			catch
			{

			}

			return currentLocation;
		}

		/// <summary>
		/// Loads the lookup data for the add-vehicle page of a center. A non-200 reply throws with
		/// the server's body as the message.
		/// </summary>
		public async Task<Lookups> GetAddVehiclePageLookups(int centerId)
		{
			try
			{				
				AddVehiclePageLookupRequest req = new AddVehiclePageLookupRequest
				{
					CenterId = centerId,
					CurrentUser = Tools.UserInfo,
					CurrentLocation = await GetCurrentLocationInfo()
				};				
				RestResponseModel respServices = new RestResponseModel();
				try
				{
					respServices = await Tools.rest_client(Tools.url_endpoint + "Load/GetAddVehiclePageLookups", "POST", req);				
				}				
				catch
				{
					//Try to do another way
					Tools.SetAlternateMetaData("LoadService.GetAddVehiclePageLookups");
					respServices = await Tools.rest_client(Tools.url_endpoint + "Load/GetAddVehiclePageLookups", "POST", req);						
				}
				
				if (respServices.status_code == 200)
				{
					return Tools.deserialize_json<Lookups>(respServices.response_body);
				}
				throw new Exception(respServices.response_body);
				
							
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Returns true on a 200 reply and throws on anything else, so false is never returned. The
		/// response body is not read on success.
		/// </summary>
		public async Task<bool> RemoveVehicleFromLoad(int vehicleId, int truckDispatchId)
		{
			try
			{				
				RemoveVehicleFromLoadRequest req = new RemoveVehicleFromLoadRequest
				{
					TruckDispatchId = truckDispatchId,
					VehicleId = vehicleId,
					CurrentUser = Tools.UserInfo,
					CurrentLocation = await GetCurrentLocationInfo()
				};				
				RestResponseModel respServices = new RestResponseModel();
				try
				{
					respServices = await Tools.rest_client(Tools.url_endpoint + "Load/RemoveVehicleFromLoad", "POST", req);				
				}				
				catch
				{
					//Try to do another way
					Tools.SetAlternateMetaData("LoadService.RemoveVehicleFromLoad");
					respServices = await Tools.rest_client(Tools.url_endpoint + "Load/RemoveVehicleFromLoad", "POST", req);						
				}
				
				if (respServices.status_code == 200)
				{
					return true;
				}
				throw new Exception(respServices.response_body);
							
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Makes the same status change as ChangeLoadStatus but also sends the center id. The reply
		/// is parsed as a LoadListModel instead of load details.
		/// </summary>
		public async Task<LoadListModel> ChangeLoadStatusOnLoadList(int truckDispatchId, DateTime newStatusDate, TruckDispatchStatusType newTruckDispatchStatusType, int centerId)
		{
			try 
            {
                ChangeLoadStatusOnLoadListRequest req = new ChangeLoadStatusOnLoadListRequest
                {
                    TruckDispatchId = truckDispatchId,
                    NewStatusDate = newStatusDate,
                    NewTruckDispatchStatusType = newTruckDispatchStatusType,
                    CurrentUser = Tools.UserInfo,
                    CenterId = centerId,
                    CurrentLocation = await GetCurrentLocationInfo()
                };

                RestResponseModel respServices = new RestResponseModel();
                try
                {
					respServices = await Tools.rest_client(Tools.url_endpoint + "Load/ChangeLoadStatusOnLoadList", "POST", req);				
                }
                catch
                {
                    //Try to do another way
                    Tools.SetAlternateMetaData("LoadService.ChangeLoadStatusOnLoadList");
                    respServices = await Tools.rest_client(Tools.url_endpoint + "Load/ChangeLoadStatusOnLoadList", "POST", req);
                }

                if (respServices.status_code == 200)
                {
                    return Tools.deserialize_json<LoadListModel>(respServices.response_body);
                }
                throw new Exception(respServices.response_body);
            }
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Records a delivery. The vehicles are split into accepted and rejected lists, the two
		/// signatures and the dealer receipt are each wrapped as base64 images, and the cash and
		/// safe-place details go along with them. SignatureTypeId is always Dealer_Signature in
		/// this method.
		/// </summary>
		public async Task<bool> DeliverVehicles(int truckDispatchId, string mobileGroupByKey, List<LoadVehicleModel> vehicles, string acceptSig, string rejectSig, string signorName, string dealerDeliveryReceipt, bool isKeptCash, decimal keptCashAmount, bool isSafePlace, string safePlaceComments)
		{
			try 
			{				
				// Initializers run in order, so a null vehicles list makes Where throw before the
				// location lookup or any post happens. The split uses IsAccepted == true and ==
				// false; for example, vehicles flagged true, false and true give two accepted and
				// one rejected.
				DeliverVehiclesRequest req = new DeliverVehiclesRequest
				{
					TruckDispatchId = truckDispatchId,                    
					AcceptedVINs = vehicles.Where(x=>x.IsAccepted==true).ToList(),
					RejectedVINs = vehicles.Where(x => x.IsAccepted == false).ToList(),
					AcceptSignature = new Image64 { base64 = acceptSig },
					RejectSignature = new Image64() { base64 = rejectSig },
					DealerDeliveryReceipt = new Image64() { base64 = dealerDeliveryReceipt },
					SignatureTypeId = SignatureTypes.Dealer_Signature,
                    SignorName = signorName,
					MobileGroupByKey = mobileGroupByKey,
					KeptCashAmount = keptCashAmount,
					IsKeptCash = isKeptCash,
					IsSafePlace = isSafePlace,
					SafePlaceComments = safePlaceComments,
					CurrentUser = Tools.UserInfo,
					CurrentLocation = await GetCurrentLocationInfo()
				};
				RestResponseModel respServices = new RestResponseModel();

				try
				{
					respServices = await Tools.rest_client(Tools.url_endpoint + "Load/DeliverVehicles", "POST", req);				
				}
				catch
				{
						//Try to do another way
						Tools.SetAlternateMetaData("LoadService.DeliverVehicles");
						respServices = await Tools.rest_client(Tools.url_endpoint + "Load/DeliverVehicles", "POST", req);						
				}
				
				if (respServices.status_code == 200)
				{
					// Every backslash is removed from the body before it is parsed as a bool, and
					// the parsed value is returned. Among the boolean methods here, this is the
					// only one whose result comes from the server's body, so it can return false.
					return Tools.deserialize_json<bool>(respServices.response_body.Replace("\\", ""));
				}
				throw new Exception(respServices.response_body);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Fetches inspection choices for one vehicle. The metadata label used before the retry
		/// names the endpoint, GetInspectionPageLookups, rather than this method.
		/// </summary>
		public async Task<InspectionPageLookupResponse> GetInspectionOptions(int vehicleId)
		{
			try
			{				
				InspectionPageLookupRequest req = new InspectionPageLookupRequest
				{
					VehicleId = vehicleId,
					CurrentUser = Tools.UserInfo,
					CurrentLocation = await GetCurrentLocationInfo()
				};				
				RestResponseModel respServices = new RestResponseModel();
				try
				{
					respServices = await Tools.rest_client(Tools.url_endpoint + "Load/GetInspectionPageLookups", "POST", req);				
				}				
				catch
				{
						//Try to do another way
						Tools.SetAlternateMetaData("LoadService.GetInspectionPageLookups");
						respServices = await Tools.rest_client(Tools.url_endpoint + "Load/GetInspectionPageLookups", "POST", req);						
				}
				
				if (respServices.status_code == 200)
				{
					return Tools.deserialize_json<InspectionPageLookupResponse>(respServices.response_body);
				}
				throw new Exception(respServices.response_body);
				
							
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Saves the given inspection list for a vehicle exactly as passed and returns true on
		/// success without reading the reply. The retry label names the endpoint,
		/// SaveVehicleInspections, rather than this method.
		/// </summary>
		public async Task<bool> SubmitInspections(int vehicleId, List<InspectionModel> inspections)
		{
			try
			{				
				SaveVehicleInspectionsRequest req = new SaveVehicleInspectionsRequest
				{
					VehicleId = vehicleId,
					VehicleInspections = inspections,
					CurrentUser = Tools.UserInfo,
					CurrentLocation = await GetCurrentLocationInfo()
				};				
				RestResponseModel respServices = new RestResponseModel();
				try
				{
					respServices = await Tools.rest_client(Tools.url_endpoint + "Load/SaveVehicleInspections", "POST", req);				
				}				
				catch
				{
					//Try to do another way
					Tools.SetAlternateMetaData("LoadService.SaveVehicleInspections");
					respServices = await Tools.rest_client(Tools.url_endpoint + "Load/SaveVehicleInspections", "POST", req);						
				}
				if (respServices.status_code == 200)
				{
					return true;
				}
				throw new Exception(respServices.response_body);
							
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Requests damage counts for a load, narrowed by mobileGroupByKey. DeliverVehicles and
		/// GetDamageListByLoadByDealer send the same key.
		/// </summary>
		public async Task<InspectionDamageCountResponse> GetInspectionDamageCount(int truckDispatchId, string mobileGroupByKey)
		{
			try 
			{				
				InspectionDamageCountRequest req = new InspectionDamageCountRequest
				{					
					TruckDispatchId = truckDispatchId,
					MobileGroupByKey = mobileGroupByKey,
					CurrentUser = Tools.UserInfo,
					CurrentLocation = await GetCurrentLocationInfo()
				};				
				RestResponseModel respServices = new RestResponseModel();
				try
				{
					respServices = await Tools.rest_client(Tools.url_endpoint + "Load/GetInspectionDamageCount", "POST", req);				
				}				
				catch
				{
					//Try to do another way
					Tools.SetAlternateMetaData("LoadService.GetInspectionDamageCount");
					respServices = await Tools.rest_client(Tools.url_endpoint + "Load/GetInspectionDamageCount", "POST", req);						
				}
				
				if (respServices.status_code == 200)
				{
					return Tools.deserialize_json<InspectionDamageCountResponse>(respServices.response_body);
				}
				throw new Exception(respServices.response_body);
						
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Requests that the damage report be sent. emailAddressList is one string passed through
		/// unchanged; no splitting or checking of addresses happens here.
		/// </summary>
		public async Task<bool> SendInspectionDamageReport(int truckDispatchId, string mobileGroupByKey, string emailAddressList)
		{
			try
			{				
				SendInspectionDamageReportRequest req = new SendInspectionDamageReportRequest
				{
					MobileGroupByKey = mobileGroupByKey,
					TruckDispatchId = truckDispatchId,
					EmailAddressList = emailAddressList,
					CurrentUser = Tools.UserInfo,
					CurrentLocation = await GetCurrentLocationInfo()
				};				

				RestResponseModel respServices = new RestResponseModel();
				try
				{
					respServices = await Tools.rest_client(Tools.url_endpoint + "Load/SendInspectionDamageReport", "POST", req);				
				}				
				catch
				{
					//Try to do another way
					Tools.SetAlternateMetaData("LoadService.SendInspectionDamageReport");
					respServices = await Tools.rest_client(Tools.url_endpoint + "Load/SendInspectionDamageReport", "POST", req);						
				}
				
				if (respServices.status_code == 200)
				{
					return true;
				}
				throw new Exception(respServices.response_body);
							
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Sends the dealer model whole. It returns true on 200 and otherwise throws with the
		/// response body.
		/// </summary>
		public async Task<bool> SaveDealerDetailInfo(LoadDealerModel dealer)
		{
			try
			{				
				SaveDealerDetailInfoRequest req = new SaveDealerDetailInfoRequest
				{
					Dealer = dealer,
					CurrentUser = Tools.UserInfo,
					CurrentLocation = await GetCurrentLocationInfo()
				};				
				RestResponseModel respServices = new RestResponseModel();
				try
				{
					respServices = await Tools.rest_client(Tools.url_endpoint + "Load/SaveDealerDetailInfo", "POST", req);				
				}				
				catch
				{
						//Try to do another way
						Tools.SetAlternateMetaData("LoadService.SaveDealerDetailInfo");
						respServices = await Tools.rest_client(Tools.url_endpoint + "Load/SaveDealerDetailInfo", "POST", req);						
				}
				
				if (respServices.status_code == 200)
				{
					return true;
				}
				throw new Exception(respServices.response_body);
							
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Posts only the user and the current location. If the location lookup failed, the request
		/// still goes out carrying the default location object.
		/// </summary>
		public async Task<bool> SendGPRSLocationInfo()
		{
			try 
			{				
				GPRSRequest req = new GPRSRequest
				{
					CurrentUser = Tools.UserInfo,
					CurrentLocation = await GetCurrentLocationInfo()
				};				
				RestResponseModel respServices = new RestResponseModel();
				try
				{
					respServices = await Tools.rest_client(Tools.url_endpoint + "Load/SendGPRSLocationInfo", "POST", req);				
				}				
				catch
				{
					//Try to do another way
					Tools.SetAlternateMetaData("LoadService.SendGPRSLocationInfo");
					respServices = await Tools.rest_client(Tools.url_endpoint + "Load/SendGPRSLocationInfo", "POST", req);						
				}
				
				if (respServices.status_code == 200)
				{
					return true;
				}
				throw new Exception(respServices.response_body);
							
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Declared async void, so callers cannot await it or learn its outcome. Every exception
		/// from SendGPRSLocationInfo, including a failed second post, is caught here, so none
		/// escapes this fire-and-forget call.
		/// </summary>
		public async void SendWhereIamNow()
        {
            try
            {
                await SendGPRSLocationInfo();
            }
            catch 
            {             
            }
            
        }

		/// <summary>
		/// No location is gathered for this request, so it never waits on GPS. A null sigModel
		/// throws before any network call is made.
		/// </summary>
		public async Task<bool> SaveGateSignature(DamageSignatureModel sigModel, string imageData)
		{
			try 
			{
				// Writes imageData into the caller's sigModel, so the passed object is changed
				// even if the post later fails.
				sigModel.DocumentImage = new Image64() { base64 = imageData };
				SaveGateSignatureRequest req = new SaveGateSignatureRequest
				{
					GateSignature = sigModel,
					CurrentUser = Tools.UserInfo
				};
				RestResponseModel respServices = new RestResponseModel();
				try
				{
					respServices = await Tools.rest_client(Tools.url_endpoint + "Load/SaveGateSignature", "POST", req);				
				}				
				catch
				{
						//Try to do another way
						Tools.SetAlternateMetaData("LoadService.SaveGateSignature");
						respServices = await Tools.rest_client(Tools.url_endpoint + "Load/SaveGateSignature", "POST", req);						
				}
				
				if (respServices.status_code == 200)
				{
					return true;
				}
				throw new Exception(respServices.response_body);
							
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Fetches the damage list for one load, narrowed to the given group key.
		/// </summary>
		public async Task<DamageListResponse> GetDamageListByLoadByDealer(int truckDispatchId, string mobileGroupByKey)
		{
			try 
			{
				DamageListRequest req = new DamageListRequest
				{
					TruckDispatchId = truckDispatchId,
					MobileGroupByKey = mobileGroupByKey,
					CurrentUser = Tools.UserInfo,
					CurrentLocation = await GetCurrentLocationInfo()
				};				
				RestResponseModel respServices = new RestResponseModel();
				try
				{
					respServices = await Tools.rest_client(Tools.url_endpoint + "Load/GetDamageListByLoadByDealer", "POST", req);				
				}				
				catch
				{
						//Try to do another way
						Tools.SetAlternateMetaData("LoadService.GetDamageListByLoadByDealer");
						respServices = await Tools.rest_client(Tools.url_endpoint + "Load/GetDamageListByLoadByDealer", "POST", req);						
				}


				if (respServices.status_code == 200)
				{
					return Tools.deserialize_json<DamageListResponse>(respServices.response_body);
				}
				throw new Exception(respServices.response_body);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			
		}

		/// <summary>
		/// Uses the same request type as GetDamageListByLoadByDealer but posts to a different
		/// endpoint. MobileGroupByKey is set to an empty string instead of a caller value.
		/// </summary>
		public async Task<DamageListResponse> GetDamageListByLoad(int truckDispatchId)
		{
			try 
			{
				DamageListRequest req = new DamageListRequest
				{
					TruckDispatchId = truckDispatchId,
					MobileGroupByKey = "",
					CurrentUser = Tools.UserInfo,
					CurrentLocation = await GetCurrentLocationInfo()
				};			
				RestResponseModel respServices = new RestResponseModel();
				try
				{
					respServices = await Tools.rest_client(Tools.url_endpoint + "Load/GetDamageListByLoad", "POST", req);				
				}				
				catch
				{
						//Try to do another way
						Tools.SetAlternateMetaData("LoadService.GetDamageListByLoad");
						respServices = await Tools.rest_client(Tools.url_endpoint + "Load/GetDamageListByLoad", "POST", req);						
				}

				if (respServices.status_code == 200)
				{
					return Tools.deserialize_json<DamageListResponse>(respServices.response_body);
				}
				throw new Exception(respServices.response_body);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
	}
}
