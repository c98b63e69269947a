using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using IsmServices;
using Xunit;
namespace RestClient_IsmLite.Tests
{
	// Starts the stand-in of stubs/IsmServices on a port of its own and points the three settings at it.
	public class StandIn : IDisposable
	{
		public readonly string Url = "http://127.0.0.1:" + FreePort();
		private readonly HttpListener listener;

		public StandIn()
		{
			// HttpListener prefixes must end in a slash, so one is added to the base URL here.
			listener = Server.Start(Url + "/");
			Environment.SetEnvironmentVariable("ISM_LEVERAGE_URL", Url);
			Environment.SetEnvironmentVariable("ISM_SERVICE_URL", Url + "/ismtest/ism.Service1.svc/");
			Environment.SetEnvironmentVariable("ISM_TTS_URL", Url);
		}

		public static int FreePort()
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			return port;
		}

		public void Dispose()
		{
			listener.Stop();
		}
	}

	// One class: the settings are process-wide, so the tests run one after another.
	public class JobTests : IClassFixture<StandIn>
	{
		private readonly StandIn standIn;

		public JobTests(StandIn standIn)
		{
			this.standIn = standIn;
		}

		[Fact]
		public void GenerateUserIDIsTheSameOnEveryCall()
		{
			string id = new RestClient().GenerateUserID();
			// The ID must be eight hyphen-separated groups of four uppercase hex digits, and a
			// second client must give the same value.
			Assert.Matches(new Regex("^[0-9A-F]{4}(-[0-9A-F]{4}){7}$"), id);
			Assert.Equal(id, new RestClient().GenerateUserID());
		}

		[Theory]
		[InlineData("GetMultiSuggestionFromMTSystem")]
		[InlineData("GetMultiSuggestion")]
		[InlineData("GetSuggestion")]
		public void LeveragingPostsTheFieldsAndReturnsNullOnAnError(string method)
		{
			Dictionary<string, string> fields = new Dictionary<string, string> { ["input"] = "rock & roll", ["lang"] = "नमस्ते दुनिया" };
			// Reflection picks the method by name, so one theory covers all three methods with the
			// same names array and values array.
			Func<string> call = () => (string)typeof(LeveragingWS).GetMethod(method).Invoke(new LeveragingWS(), new object[] { fields.Keys.ToArray(), fields.Values.ToArray() });
			Assert.Equal(fields, JsonSerializer.Deserialize<Dictionary<string, string>>(call()));
			// After the call, ServicePointManager.SecurityProtocol must not be plain TLS 1.0
			// alone.
			Assert.NotEqual(SecurityProtocolType.Tls, ServicePointManager.SecurityProtocol);
			string leverageUrl = Environment.GetEnvironmentVariable("ISM_LEVERAGE_URL");
			Environment.SetEnvironmentVariable("ISM_LEVERAGE_URL", leverageUrl + "/missing");
			try
			{
				Assert.Null(call());
			}
			finally
			{
				Environment.SetEnvironmentVariable("ISM_LEVERAGE_URL", leverageUrl);
			}
		}

		[Fact]
		public void CallTranslateofLeveragingServiceReturnsTheTranslation()
		{
			Assert.Equal("नमस्ते duniya & more #1 + 2", new RestClient().CallTranslateofLeveragingService("hindi", "नमस्ते duniya & more #1 + 2", "hin"));
		}

		[Fact]
		public void LicenceRegistrationAndUpdateChecksAreRefused()
		{
			RestClient client = new RestClient();
			Assert.False(client.IsRegister());
			Assert.False(client.IsValid("Isuggest", "hindi"));
			Assert.False(client.CheckForUpdates());
		}

		[Fact]
		public void CheckForServerStatusLetsGoOfItsConnectionAndIsFalseWhereNothingListens()
		{
			int sockets = OpenSockets();
			// Across 20 calls the socket count may grow by at most 10, so each call must close or
			// reuse its connection.
			for (int i = 0; i < 20; i++)
			{
				Assert.True(new RestClient().CheckForServerStatus());
			}
			Assert.InRange(OpenSockets(), 0, sockets + 10);
			string serviceUrl = Environment.GetEnvironmentVariable("ISM_SERVICE_URL");
			// Nothing listens on a port that was just freed, so the status check must give false
			// rather than throw.
			Environment.SetEnvironmentVariable("ISM_SERVICE_URL", "http://127.0.0.1:" + StandIn.FreePort() + "/ismtest/ism.Service1.svc/");
			try
			{
				Assert.False(new RestClient().CheckForServerStatus());
			}
			finally
			{
				Environment.SetEnvironmentVariable("ISM_SERVICE_URL", serviceUrl);
			}
		}

		// Both ends of each connection to the in-process stand-in.
		private static int OpenSockets()
		{
			// This reads /proc/self/fd, so it works only on Linux.
			return new DirectoryInfo("/proc/self/fd").GetFileSystemInfos().Count(f => f.LinkTarget != null && f.LinkTarget.StartsWith("socket:"));
		}

		[Fact]
		public async Task SynthesizeTTSReturnsTheAddressOfTheSpokenWav()
		{
			string wav = new TTS().synthesizeTTS("namaste & duniya", "hindi");
			Assert.Matches(new Regex("^" + Regex.Escape(standIn.Url) + "/tts1/wav_output/fest_out[0-9]{14}\\.wav$"), wav);
			byte[] file = await new HttpClient().GetByteArrayAsync(wav);
			// A WAV file starts with the ASCII bytes "RIFF".
			Assert.Equal("RIFF", Encoding.ASCII.GetString(file, 0, 4));
			byte[] namaste = await new HttpClient().GetByteArrayAsync(new TTS().synthesizeTTS("namaste", "hindi"));
			// The longer text must give a larger file, which shows that the words after the
			// ampersand were spoken too.
			Assert.True(file.Length > namaste.Length, "the whole text is spoken");
		}
	}
}
