/*
 * Queries a service whose base address comes from ISM_SERVICE_URL using GET requests, and most
 * calls send the value of FingerPrint.Value() as uuid. Each method stores its request in the
 * shared request field. Four methods read the whole body, split it on JSON punctuation and
 * backslashes, and take the token at index 5 as the answer. Three of them parse that token as a
 * boolean. CheckForServerStatus only checks that the base address answers.
 */
using System;
using System.Net;
namespace RestClient_IsmLite
{
	public class RestClient
	{
		/// <summary>
		/// Every call replaces this, so it holds only the most recent request.
		/// </summary>
		HttpWebRequest request;
		private static string uri = "http://www.product-home.example";
		private static string myRequestData = string.Empty;
		static void Main(string[] args)
		{
		}
		private const string URL_PREFIX = "http://10.208.10.117:8090/";
		private string urlAddress;
		public RestClient()
		{
			urlAddress = Environment.GetEnvironmentVariable("ISM_SERVICE_URL") ?? "http://service-host.example/ismtest/ism.Service1.svc/";
		}


		public string GenerateUserID()
		{
		   return FingerPrint.Value();
		}
		public string CallTranslateofLeveragingService(string langMn, string inputString, string outputLocale)
		{
			string sResponse = "";
			// For a body such as {"d":"true"}, splitting gives "", "", "d", "", "", "true", "",
			// "", so index 5 holds the value.
			char[] splitchar ={ ':', ',', '"', '{', '}','\\'}; 
			string[] arrResponse=null;
			// Only inputString is escaped; langMn and outputLocale go into the query as given,
			// while input_locale and delimiter are fixed.
			request = WebRequest.Create(urlAddress + "CallTranslateofLeveragingService?uuid=" + GenerateUserID() +  "&serviceName=Isuggest&lang=" + langMn + "&input=" + Uri.EscapeDataString(inputString) + "&input_locale=eng"+"&Target_locale="+ outputLocale+"&delimiter=^") as HttpWebRequest;
			using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
			{
				sResponse = (new System.IO.StreamReader(response.GetResponseStream())).ReadToEnd();
			}
			if (sResponse != "")
			{
				 arrResponse = sResponse.Split(splitchar);
			}
			
			// An empty body leaves arrResponse null, and fewer than six tokens leave index 5 out
			// of range; in both cases this line throws.
			return arrResponse[5];
		}

		public bool CheckForUpdates()
		{
			string sResponse = "";
			char[] splitchar ={ ':', ',', '"', '{', '}', '\\' };
			string[] arrResponse = null;
			request = WebRequest.Create(urlAddress + "CheckforUpdates?uuid=" + GenerateUserID()) as HttpWebRequest;
			using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
			{
				sResponse = (new System.IO.StreamReader(response.GetResponseStream())).ReadToEnd();
			}
			if (sResponse != "")
			{
				arrResponse = sResponse.Split(splitchar);
			}

			// bool.Parse accepts true or false in any letter case and throws FormatException for
			// any other token.
			return bool.Parse(arrResponse[5]);
		}

		public bool IsValid(string serviceName,string langMn)
		{
			string sResponse = "";
			char[] splitchar ={ ':', ',', '"', '{', '}', '\\' };
			string[] arrResponse = null;
			
			request = WebRequest.Create(urlAddress + "IsValid?serviceName=" + serviceName + "&lang=" + langMn + "&uuid=" + GenerateUserID()) as HttpWebRequest;
			using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
			{
				sResponse = (new System.IO.StreamReader(response.GetResponseStream())).ReadToEnd();
			}
			if (sResponse != "")
			{
				arrResponse = sResponse.Split(splitchar);
			}
			
			return bool.Parse(arrResponse[5]);
		}

		public bool IsRegister()
		{
			string sResponse = "";
			char[] splitchar ={ ':', ',', '"', '{', '}', '\\' };
			string[] arrResponse = null;
			request = WebRequest.Create(urlAddress + "IsRegistered?uuid=" + GenerateUserID()) as HttpWebRequest;
			using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
			{
				sResponse = (new System.IO.StreamReader(response.GetResponseStream())).ReadToEnd();
			}
			if (sResponse != "")
			{
				arrResponse = sResponse.Split(splitchar);
			}

			return bool.Parse(arrResponse[5]);
		}
		public bool CheckForServerStatus()
		{
			request = WebRequest.Create(urlAddress) as HttpWebRequest;
			// GetResponse throws WebException both for an unreachable host and for an HTTP error
			// status, so both give false; other exception types propagate.
			try { request.GetResponse().Dispose(); }
			 catch (WebException)
			{
				return false;
			}
			
			
			return true;
		}
	}
}
