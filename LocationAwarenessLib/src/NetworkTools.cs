/*
 * Tracks which Wi-Fi or Ethernet connection is current and controls the wireless adapter through
 * WlanApi. Static initialization snapshots each profile's connectivity level, then runs
 * UpdateProfileList once so that mCurrentSsid is set before first use. Each later update compares
 * the live profiles with the snapshot, keeps an ordered list of connected profile names, and takes
 * its last entry as the current name, with the gateway MAC appended for Ethernet. GetGuid and
 * GetAdapterGuid map that name back to adapter ids, and a chain of helpers resolves the IPv4
 * gateway's MAC through ARP. Many methods log errors and return an empty or false result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Windows.Networking.Connectivity;

using LocationAwareness.LocationAwarenessLib.Resources;
using LaLogging = LocationAwareness.LocationAwarenessLib.Logging;

namespace LocationAwareness.LocationAwarenessLib
{
	public class NetworkTools
	{
		internal class NativeMethods
		{
			/// <summary>
			/// SendARP fills macAddr with the MAC for destinationIP and sets macLen to the number
			/// of bytes written; it returns 0 on success.
			/// </summary>
			[DllImport("iphlpapi.dll", EntryPoint = "SendARP")]
			internal extern static Int32 SendArp(Int32 destinationIP, Int32 sourceIP, Byte[] macAddr, ref Int32 macLen);
		}

		//To initialize current SSID, we should save all connection profile 
		// when the custom action is initializing
		//
		//Although it seems the connected LAN profile can not be got from API corectly currently,
		// we still get all connection profiles when initializing
		private static Dictionary<string, NetworkConnectivityLevel> GenerateProfileList(IReadOnlyList<ConnectionProfile> profiles)
		{
			// This map is the snapshot that GetModifiedProfiles compares against on the next
			// UpdateProfileList.
			Dictionary<string, NetworkConnectivityLevel> ret = new Dictionary<string, NetworkConnectivityLevel>();

			foreach (var profile in profiles)
			{
				// A repeated profile name keeps the level of its last profile.
				ret[profile.ProfileName] =
						profile.GetNetworkConnectivityLevel();
			}

			return ret;
		}

		private static Dictionary<string, NetworkConnectivityLevel> GenerateProfileList()
		{
			// On failure the map stays empty, so the next update treats every profile as new.
			Dictionary<string, NetworkConnectivityLevel> ret =
				new Dictionary<string, NetworkConnectivityLevel>();

			try
			{
				IReadOnlyList<ConnectionProfile> profiles =
					NetworkInformation.GetConnectionProfiles();
				ret = GenerateProfileList(profiles);
			}
			catch (Exception ex)
			{
				LaLogging.LOG.Warning(ex.ToString());
			}

			return ret;
		}

		/// <summary>
		/// Returns true as soon as any profile on an Ethernet adapter has a level other than None;
		/// errors give false.
		/// </summary>
		public static bool IsEthernetConnected()
		{
			try
			{
				IReadOnlyList<ConnectionProfile> profiles = NetworkInformation.GetConnectionProfiles();

				foreach (var profile in profiles)
				{
					var level = profile.GetNetworkConnectivityLevel();
					if (level != NetworkConnectivityLevel.None)
					{
						if (profile.NetworkAdapter.IanaInterfaceType == (uint)NetworkInterfaceType.Ethernet)
						{
							LaLogging.LOG.Debug("LAN == UP");
							return true;
						}
					}
				}
			}
			catch (Exception ex)
			{
				LaLogging.LOG.Warning(ex.ToString());
			}

			return false;
		}

		static object lockobj = new object();

		/// <summary>
		/// Static initializers run in textual order, so this snapshot exists before InitSsid runs
		/// UpdateProfileList, which reads it inside GetModifiedProfiles.
		/// </summary>
		private static Dictionary<string, NetworkConnectivityLevel> mPrevProfileList = GenerateProfileList();
		/// <summary>
		/// Holds the name chosen by the latest UpdateProfileList, with "(MAC)" appended for
		/// Ethernet, or empty when nothing qualifies.
		/// </summary>
		private static string mCurrentSsid = InitSsid();
		// No initialiser: it would run after InitSsid and drop the connection order InitSsid kept.
		private static List<string> CurrentConnectedProfile;

		/// <summary>
		/// Returns the cached value without querying the system; call UpdateProfileList to refresh
		/// it.
		/// </summary>
		public static String GetCurrentSsid()
		{
			LaLogging.LOG.Debug("GetCurrentSsid = " + mCurrentSsid);
			return mCurrentSsid;
		}

		private static string InitSsid()
		{
			//We want to make SSID correct when our application start to run 
			//So we should update SSID at first
			UpdateProfileList();

			// UpdateProfileList has already stored the value, so returning it makes the
			// initializer store the same string again.
			return mCurrentSsid;
		}

		/// <summary>
		/// GetModifiedProfiles first brings CurrentConnectedProfile up to date, so every connected
		/// profile is already in that list when the loop below compares names. For example, if Home
		/// was added by an earlier update and Office connects now, the list is [Home, Office].
		/// Office is last and becomes current, or Office(00-0F-43-E3-69-68) for Ethernet when a
		/// gateway MAC is found.
		/// </summary>
		public static void UpdateProfileList()
		{
			string curConnectedSsid = string.Empty;
			// This stays true on any exception, so a failed update leaves mCurrentSsid empty.
			bool isDisconnected = true;

			try
			{
				IReadOnlyList<ConnectionProfile> profiles =
					NetworkInformation.GetConnectionProfiles();

				List<ConnectionProfile> modifiedProfiles =
					GetModifiedProfiles(profiles);

				foreach (var profile in modifiedProfiles)
				{
					LaLogging.LOG.Debug("Connection Profile: [" + profile.ProfileName +
								  "], type = [" + profile.NetworkAdapter.IanaInterfaceType +
								  "], level = [" + profile.GetNetworkConnectivityLevel() + "]");

					var type = profile.NetworkAdapter.IanaInterfaceType;

					// Only Wi-Fi and Ethernet adapters can become current; other types are
					// skipped.
					if (type == (uint)NetworkInterfaceType.Wireless80211
						|| type == (uint)NetworkInterfaceType.Ethernet)
					{
						var level = profile.GetNetworkConnectivityLevel();
						if (level == NetworkConnectivityLevel.None)
						{
							continue;
						}

						// Only the most recently added connected profile qualifies. The list
						// cannot be empty here because it already holds every connected profile,
						// this one included.
						if (profile.ProfileName == CurrentConnectedProfile[CurrentConnectedProfile.Count - 1])
						{
							isDisconnected = false;
							curConnectedSsid = profile.ProfileName;
							if (type == (uint)NetworkInterfaceType.Ethernet)
							{
								string mac = GetGatewayMac();
								// The MAC comes from GetGatewayMac, which reads the first Ethernet
								// interface with an IPv4 gateway rather than this profile's
								// adapter.
								if (string.IsNullOrWhiteSpace(mac))
								{
									// Without a MAC the plain profile name is kept. GetGuid builds
									// names the same way, so the two still match.
									break;
								}
								curConnectedSsid = curConnectedSsid + "(" + mac + ")";
							}

							break;
						}
					}
				}

				//Record these profiles for next state comparision
				//We should do regardless of if an error happens above
				//Or we will lost some state
				mPrevProfileList = GenerateProfileList(profiles);
			}
			catch (Exception ex)
			{
				LaLogging.LOG.Warning(ex.ToString());
			}

			if (!isDisconnected)
			{
				mCurrentSsid = curConnectedSsid;
			}
			else
			{
				mCurrentSsid = string.Empty;
			}
		}

		//Get all changed profiles includes:
		// 1. new profile after connectivity changed.
		// 2. modified profile, such as RoamingStart, ConstrainedInternetAccess,
		//    LocalAccess, InternetAccess
		// 3. removed profile, the profle level chaged to None
		private static List<ConnectionProfile> GetModifiedProfiles(IReadOnlyList<ConnectionProfile> profiles)
		{
			// A profile is left out only when its level is None both now and in the snapshot;
			// every other profile is returned.
			List<ConnectionProfile> ret = new List<ConnectionProfile>();

			foreach (var profile in profiles)
			{
				var level = profile.GetNetworkConnectivityLevel();
				var prevLevel = NetworkConnectivityLevel.None;

				// A missing name leaves prevLevel at the enum default, None, so a new disconnected
				// profile counts as unchanged.
				if (!mPrevProfileList.TryGetValue(profile.ProfileName, out prevLevel))
				{
					LaLogging.LOG.Debug("New profile: " + profile.ProfileName);
				}

				LaLogging.LOG.Debug("Connection Profile: [" + profile.ProfileName +
							  "], type = [" + profile.NetworkAdapter.IanaInterfaceType +
							  "], level = [" + profile.GetNetworkConnectivityLevel() +
							  "], prevlevel = [" + prevLevel + "]");

				// Fix the wrongly updating CurrentConnectedProfile when profile.Level and prevLevel
				// are both None.
				int indexFound = -1;
				// The list is created here because the field has no initializer and this code is
				// first reached during static initialization.
				if (CurrentConnectedProfile == null)
				{
					CurrentConnectedProfile = new List<string>();
				}

				for (int index = 0; index < CurrentConnectedProfile.Count; index++)
				{
					if (profile.ProfileName == CurrentConnectedProfile[index])
					{
						indexFound = index;
						break;
					}
				}

				// A name is appended when first seen connected, so later connections sit nearer
				// the end. A name already present keeps its place while its level moves between
				// non-None values.
				if (indexFound == -1 && level != NetworkConnectivityLevel.None)
				{
					CurrentConnectedProfile.Add(profile.ProfileName);
				}

				// Dropping to None removes the name, so the previous connection becomes last
				// again.
				if (indexFound != -1 && level == NetworkConnectivityLevel.None)
				{
					CurrentConnectedProfile.RemoveAt(indexFound);
				}

				if (level != prevLevel)
				{
					ret.Add(profile);
				}
				else
				{
					if (level != NetworkConnectivityLevel.None)
					{
						ret.Add(profile);
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Finds the adapter of the profile whose name equals mCurrentSsid, building Ethernet names
		/// with the gateway MAC suffix as UpdateProfileList does. The loop does not stop at a
		/// match, so the last matching profile wins. An empty current name or no match gives
		/// Guid.Empty.
		/// </summary>
		private static Guid GetGuid()
		{
			Guid guid = Guid.Empty;

			if (string.Empty == mCurrentSsid)
			{
				return guid;
			}

			LaLogging.LOG.Debug("GetGuid.mCurrentSsid = [" + mCurrentSsid + "]");

			try
			{
				IReadOnlyList<ConnectionProfile> profiles =
					NetworkInformation.GetConnectionProfiles();

				foreach (var profile in profiles)
				{
					string name = profile.ProfileName;

					if (profile.NetworkAdapter.IanaInterfaceType == (uint)NetworkInterfaceType.Ethernet)
					{
						string mac = GetGatewayMac();
						mac = string.IsNullOrWhiteSpace(mac) ? string.Empty : "(" + mac + ")";
						name += mac;
					}

					LaLogging.LOG.Debug("GetGuid.name = [" + name + "]");

					if (name == mCurrentSsid)
					{
						guid = profile.NetworkAdapter.NetworkAdapterId;
						LaLogging.LOG.Debug("GetGuid().guid: " + guid);
					}
				}

				if (Guid.Empty == guid)
				{
					LaLogging.LOG.Debug("guid == Guid.Empty");
				}
			}
			catch (Exception ex)
			{
				LaLogging.LOG.Warning(ex.ToString());
			}

			return guid;
		}

		/// <summary>
		/// Returns the adapter of the first profile whose IANA interface type equals the enum's
		/// numeric value, connected or not. It gives Guid.Empty when none matches or on error.
		/// </summary>
		internal static Guid GetGuid(NetworkInterfaceType iface)
		{
			Guid guid = Guid.Empty;

			try
			{
				IReadOnlyList<ConnectionProfile> profiles =
					NetworkInformation.GetConnectionProfiles();

				foreach (var profile in profiles)
				{
					uint type = profile.NetworkAdapter.IanaInterfaceType;
					if ((int)iface == type)
					{
						guid = profile.NetworkAdapter.NetworkAdapterId;
						break;
					}
				}

				if (Guid.Empty == guid)
				{
					LaLogging.LOG.Warning("guid == Guid.Empty");
				}
			}
			catch (Exception ex)
			{
				LaLogging.LOG.Warning(ex.ToString());
			}

			return guid;
		}

		private static String GetAdapterName(Guid ifguid)
		{
			LaLogging.LOG.LogEntry();

			string guid = ifguid.ToString();
			string adapterName = String.Empty;

			try
			{
				// Only NetworkInformationException is caught here; other exceptions propagate to
				// the caller.
				NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
				foreach (var iface in interfaces)
				{
					LaLogging.LOG.Debug(iface.Name + ", ID: " + iface.Id);
					// Guid.ToString gives lower-case digits, so the search text is upper-cased and
					// found by substring. The last matching interface wins.
					if (iface.Id.Contains(guid.ToUpper()))
					{
						adapterName = iface.Name;
					}
				}
			}
			catch (NetworkInformationException ex)
			{
				LaLogging.LOG.Debug("NetworkInformationException: Skipping Location Awareness task..." + ex.StackTrace);
			}

			LaLogging.LOG.Debug("GetAdapterNam.adapterName = [" + adapterName + "]");
			LaLogging.LOG.LogExit();

			return adapterName;
		}

		/// <summary>
		/// Resolves the current profile to an adapter id, then to an interface name, then to the
		/// sharing manager's connection GUID. Any step that finds nothing yields an empty string.
		/// </summary>
		public static string GetAdapterGuid()
		{
			string adapterGuid = string.Empty;

			Guid profileGuid = GetGuid();
			// Can not use profile GUID as this does not match NetworkInterface's Id
			// (NetworkInterface[i].Id) which corresponds to the adapter GUID.(UpperString)
			if (profileGuid.Equals(Guid.Empty))
			{
				return adapterGuid;
			}

			string adapterName = GetAdapterName(profileGuid);

			if (string.IsNullOrWhiteSpace(adapterName))
			{
				return adapterGuid;
			}

			adapterGuid = GetAdapterGuid(adapterName);

			return adapterGuid;
		}

		/// <summary>
		/// The sharing manager is created by class id, and the first connection whose name exactly
		/// equals adapterName supplies the GUID string. Nothing here catches exceptions, so COM
		/// errors propagate through GetAdapterGuid().
		/// </summary>
		private static String GetAdapterGuid(String adapterName)
		{
			String ret = String.Empty;

			//Now, find the Guid by interface name.
			NETCONLib.NetSharingManager nsMgr =
				(NETCONLib.NetSharingManager)Activator.CreateInstance(
				Marshal.GetTypeFromCLSID(new Guid("5C63C1AD-3956-4FF8-8486-40034758315B")));

			var q = nsMgr.EnumEveryConnection;

			foreach (NETCONLib.INetConnection n in q)
			{
				var props = nsMgr.get_NetConnectionProps(n);
				if (props.Name == adapterName)
				{
					ret = props.Guid;
					LaLogging.LOG.Debug("GetAdapterGuid().guid: " + ret);
					// Exit the loop.
					return ret;
				}
			}

			LaLogging.LOG.Warning(WarningStrings.SECURITY_GUID_NOT_FOUND + " NetworkInterface.Name: " + adapterName);

			return String.Empty;
		}

		public static void SetWifiRadio(bool enable)
		{
			try
			{
				// Without a wireless profile there is no adapter to switch, so the call does
				// nothing.
				Guid guid = GetGuid(NetworkInterfaceType.Wireless80211);
				if (Guid.Empty == guid)
				{
					return;
				}

				if (enable)
				{
					WlanApi.SetRadio(WlanApi.NativeMethods.Dot11RadioState.On, guid);
				}
				else
				{
					WlanApi.SetRadio(WlanApi.NativeMethods.Dot11RadioState.Off, guid);
				}
			}
			catch (Exception ex)
			{
				LaLogging.LOG.Warning("NetworkTools.SetWifiRadio()");
				LaLogging.LOG.Warning(ex.ToString());
			}
		}

		/// <summary>
		/// Unlike SetWifiRadio, this throws ArgumentException when there is no wireless adapter, so
		/// callers must handle it.
		/// </summary>
		public static bool ReadWifiRadio()
		{
			Guid guid = GetGuid(NetworkInterfaceType.Wireless80211);
			if (Guid.Empty == guid)
			{
				throw new ArgumentException();
			}

			return WlanApi.GetRadioState(guid);
		}

		public static void Disconnect()
		{
			Guid guid = GetGuid(NetworkInterfaceType.Wireless80211);
			// A nonzero result is only logged; callers get no sign of failure.
			int ret = WlanApi.DisconnectFrom(guid);
			if (0 != ret)
			{
				LaLogging.LOG.Warning("DisconnectFrom(" + guid.ToString() + ") = " + ret);
			}
		}

		/// <summary>
		/// Candidates are saved profiles where either name is a prefix of the other. The choice
		/// prefers an exact match, then the first candidate that is a prefix of ssid, then the
		/// first that extends ssid. For example, ssid Office with saved profiles Office-5G and Off
		/// picks Off.
		/// </summary>
		public static void Connect(string ssid)
		{
			//SSID is necessary to connect
			if ((ssid == null) || (string.Empty == ssid))
			{
				return;
			}

			Guid guid = GetGuid(NetworkInterfaceType.Wireless80211);

			LaLogging.LOG.Debug("CONNECT SSID = [" + ssid + "]");

			List<WlanApi.NativeMethods.WlanProfileInfo> profiles = WlanApi.GetProfiles(guid);

			bool isFind = false;
			List<String> existProfile = new List<string>();

			foreach (var profile in profiles)
			{
				//Profile Found and Compare
				// 1. In CIM, every network has a different profile,
				//    but in wzcsvc, all profiles are overwrited with WiFi name.
				//    So, we can't get an anti SSID from QueryNetworks() API.
				if (profile.profileName.StartsWith(ssid) || ssid.StartsWith(profile.profileName))
				{
					LaLogging.LOG.Debug("profile.profileName = [" + profile.profileName + "]");

					isFind = true;
					existProfile.Add(profile.profileName);
				}
			}

			if (!isFind)
			{
				// No saved profile resembles ssid, so no connection is attempted.
				return;
			}

			string targetProfile = string.Empty;
			foreach (var profile in existProfile)
			{
				if (profile == ssid)
				{
					targetProfile = profile;
					break;
				}
			}

			if (string.Empty == targetProfile)
			{
				LaLogging.LOG.Debug("targetProfile == String.Empty");
				foreach (var profile in existProfile)
				{
					if (ssid.StartsWith(profile))
					{
						targetProfile = profile;
						break;
					}
				}
			}

			if (string.Empty == targetProfile)
			{
				LaLogging.LOG.Debug("targetProfile == String.Empty");
				foreach (var profile in existProfile)
				{
					if (profile.StartsWith(ssid))
					{
						targetProfile = profile;
						break;
					}
				}
			}

			if (string.Empty == targetProfile)
			{
				LaLogging.LOG.Debug("targetProfile == String.Empty");
				return;
			}

			// A nonzero result is only logged.
			int ret = WlanApi.ConnectTo(targetProfile, guid);
			if (0 != ret)
			{
				LaLogging.LOG.Warning("Connect(" + targetProfile + ", " + guid.ToString() + ") = " + ret);
			}
		}

		/// <summary>
		/// Returns true when any Wi-Fi profile has a level other than None; errors give false.
		/// </summary>
		public static bool IsWifiConnected()
		{
			try
			{
				IReadOnlyList<ConnectionProfile> profiles = NetworkInformation.GetConnectionProfiles();

				foreach (var profile in profiles)
				{
					var level = profile.GetNetworkConnectivityLevel();
					if (level != NetworkConnectivityLevel.None)
					{
						if (profile.NetworkAdapter.IanaInterfaceType == (uint)NetworkInterfaceType.Wireless80211)
						{
							LaLogging.LOG.Debug("WiFi == UP");
							return true;
						}
					}
				}
			}
			catch (Exception ex)
			{
				LaLogging.LOG.Warning(ex.ToString());
			}

			return false;
		}

		/// <summary>
		/// Returns the name of the first Wi-Fi profile with a level other than None, or empty when
		/// there is none or on error.
		/// </summary>
		public static string GetWifiSsid()
		{
			try
			{
				IReadOnlyList<ConnectionProfile> profiles = NetworkInformation.GetConnectionProfiles();

				foreach (var profile in profiles)
				{
					var level = profile.GetNetworkConnectivityLevel();
					if (level != NetworkConnectivityLevel.None)
					{
						if (profile.NetworkAdapter.IanaInterfaceType == (uint)NetworkInterfaceType.Wireless80211)
						{
							LaLogging.LOG.Debug("WiFi SSID == " + profile.ProfileName);
							return profile.ProfileName;
						}
					}
				}
			}
			catch (Exception ex)
			{
				LaLogging.LOG.Warning(ex.ToString());
			}

			return string.Empty;
		}

		/// <summary>
		/// Returns the first IPv4 gateway of the first Ethernet interface that has one. Interfaces
		/// are taken in enumeration order without checking their status, and null is returned when
		/// none is found.
		/// </summary>
		private static GatewayIPAddressInformation GetCurrentGateway()
		{
			try
			{
				NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();

				foreach (NetworkInterface nIface in networkInterfaces)
				{
					if (nIface.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
					{
						GatewayIPAddressInformationCollection gateways =
							nIface.GetIPProperties().GatewayAddresses;

						if (0 != gateways.Count)
						{
							foreach (var gip in gateways)
							{
								var addrFamily = gip.Address.AddressFamily;
								if (addrFamily == AddressFamily.InterNetwork)
								{
									return gip;
								}
							}
						}
					}
				}
			}
			catch (NetworkInformationException ex)
			{
				LaLogging.LOG.Debug("NetworkInformationException: Skipping Location Awareness task..." + ex.StackTrace);
			}

			return null;
		}

		private static PhysicalAddress GetPhysicalAddress(IPAddress ipaddr)
		{
			if (ipaddr.AddressFamily != AddressFamily.InterNetwork)
			{
				return null;
			}

			// BitConverter reads the address bytes in their stored order, so the int keeps network
			// byte order in memory, which is the layout SendARP takes.
			int destIP = BitConverter.ToInt32(ipaddr.GetAddressBytes(), 0);
			//To make the SendArp() Ignore source IP address, we should set source IP to "0.0.0.0"
			//As MSDN said:
			//the caller can optionally specify the IP address of the source destination. 
			//If the source destination is NULL, SendARP() selects an appropriate interface for sending 
			//the ARP request.
			int sourceIP = BitConverter.ToInt32(IPAddress.Any.GetAddressBytes(), 0);
			// Six bytes hold an Ethernet MAC, and the length is passed by reference so SendARP can
			// update it.
			byte[] physicalAddr = new byte[6];
			int physicalAddrLen = physicalAddr.Length;

			int ret = NativeMethods.SendArp(destIP, sourceIP, physicalAddr, ref physicalAddrLen);
			int nativerr = Marshal.GetLastWin32Error();
			// SendARP reports failure through its return value, and any nonzero result gives null.
			if (ret != 0)
			{
				LaLogging.LOG.Debug("ERROR SendArp() = " + nativerr);
				return null;
			}

			PhysicalAddress paddr = new PhysicalAddress(physicalAddr);

			return paddr;
		}

		/// <summary>
		/// PhysicalAddress.ToString gives hex digits without separators, and a dash goes after
		/// every second digit except the last. For example, 000F43E36968 has 12 digits, so index
		/// runs from 12 down to 1. A dash follows whenever index is odd and above 1, giving
		/// 00-0F-43-E3-69-68.
		/// </summary>
		private static string PhysicalAddressToString(PhysicalAddress addr)
		{
			char[] chars = addr.ToString().ToCharArray();
			int len = chars.Length;
			string ret = string.Empty;
			string delimiter = @"-";

			int charIndex = 0;
			for (int index = len; index > 0; index--)
			{
				ret += chars[charIndex];

				// Generates Mac address like 00-0f-43-e3-69-68.
				if (((index) % 2 != 0) && (index > 1))
				{
					ret += delimiter;
				}

				charIndex++;
			}

			return ret;
		}

		/// <summary>
		/// Returns empty when there is no Ethernet IPv4 gateway, when ARP fails, or on any
		/// exception.
		/// </summary>
		public static string GetGatewayMac()
		{
			// Gateway wrapper.
			try
			{
				GatewayIPAddressInformation gip = GetCurrentGateway();
				if (null == gip)
				{
					return string.Empty;
				}

				PhysicalAddress addr = GetPhysicalAddress(gip.Address);
				if (null == addr)
				{
					return string.Empty;
				}

				string mac = PhysicalAddressToString(addr);

				return mac;
			}
			catch (Exception ex)
			{
				LaLogging.LOG.Warning("NetworkTools.GetGatewayMac()");
				LaLogging.LOG.Warning(ex.ToString());
			}

			return string.Empty;
		}
	}
}
