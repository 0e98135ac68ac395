/*
 * Controls one wireless interface, named by its GUID, through the Native Wifi functions in
 * wlanapi.dll: it sets and reads the radio state, disconnects, lists stored profiles and connects
 * by profile name. Each method opens its own client handle with WlanOpenHandle at client version
 * 2, makes its call and closes the handle again, so no handle or state is shared and the methods
 * can be called in any order. Buffers the API returns are read with Marshal.PtrToStructure and
 * released with WlanFreeMemory, while SetRadio allocates its own buffer with AllocHGlobal.
 * Failures come back as Win32 codes, either returned as the int result or thrown inside an
 * ExternalException, as each method notes; SetRadio returns no status.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LocationAwareness.LocationAwarenessLib
{
    class WlanApi
    {
        /// <summary>
        /// Writes the requested state into both the software and the hardware field of one PHY
        /// record and passes it to WlanSetInterface with the RadioState opcode, whose value is 4.
        /// If the handle cannot be opened, it returns without trying, and the result of the set
        /// call is not passed back to the caller.
        /// </summary>
        internal static void SetRadio(NativeMethods.Dot11RadioState state, Guid guid)
        {
            IntPtr clientHandle = IntPtr.Zero;
            uint negotiatedVersion = 0;
            // Zero means success; any other value is a Win32 error code.
            int success = NativeMethods.WlanOpenHandle(NativeMethods.WLAN_CLIENT_VERSION_LONGHORN, IntPtr.Zero, out negotiatedVersion, out clientHandle);
            if (success != 0)
            {
                return;
            }

            // dwPhyIndex keeps its default of 0, so the record names PHY index 0. In
            // Dot11RadioState, On is 1 and Off is 2.
            NativeMethods.WlanPhyRadioState phy = new NativeMethods.WlanPhyRadioState();
            phy.dot11SoftwareRadioState = state;
            phy.dot11HardwareRadioState = state;

            // WlanSetInterface takes a raw pointer, so the struct is copied into unmanaged memory.
            // It takes 12 bytes, an int and two uint enums, and the same size is passed as
            // dataSize.
            IntPtr pPhy = Marshal.AllocHGlobal(Marshal.SizeOf(phy));
            Marshal.StructureToPtr(phy, pPhy, true);

            success = NativeMethods.WlanSetInterface(clientHandle, guid, NativeMethods.WlanIntfOpcode.RadioState, (uint)Marshal.SizeOf(phy), pPhy, IntPtr.Zero);
            // The buffer is freed as soon as the call returns, before the handle is closed, and
            // nothing reads it afterwards.
            Marshal.FreeHGlobal(pPhy);
            NativeMethods.WlanCloseHandle(clientHandle, IntPtr.Zero);
        }

        /// <summary>
        /// Returns true if any PHY reports its software radio state as On; the hardware state is
        /// not read. For example, two PHYs reporting Off and On give true, and zero PHYs give
        /// false. A failed open or query throws an ExternalException that carries the Win32 code.
        /// </summary>
        internal static bool GetRadioState(Guid guid)
        {
            IntPtr clientHandle = IntPtr.Zero;
            uint negotiatedVersion = 0;

            int success = NativeMethods.WlanOpenHandle(NativeMethods.WLAN_CLIENT_VERSION_LONGHORN, IntPtr.Zero, out negotiatedVersion, out clientHandle);
            if (success != 0)
            {
                throw new ExternalException("WlanApi.NativeMethods.WlanOpenHandle()", success);
            }

            NativeMethods.WlanRadioState radio = new NativeMethods.WlanRadioState();
            IntPtr ppData = IntPtr.Zero;
            int opcodeSize = 0;
            NativeMethods.WlanOpcodeValueType opcodeValueType;
            // On success the API allocates the buffer at ppData; the caller owns it and must
            // release it with WlanFreeMemory.
            int success2 = NativeMethods.WlanQueryInterface(clientHandle, guid, NativeMethods.WlanIntfOpcode.RadioState, IntPtr.Zero, out opcodeSize, out ppData, out opcodeValueType);

            // success is always 0 here, because a failed open threw above. Closing the handle
            // before checking success2 means a failed query does not leave the handle open.
            if (success == 0)
            {
                NativeMethods.WlanCloseHandle(clientHandle, IntPtr.Zero);
            }

            if (success2 != 0)
            {
                throw new ExternalException("WlanApi.NativeMethods.WlanQueryInterface()", success2);
            }

            // The buffer holds numberofItems followed by a fixed block of 64 PHY records, which
            // matches the ByValArray layout of WlanRadioState.
            radio = (NativeMethods.WlanRadioState)Marshal.PtrToStructure(ppData, typeof(NativeMethods.WlanRadioState));

            int count = radio.numberofItems;
            bool state = false;

            // Each read of PhyRadioState builds a fresh array of numberofItems entries, so the
            // loop makes one copy per iteration. The loop never breaks, and a later Off entry does
            // not reset state to false.
            for (int i = 0; i < count; i++)
            {
                if (radio.PhyRadioState[i].dot11SoftwareRadioState == NativeMethods.Dot11RadioState.On)
                {
                    state = true;
                }
            }

            // The managed struct already holds copies of the data, so the native buffer can be
            // released before returning.
            NativeMethods.WlanFreeMemory(ppData);

            return state;
        }

        /// <summary>
        /// Returns 0 on success, or else the Win32 code from WlanOpenHandle or WlanDisconnect;
        /// neither failure throws.
        /// </summary>
        internal static int DisconnectFrom(Guid guid)
        {
            IntPtr clientHandle = IntPtr.Zero;
            uint negotiatedVersion = 0;

            int success = NativeMethods.WlanOpenHandle(NativeMethods.WLAN_CLIENT_VERSION_LONGHORN, IntPtr.Zero, out negotiatedVersion, out clientHandle);
            if (success != 0)
            {
                return success;
            }

            success = NativeMethods.WlanDisconnect(clientHandle, guid, IntPtr.Zero);

                                                                       //close the handle
            NativeMethods.WlanCloseHandle(clientHandle, IntPtr.Zero);
            // This is the result of the disconnect; the result of the close is discarded.
            return success;
        }

        /// <summary>
        /// Lists the profiles stored for the interface, in the order the API returns them. A failed
        /// open throws, while a failed WlanGetProfileList gives an empty list. The inner finally
        /// frees the list buffer and the outer one closes the handle, so both are released even if
        /// marshalling throws; the early return skips only the inner block, which has nothing to
        /// free at that point.
        /// </summary>
        internal static List<NativeMethods.WlanProfileInfo> GetProfiles(Guid guid)
        {
            IntPtr clientHandle = IntPtr.Zero;
            uint negotiatedVersion = 0;

            int success = NativeMethods.WlanOpenHandle(NativeMethods.WLAN_CLIENT_VERSION_LONGHORN, IntPtr.Zero, out negotiatedVersion, out clientHandle);
            if (success != 0)
            {
                throw new ExternalException("WlanApi.NativeMethods.WlanOpenHandle()", success);
            }

            try
            {
                List<NativeMethods.WlanProfileInfo> profileInfoList = new List<NativeMethods.WlanProfileInfo>();

                IntPtr profileList = IntPtr.Zero;
                success = NativeMethods.WlanGetProfileList(clientHandle, guid, IntPtr.Zero, out profileList);

                if (success != 0)
                {
                    return profileInfoList;
                }

                try
                {
                    NativeMethods.WlanProfileInfoListHeader header = (NativeMethods.WlanProfileInfoListHeader)Marshal.PtrToStructure(profileList, typeof(NativeMethods.WlanProfileInfoListHeader));
                    // Entries follow the 8-byte header of two uints back to back, and each takes
                    // 516 bytes: 256 UTF-16 characters plus a 4-byte flags field. For three
                    // profiles they start at offsets 8, 524 and 1040. The pointer is widened to
                    // long so the arithmetic holds for 64-bit addresses.
                    long ptrIter = (long)profileList + Marshal.SizeOf(header);
                    for (int i = 0; i < header.numberOfItems; i++)
                    {
                        NativeMethods.WlanProfileInfo profileInfo = (NativeMethods.WlanProfileInfo)Marshal.PtrToStructure(new IntPtr(ptrIter), typeof(NativeMethods.WlanProfileInfo));
                        profileInfoList.Add(profileInfo);
                        ptrIter += Marshal.SizeOf(profileInfo);
                    }

                    return profileInfoList;
                }
                finally
                {
                    NativeMethods.WlanFreeMemory(profileList);
                }
            }
            finally
            {
                NativeMethods.WlanCloseHandle(clientHandle, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Asks the interface to connect with a stored profile, by name, so the name should be one
        /// the interface already has, such as one from GetProfiles. A failed open throws; otherwise
        /// the result of WlanConnect is returned, with 0 meaning success.
        /// </summary>
        internal static int ConnectTo(string profile, Guid guid)
        {
            IntPtr clientHandle = IntPtr.Zero;
            uint negotiatedVersion = 0;

            int success = NativeMethods.WlanOpenHandle(NativeMethods.WLAN_CLIENT_VERSION_LONGHORN, IntPtr.Zero, out negotiatedVersion, out clientHandle);
            if (success != 0)
            {
                throw new ExternalException("WlanApi.NativeMethods.WlanOpenHandle()", success);
            }

            NativeMethods.WlanConnectionParameters wlanConnectionParams = new NativeMethods.WlanConnectionParameters();
            wlanConnectionParams.wlanConnectionMode = NativeMethods.WlanConnectionMode.Profile;
            // Any accepts both infrastructure and independent networks. The SSID and BSSID list
            // pointers stay zero, which leaves the profile to name the network.
            wlanConnectionParams.dot11BssType = NativeMethods.Dot11BssType.Any;
            wlanConnectionParams.profile = profile;
            wlanConnectionParams.flags = 0;

            try
            {
                // The finally closes the handle even if this call throws.
                success = NativeMethods.WlanConnect(clientHandle, guid, ref wlanConnectionParams, IntPtr.Zero);
            }
            finally
            {
                NativeMethods.WlanCloseHandle(clientHandle, IntPtr.Zero);
            }

            return success;
        }

        /// <summary>
        /// P/Invoke declarations and mirror types for the Native Wifi API. The field order and
        /// sizes of each struct must match the native layout, because the methods above copy them
        /// byte for byte with PtrToStructure, StructureToPtr and pointer arithmetic.
        /// </summary>
        internal class NativeMethods
        {
            // Client version for Windows XP with SP3 and Wireless LAN API for Windows XP with SP2
            public const uint WLAN_CLIENT_VERSION_XP_SP2 = 1;

            // Client version for Windows Vista and Windows Server 2008 
            public const uint WLAN_CLIENT_VERSION_LONGHORN = 2;

            /// <summary>
            /// MarshalAs LPStruct passes the Guid by pointer, the form the native interface GUID
            /// parameter takes, and the imports below follow the same pattern.
            /// </summary>
            [DllImport("wlanapi.dll")]
            internal static extern int WlanSetInterface(
             [In]      IntPtr clientHandle,
             [In, MarshalAs(UnmanagedType.LPStruct)] Guid interfaceGuid,
             [In]      WlanIntfOpcode opCode,
             [In]      uint dataSize,
             [In]      IntPtr pData,
             [In, Out] IntPtr pReserved
                );

            /// <summary>
            /// On success, ppData points to an API-owned buffer of dataSize bytes, which must be
            /// released with WlanFreeMemory.
            /// </summary>
            [DllImport("wlanapi.dll")]
            internal static extern int WlanQueryInterface(
              [In]   IntPtr clientHandle,
              [In, MarshalAs(UnmanagedType.LPStruct)]    Guid interfaceGuid,
              [In]    WlanIntfOpcode opCode,
                      [In, Out] IntPtr pReserved,
              out    int dataSize,
              out IntPtr ppData,
              out WlanOpcodeValueType wlanOpcodeValueType
                );

            [DllImport("wlanapi.dll")]
            internal static extern int WlanOpenHandle(
              [In] uint clientVersion,
              [In, Out] IntPtr pReserved,
              out uint negotiatedVersion,
              out IntPtr clientHandle);

            [DllImport("wlanapi.dll")]
            internal static extern int WlanCloseHandle(
              [In]      IntPtr clientHandle,
              [In, Out] IntPtr pReserved);

            /// <summary>
            /// Releases only memory that the Wlan functions allocated, such as ppData and
            /// profileList; buffers from AllocHGlobal are released with FreeHGlobal instead.
            /// </summary>
            [DllImport("wlanapi.dll")]
            internal static extern void WlanFreeMemory(
              IntPtr pMemory);

            [DllImport("wlanapi.dll")]
            internal static extern int WlanDisconnect(
              [In]      IntPtr clientHandle,
              [In, MarshalAs(UnmanagedType.LPStruct)]    Guid interfaceGuid,
              [In, Out] IntPtr pReserved);

            [DllImport("wlanapi.dll")]
            public static extern int WlanConnect(
              [In]     IntPtr clientHandle,
              [In, MarshalAs(UnmanagedType.LPStruct)]    Guid interfaceGuid,
              [In] ref WlanConnectionParameters connectionParameters,
                       IntPtr pReserved);

            [DllImport("wlanapi.dll")]
            public static extern int WlanGetProfileList(
              [In] IntPtr clientHandle,
              [In, MarshalAs(UnmanagedType.LPStruct)] Guid interfaceGuid,
              [In] IntPtr pReserved,
              out IntPtr profileList);

            /// <summary>
            /// profileXml receives a string that the API allocated, which is released with
            /// WlanFreeMemory.
            /// </summary>
            [DllImport("wlanapi.dll")]
            public static extern int WlanGetProfile(
              [In]     IntPtr clientHandle,
              [In, MarshalAs(UnmanagedType.LPStruct)] Guid interfaceGuid,
              [In, MarshalAs(UnmanagedType.LPWStr)] string profileName,
              [In] IntPtr pReserved,
              out IntPtr profileXml,
              [Optional] out WlanProfileFlags flags,
              [Optional] out WlanAccess grantedAccess);
            /// <summary>
            /// Only the first numberofItems of the 64 fixed slots hold data, and the private array
            /// is exposed only through a getter that copies that prefix.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            public struct WlanRadioState
            {
                public int numberofItems;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
                WlanPhyRadioState[] phyRadioState;
                /// <summary>
                /// The count must lie between 0 and 64, or Array.Copy throws; each read allocates a
                /// new array.
                /// </summary>
                public WlanPhyRadioState[] PhyRadioState
                {
                    get
                    {
                        WlanPhyRadioState[] wlanPhyRadioState = new WlanPhyRadioState[numberofItems];
                        Array.Copy(phyRadioState, wlanPhyRadioState, numberofItems);

                        return wlanPhyRadioState;
                    }
                }
            }

            /// <summary>
            /// Values count up from 1, so Independent is 2 and Any is 3.
            /// </summary>
            public enum Dot11BssType
            {
                Infrastructure = 1,
                Independent,
                Any
            }

            public enum Dot11RadioState : uint
            {
                Unknown = 0,
                On,
                Off,
            }

            /// <summary>
            /// The values nest: Execute contains every Read bit and Write contains every Execute
            /// bit, so HasFlag(ReadAccess) is true for all three.
            /// </summary>
            [Flags]
            public enum WlanAccess
            {
                ReadAccess = 0x00020001,
                ExecuteAccess = 0x00020021,
                WriteAccess = 0x00070023
            }

            [Flags]
            public enum WlanConnectionFlags
            {
                HiddenNetwork = 0x00000001,
                AdhocJoinOnly = 0x00000002,
                IgnorePrivacyBit = 0x00000004,
                EapolPassthrough = 0x00000008
            }

            /// <summary>
            /// Implicit values run from Profile at 0 to Invalid at 5; only Profile is used above.
            /// </summary>
            public enum WlanConnectionMode
            {
                Profile = 0,
                TemporaryProfile,
                DiscoverySecure,
                DiscoveryUnsecure,
                Auto,
                Invalid
            }

            /// <summary>
            /// With no StructLayout attribute, the C# default of sequential layout applies. profile
            /// is marshalled as a pointer to a UTF-16 string that exists only for the duration of
            /// the WlanConnect call.
            /// </summary>
            public struct WlanConnectionParameters
            {
                public WlanConnectionMode wlanConnectionMode;
                [MarshalAs(UnmanagedType.LPWStr)] public string profile;
                public IntPtr dot11SsidPtr;
                public IntPtr desiredBssidListPtr;
                public Dot11BssType dot11BssType;
                public WlanConnectionFlags flags;
            }

            /// <summary>
            /// Implicit values make RadioState 4; Statistics and RSSI start a new range at
            /// 0x10000101 and 0x10000102.
            /// </summary>
            public enum WlanIntfOpcode
            {
                AutoconfEnabled = 1,
                BackgroundScanEnabled,
                MediaStreamingMode,
                RadioState,
                BssType,
                InterfaceState,
                CurrentConnection,
                ChannelNumber,
                SupportedInfrastructureAuthCipherPairs,
                SupportedAdhocAuthCipherPairs,
                SupportedCountryOrRegionStringList,
                CurrentOperationMode,
                Statistics = 0x10000101,
                RSSI,
                SecurityStart = 0x20010000,
                SecurityEnd = 0x2FFFFFFF,
                IhvStart = 0x30000000,
                IhvEnd = 0x3FFFFFFF
            }

            public enum WlanOpcodeValueType
            {
                QueryOnly = 0,
                SetByGroupPolicy,
                SetByUser,
                Invalid
            }

            /// <summary>
            /// Each record takes 12 bytes, a 4-byte index and two 4-byte enums, and the fixed array
            /// in WlanRadioState repeats it 64 times.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            public struct WlanPhyRadioState
            {
                public int dwPhyIndex;
                public Dot11RadioState dot11SoftwareRadioState;
                public Dot11RadioState dot11HardwareRadioState;
            }

            /// <summary>
            /// AllUser is 0, which means no bits are set, so HasFlag(AllUser) is true for every
            /// value.
            /// </summary>
            [Flags]
            public enum WlanProfileFlags
            {
                AllUser = 0,
                GroupPolicy = 1,
                User = 2
            }

            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            public struct WlanProfileInfo
            {
                /// <summary>
                /// An inline fixed buffer of 256 UTF-16 characters, or 512 bytes; the marshalled
                /// string ends at the first null character.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
                public string profileName;
                public WlanProfileFlags profileFlags;
            }

            /// <summary>
            /// Under the default sequential layout this header takes 8 bytes, the offset
            /// GetProfiles adds to reach the first entry.
            /// </summary>
            internal struct WlanProfileInfoListHeader
            {
                public uint numberOfItems;
                public uint index;
            }
        }

    }
}
