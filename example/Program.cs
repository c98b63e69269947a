/*
 * Calls the library's client, leveraging and speech jobs once each with a text and language from
 * the command line, and prints each result after the job's name. The leveraging calls take field
 * names and values as two arrays paired by index, so "input" gets the text and "lang" gets the
 * language.
 */
using System;
using RestClient_IsmLite;
namespace Example
{
	// Calls each job of the library once with a text and a language, as a calling program does.
	class Program
	{
		static void Main(string[] args)
		{
			// Throws IndexOutOfRangeException when fewer than two arguments are given.
			string text = args[0];
			string lang = args[1];
			string[] paramName = { "input", "lang" };
			string[] paramVal = { text, lang };
			RestClient client = new RestClient();
			LeveragingWS leveraging = new LeveragingWS();
			Console.WriteLine("CheckForServerStatus: " + client.CheckForServerStatus());
			Console.WriteLine("GenerateUserID: " + client.GenerateUserID());
			Console.WriteLine("IsRegister: " + client.IsRegister());
			Console.WriteLine("IsValid: " + client.IsValid("Isuggest", lang));
			Console.WriteLine("CheckForUpdates: " + client.CheckForUpdates());
			Console.WriteLine("CallTranslateofLeveragingService: " + client.CallTranslateofLeveragingService(lang, text, lang));
			Console.WriteLine("GetMultiSuggestionFromMTSystem: " + leveraging.GetMultiSuggestionFromMTSystem(paramName, paramVal));
			Console.WriteLine("GetMultiSuggestion: " + leveraging.GetMultiSuggestion(paramName, paramVal));
			Console.WriteLine("GetSuggestion: " + leveraging.GetSuggestion(paramName, paramVal));
			Console.WriteLine("synthesizeTTS: " + new TTS().synthesizeTTS(text, lang));
		}
	}
}
