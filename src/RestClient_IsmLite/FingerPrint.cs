/*
 * Builds a per-machine identifier once per process and caches it in a static field. The machine
 * name plus each network adapter's physical address is MD5-hashed, and the 32 uppercase hex digits
 * are split into eight hyphen-joined groups of four.
 */
using System;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
namespace RestClient_IsmLite
{
	public class FingerPrint
	{
		private static string fingerPrint = string.Empty;
		public static string Value()
		{
			if (string.IsNullOrEmpty(fingerPrint))
			{
				StringBuilder machine = new StringBuilder(Environment.MachineName);
				foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
				{
					machine.Append(adapter.GetPhysicalAddress().ToString());
				}
				string hash = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(machine.ToString())));
				StringBuilder id = new StringBuilder();
				for (int i = 0; i < hash.Length; i += 4)
				{
					if (i > 0)
					{
						id.Append('-');
					}
					id.Append(hash, i, 4);
				}
				fingerPrint = id.ToString();
			}
			return fingerPrint;
		}
	}
}
