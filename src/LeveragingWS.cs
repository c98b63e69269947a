/*
 * Sends form-encoded POST requests to three endpoints under a base address read from the
 * ISM_LEVERAGE_URL environment variable, and returns each raw response body as a string. Every
 * public method rewrites the shared uri field, encodes its parallel name and value arrays into one
 * body, writes it, then reads the reply. Only failures while reading the response are caught; they
 * are printed and become a null return. Errors while creating the request or writing the body
 * reach the caller.
 */
using System.Net;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Web;
using System;


namespace RestClient_IsmLite
{
	/// <summary>
	/// AutoDual exposes the class and its public methods to COM clients through a generated dual
	/// interface.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class LeveragingWS
	{
		/// <summary>
		/// Each call overwrites this with its own endpoint, so it only holds the last address used.
		/// </summary>
		private string uri = "";
		private string baseUri;
				
		public LeveragingWS()
		{
			baseUri = Environment.GetEnvironmentVariable("ISM_LEVERAGE_URL") ?? "https://leverage.example";
			}

		/// <summary>
		/// paramVal must have at least as many entries as paramName, because the loop runs to
		/// paramName.Length and indexes both arrays.
		/// </summary>
		public string GetMultiSuggestionFromMTSystem(string[] paramName, string[] paramVal)
		{
		uri = baseUri + "/api/wrapper/GetAlternativeTranslations";
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(uri));
			 // SecurityProtocol is process-wide, so this also applies to later connections made
			 // anywhere in the process.
			 ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
			request.Method = "POST";
			request.ContentType = "application/x-www-form-urlencoded";
			StringBuilder data = new StringBuilder(); 
		
			// Names are appended as given, values are UrlEncoded, and each pair ends with an
			// ampersand; names ["a","q"] with values ["1","x y"] give "a=1&q=x+y&". Empty arrays
			// send an empty body.
			for(int j=0;j<paramName.Length;j++)
						{						     
							data.Append(paramName[j]);
							data.Append("=");
							 data.Append(HttpUtility.UrlEncode(paramVal[j])); 						
							 data.Append("&"); 						      
						}
			byte[] postBytes = Encoding.UTF8.GetBytes(data.ToString());
			request.ContentLength = postBytes.Length;
			// The body is written before the try, so a failure here propagates instead of
			// producing null.
			using (Stream requestStream = request.GetRequestStream())
			{
				requestStream.Write(postBytes, 0, postBytes.Length);
			}

			string responseString = null;
		
			try
			{
				ServicePointManager.Expect100Continue = false;
				using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
				{
					responseString = (new StreamReader(response.GetResponseStream())).ReadToEnd();
				}
				
			}
			catch(Exception e)
			{
				  // The error is only written to the console, and the method then returns the null
				  // set above.
				  Console.WriteLine(e.Message);
			}

			return responseString;
		}
		public string GetMultiSuggestion(string[] paramName, string[] paramVal)
		{
		   // Unlike the other two methods, this one leaves ServicePointManager.SecurityProtocol
		   // unchanged.
		   uri = baseUri + "/api/Leveraging/GetSuggestion";
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(uri));
			
			request.Method = "POST";
			request.ContentType = "application/x-www-form-urlencoded";
			StringBuilder data = new StringBuilder(); 

			for(int j=0;j<paramName.Length;j++)
						{						     
							data.Append(paramName[j]);
							data.Append("=");
							 data.Append(HttpUtility.UrlEncode(paramVal[j])); 						
							 data.Append("&"); 						      
						}

			byte[] postBytes = Encoding.UTF8.GetBytes(data.ToString());
			request.ContentLength = postBytes.Length;
			using (Stream requestStream = request.GetRequestStream())
			{
				requestStream.Write(postBytes, 0, postBytes.Length);
			}

			string responseString = null;

			try
			{
				ServicePointManager.Expect100Continue = false;
				using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
				{
					responseString = (new StreamReader(response.GetResponseStream())).ReadToEnd();
				}
				
			}
			catch(Exception e)
			{
				  Console.WriteLine(e.Message);
			}

			return responseString;
		}


        public string GetSuggestion(string[] paramName, string[] paramVal)
		{
		uri = baseUri + "/api/Leveraging/GetLeverage";
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(uri));
			  ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12; 
			request.Method = "POST";
			request.ContentType = "application/x-www-form-urlencoded"; 
			StringBuilder data = new StringBuilder(); 
			 	for(int j=0;j<paramName.Length;j++)
						{						     
						 data.Append(paramName[j]);
						 data.Append("=");
						 data.Append(HttpUtility.UrlEncode(paramVal[j])); 						
						 data.Append("&"); 						      
						}
			byte[] postBytes = Encoding.UTF8.GetBytes(data.ToString());
			request.ContentLength = postBytes.Length; 
			ServicePointManager.Expect100Continue = false;
			using (Stream requestStream = request.GetRequestStream())
			{
				requestStream.Write(postBytes, 0, postBytes.Length); 
			} 
			string responseString = null; 
			try
			{
			ServicePointManager.Expect100Continue = false;
				using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
				{
				responseString = (new StreamReader(response.GetResponseStream())).ReadToEnd();
				}
				
			}
			catch(Exception e)
			{
				   Console.WriteLine(e.Message);
			}

			return responseString; 
		}

	}

}
