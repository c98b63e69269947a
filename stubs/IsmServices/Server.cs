// A stand-in for the ISM Lite servers, not the servers: the leveraging and machine-translation API,
// the ISM service and the Festival speech server on one HttpListener. It translates nothing (it answers
// with the text it got), refuses every licence and registration check, knows of no newer version,
// and speaks with espeak-ng in place of Festival.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
namespace IsmServices
{
	public class Server
	{
		private const string Service = "/ismtest/ism.Service1.svc/";
		private const string WavOutput = "/tts1/wav_output/";
		private const string JsonType = "application/json; charset=utf-8";
		private static readonly string wavFolder = Directory.CreateTempSubdirectory("IsmServices").FullName;
		private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		static void Main(string[] args)
		{
			string prefix = "http://127.0.0.1:" + (args.Length > 0 ? args[0] : "8090") + "/";
			Start(prefix);
			Console.WriteLine("ISM stand-in listening on " + prefix);
			Thread.Sleep(Timeout.Infinite);
		}

		public static HttpListener Start(string prefix)
		{
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add(prefix);
			listener.Start();
			Task.Run(() =>
			{
				while (listener.IsListening)
				{
					HttpListenerContext context = listener.GetContext();
					try
					{
						Answer(context.Request, context.Response);
					}
					catch (Exception e)
					{
						Console.WriteLine(e.Message);
						context.Response.StatusCode = 500;
					}
					context.Response.Close();
				}
			});
			return listener;
		}

		private static void Answer(HttpListenerRequest request, HttpListenerResponse response)
		{
			string path = request.Url.AbsolutePath;
			NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd());
			switch (request.HttpMethod + " " + path)
			{
				case "POST /api/wrapper/GetAlternativeTranslations":
				case "POST /api/Leveraging/GetSuggestion":
				case "POST /api/Leveraging/GetLeverage":
					Dictionary<string, string> fields = new Dictionary<string, string>();
					foreach (string name in form.AllKeys)
					{
						if (name != null)
						{
							fields[name] = form[name];
						}
					}
					Write(response, JsonType, Json(fields));
					break;
				case "GET " + Service:
					Write(response, "text/html; charset=utf-8", Encoding.UTF8.GetBytes("<html><body>ISM service</body></html>"));
					break;
				case "GET " + Service + "CallTranslateofLeveragingService":
					if (request.QueryString["serviceName"] != "Isuggest" || request.QueryString["input_locale"] == null)
					{
						response.StatusCode = 400;
						break;
					}
					Write(response, JsonType, Json(new Dictionary<string, string> { ["CallTranslateofLeveragingServiceResult"] = request.QueryString["input"] }));
					break;
				case "GET " + Service + "CheckforUpdates":
				case "GET " + Service + "IsValid":
				case "GET " + Service + "IsRegistered":
					Write(response, JsonType, Json(new Dictionary<string, string> { [path.Substring(Service.Length) + "Result"] = "false" }));
					break;
				case "POST /tts1/festival_cs_plugin.php":
					Process espeak = Process.Start(new ProcessStartInfo("espeak-ng", new[] { "-v", form["Languages"], "--stdin", "-w", WavFile("fest_out" + form["count"] + ".wav") }) { RedirectStandardInput = true });
					espeak.StandardInput.Write(form["op"]);
					espeak.StandardInput.Close();
					espeak.WaitForExit();
					response.StatusCode = espeak.ExitCode == 0 ? 200 : 500;
					break;
				default:
					string wav = WavFile(path);
					if (request.HttpMethod == "GET" && path.StartsWith(WavOutput) && File.Exists(wav))
					{
						Write(response, "audio/wav", File.ReadAllBytes(wav));
					}
					else
					{
						response.StatusCode = 404;
					}
					break;
			}
		}

		private static string WavFile(string name)
		{
			return Path.Combine(wavFolder, Path.GetFileName(name));
		}

		private static byte[] Json(Dictionary<string, string> values)
		{
			return JsonSerializer.SerializeToUtf8Bytes(values, jsonOptions);
		}

		private static void Write(HttpListenerResponse response, string contentType, byte[] body)
		{
			response.ContentType = contentType;
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
		}
	}
}
