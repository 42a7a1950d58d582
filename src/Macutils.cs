using System;
using System.Net.NetworkInformation;

public class Macutils {
	
	/// <summary>
	/// This machine's network address as dash-separated uppercase hex (00-1A-2B-3C-4D-5E): the
	/// first interface that is up, not loopback and has a 6-byte address. Empty when none has.
	/// </summary>
	public static string GetMac () {
		foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces()) {
			if (nic.OperationalStatus != OperationalStatus.Up || nic.NetworkInterfaceType == NetworkInterfaceType.Loopback) continue;
			byte[] address = nic.GetPhysicalAddress().GetAddressBytes();
			if (address.Length == 6) return BitConverter.ToString(address);
		}
		return string.Empty;
	}
}
