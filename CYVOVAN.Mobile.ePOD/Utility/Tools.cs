/*
 * Holds app-wide static state and helpers: a JSON-over-HTTP client, JSON helpers, a one-slot
 * object handoff between pages and the current fragment reference. rest_client serializes the body
 * with serialize_json, sends it and wraps the raw reply in a RestResponseModel.
 * SetAlternateMetaData fetches server metadata in the background and may replace url_endpoint.
 * Every field is static, so all pages share and overwrite the same values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using CYVOVAN.Mobile.ePOD.ViewModels.Base;
using CYVOVAN.Mobile.Models;
using CYVOVAN.Mobile.Models.Responses;

namespace CYVOVAN.Mobile.ePOD.Utility 
{
	public class Tools 
	{
		public static BaseViewModel CurrentFragment { get; set; }
		public static BaseViewModel CurrentParent { get; set; }
		public static string encoding = "application/json";
		public static bool rest_enumerate = true;
    public static string failover_url_endpoint = "http://203.0.113.10/EPOD_Failover/API/";
    public static string url_endpoint = "https://dispatch.example/MobileWebService/API/";

		public static MobileUserModel UserInfo;
		/// <summary>
		/// Single slot shared by SetStoredObject and GetStoredObject, holding at most one object at
		/// a time.
		/// </summary>
		public static object xferObject;
		public static bool IsTraining = false;
		public static string PINCode = string.Empty;
		public static List<InspectionModel> CurrentDamageList { get; set; }
		public static int SavedDealerId;
		public static bool ViewedNotificationsInSession = false;
		public static int VINToRemoveVehicleId;

		/// <summary>
		/// Returns null for a null, empty or unsupported method, or when the body cannot be
		/// serialized. Matching is case-sensitive, so "get" is rejected. A non-success status does
		/// not throw; the status code is returned for the caller to check. Each call builds and
		/// disposes its own HttpClient with a 60-second timeout.
		/// </summary>
		public static async Task<RestResponseModel> rest_client(
			string url,
			string method,
			object body) {
			if (string_null (method)) {
				return null;
			}

			if (string.Compare (method, "GET") != 0 &&
				string.Compare (method, "POST") != 0 &&
				string.Compare (method, "PUT") != 0 &&
				string.Compare (method, "DELETE") != 0) {
				return null;
			}

			HttpClient client = new HttpClient ();
			client.Timeout = System.TimeSpan.FromMilliseconds (60000); 
			var json_string = "";
			var parameters = "";
			StringContent content = null;
			var resp = new RestResponseModel ();

      client.CancelPendingRequests ();

      if (string.Compare (method, "PUT") == 0 ||
        string.Compare (method, "POST") == 0 ||
        string.Compare (method, "DELETE") == 0 ) 
      {
        try
        {
          if (body != null)
          {
            // Only PUT, POST and DELETE send a body. Newlines are stripped from the JSON, and a
            // null body leaves an empty content string.
            parameters = serialize_json(body).Replace("\n", "");
          }
        }
        catch(Exception e)
        {
          return null;
        }
      }

      HttpResponseMessage response;
      try
      {
        switch(method)
        {
          case "GET":            
            response = await client.GetAsync (url);
            break;

          case "POST":              
           content = new StringContent (parameters, Encoding.UTF8, encoding);
           client.DefaultRequestHeaders.Accept.Add (new MediaTypeWithQualityHeaderValue (encoding));
           response = await client.PostAsync (url, content);
            break;

          case "PUT":
            content = new StringContent (parameters, Encoding.UTF8, encoding);
            client.DefaultRequestHeaders.Accept.Add (new MediaTypeWithQualityHeaderValue (encoding));
            response = await client.PutAsync (url, content);
            break;

          case "DELETE":
              content = new StringContent (parameters, Encoding.UTF8, encoding);
              client.DefaultRequestHeaders.Accept.Add (new MediaTypeWithQualityHeaderValue (encoding));
              response = await client.SendAsync (new HttpRequestMessage (HttpMethod.Delete, url) { Content = content });
              break;

          default: 
            return null;
        }
      }
      catch (Exception httpClientRequestException)
      {
        client.Dispose ();
        // A timeout surfaces as TaskCanceledException and is replaced by a message-only exception;
        // other errors propagate.
        if (httpClientRequestException.GetType() == typeof(TaskCanceledException)) 
        {            
          throw new Exception("Could not connect to the server. Attempt Timed Out");
        }
        else 
        {
          throw httpClientRequestException;
        }
        
      }

      // The body is read whatever the status. content_length is its character count, and
      // content_type is always the request encoding rather than the reply's header.
      json_string = await response.Content.ReadAsStringAsync();
      
      if (!string_null(json_string)) {
        resp.content_length = json_string.Length;
      } else {
        resp.content_length = 0;
      }

      resp.content_type = encoding;
      resp.response_body = json_string;
      resp.status_code = (int)response.StatusCode;

      client.Dispose ();
			return resp;
		}

    /// <summary>
    /// Takes in your dates and change the format 
    /// Use this instead of F, using F has bugs  IOS converts 12 Hour to 24. 
    /// </summary>
    /// <returns>formatted date</returns>
    /// <param name="date">Date.</param>
    /// <param name="format">Format. of type DateFormat static class under utility</param>
    public static string changeDateFormat(String date, string format) {
      // Parses with the current culture, so an unparsable string throws FormatException.
      return Convert.ToDateTime(date).ToString(format);
    }

		/// <summary>
		/// Produces compact JSON with null properties written as null. Any failure is rethrown as a
		/// plain Exception without the original attached.
		/// </summary>
		public static string serialize_json (Object obj) {
			try {
				return JsonConvert.SerializeObject (obj, Newtonsoft.Json.Formatting.None, new JsonSerializerSettings () {
					NullValueHandling = NullValueHandling.Include
				});
			} catch (Exception ex) {
				throw new System.Exception ();
			}
		}

		/// <summary>
		/// True for null or empty text; whitespace-only text counts as non-empty.
		/// </summary>
		public static bool string_null (string str) {
			try {	
				if (str == null) {
					return true;
				}
				if (string.Compare (str, null) == 0) {
					return true;
				}
				if (string.Compare (str, "") == 0) {
					return true;
				}
				if (string.Compare (str, string.Empty) == 0) {
					return true;
				}
				if (str.Length < 1) {
					return true;
				}
				return false;
			} catch (Exception ex) {
				return true;
			}
		}

		/// <summary>
		/// Null or empty input and any parse failure both end in a plain Exception without the
		/// original attached.
		/// </summary>
		public static T deserialize_json<T>(String json_string) {
			try {
				if (string_null (json_string)) {
					throw new System.Exception ();
				}

				return JsonConvert.DeserializeObject<T> (json_string);
			} catch (Exception ex) {
				throw new Exception ();
			}
		}

		//Below two methods used to transfer the objects between classes. used in CameraPage and ImagePage
		public static Obj GetStoredObject<Obj> () where Obj : class {
			var obj = xferObject as Obj;
			xferObject = null;
			return obj;
		}

		/// <summary>
		/// Replaces the slot and returns the previous occupant.
		/// </summary>
		public static object SetStoredObject<Obj> (Obj storeMe) where Obj : class {
			var temp = xferObject;
			xferObject = storeMe;
			return temp;
		}

		public static T GetCurrentFragment<T>() where T : class {
			return CurrentFragment as T;
		}

    /// <summary>
    /// Runs as async void, so callers cannot await it or see failures. A null response, a null
    /// metadata list or any lookup error is swallowed, and url_endpoint then stays unchanged. Only
    /// the first entry of type ALT_SERVICE_URL is used.
    /// </summary>
    public static async void SetAlternateServiceURL(string message)
    {
      try
      {

        var serviceUrl = (await GetAlternateMetaData(message)).MetaDatas.FirstOrDefault(x => x.MetaDataTypeId == (int)MetaDataType.ALT_SERVICE_URL);
        if (serviceUrl != null)
        {
          url_endpoint = serviceUrl.MetaDataValue;        
        }
      }
      catch
      {
        return;
      }     

    }
    private static async Task<CYVOVAN.Mobile.Models.Responses.GetMetaDataResponse> GetAlternateMetaData(string message)
    {
      try
      {
        // Uses a fresh LoginService rather than the one BaseViewModel resolves.
        CYVOVAN.Mobile.ePOD.Services.LoginService service = new Services.LoginService();
		return await service.GetMetaData(message);
      }
      catch (Exception e)
      {
        throw e;
      }
    }
    public static void SetAlternateMetaData(string message)
    {
      try{
      // Returns as soon as the lookup first awaits, so url_endpoint may change later; this catch
      // sees only synchronous failures.
      SetAlternateServiceURL(message);
      }
      catch
      {
        return;
      }
    }
	}
}
