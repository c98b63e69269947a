/*
 * Posts text to a speech-synthesis script under ISM_TTS_URL. It returns the address where the
 * resulting wav file is expected, built from the same timestamp that is sent as the count field,
 * or "fails" if the guarded request throws.
 */
using System.Net;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Web;
using System;
namespace RestClient_IsmLite
{
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class TTS
	{
		private string uri ="";		
		private string baseUri;
		public TTS()
		{
			baseUri = Environment.GetEnvironmentVariable("ISM_TTS_URL") ?? "http://10.210.0.188";
		}
		public string synthesizeTTS(string strinputstr, string strinputlang)
		{
			uri = baseUri + "/tts1/festival_cs_plugin.php";

			// Double quotes are backslash-escaped before the whole text is UrlEncoded.
			strinputstr = strinputstr.Replace("\"", "\\\"");
			string strInputSpeed = "normal";
			// This is fourteen digits, from year through second, and the same value names the
			// returned wav file.
			string strInputCount = DateTime.Now.ToString("yyyyMMddHHmmss");
			string postData = "Languages=" + strinputlang + "&voice=voice1&ex=execute&op=" + HttpUtility.UrlEncode(strinputstr) + "&count="
				+ strInputCount + "&speed=" + strInputSpeed;

			HttpWebRequest httpWebRequest = WebRequest.Create(new Uri(uri)) as HttpWebRequest;
			httpWebRequest.Method = "POST";
			httpWebRequest.ContentType = "application/x-www-form-urlencoded";
			byte[] postBytes = Encoding.UTF8.GetBytes(postData);
			httpWebRequest.ContentLength = postBytes.Length;
			using (Stream requestStream = httpWebRequest.GetRequestStream())
			{
				requestStream.Write(postBytes, 0, postBytes.Length);
			}
			// This call sits outside the try, so its exceptions reach the caller instead of
			// producing "fails".
			HttpWebResponse httpResponse = httpWebRequest.GetResponse() as HttpWebResponse;

			try
			{
				ServicePointManager.Expect100Continue = false;
				using (HttpWebResponse response = httpWebRequest.GetResponse() as HttpWebResponse)
				{
					string output = (new StreamReader(response.GetResponseStream())).ReadToEnd();
				
					// The path is built from baseUri and the timestamp rather than taken from the
					// response text.
					string filePath = baseUri + "/tts1/wav_output/fest_out" + strInputCount + ".wav";
					return filePath;

				}

			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
				return "fails";
			}
		}
	}
}
