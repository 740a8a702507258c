/*
 * Wraps the SetupAPI, HID and kernel32 calls used to find HID device interfaces, open one, read
 * its report capabilities and move data to and from it. The class keeps state between calls:
 * hDevInfo holds the current device set, mySP_DEVICE_INTERFACE_DATA the interface picked by the
 * last enumeration, DevicePathName that interface's path and HidHandle the open device. The calls
 * must therefore run in order: get the HID GUID, build the class device set, enumerate an index,
 * ask for the detail size, fetch the detail, and only then open the path with unsafe_CreateFile.
 * Most wrappers catch exceptions and report them as 0, false or null instead of throwing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;


namespace USBLibrary
{
	internal class USBWINAPI
	{
		//HID API functions that are used in this program to get details of
		//all the devices connected.
		[StructLayout(LayoutKind.Sequential)]
		public struct SP_DEVICE_INTERFACE_DATA
		{
			/// <summary>
			/// Must hold the marshalled size of this struct before each enumeration, which
			/// unsafe_SetupDiEnumDeviceInterfaces sets on every call.
			/// </summary>
			public int cbSize;
			public GUID InterfaceClassGuid;
			public int Flags;
			/// <summary>
			/// Pointer-sized, so the struct, and with it cbSize, is larger in 64-bit processes than
			/// in 32-bit ones.
			/// </summary>
			public UIntPtr Reserved;
		}

		/// <summary>
		/// Sequential fields plus an inline 8-byte array give the native 16-byte GUID layout that
		/// HidD_GetHidGuid fills.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct GUID
		{
			public int Data1;
			public ushort Data2;
			public ushort Data3;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
			public byte[] data4;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		public struct SP_DEVICE_INTERFACE_DETAIL_DATA
		{
			public int cbSize;
			/// <summary>
			/// Marshalled as an inline 256-character ANSI buffer right after cbSize, so a path must
			/// fit in 255 characters plus the terminator.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
			public string DevicePath;
		}

		/// <summary>
		/// Field order matches the native capabilities struct; the 17 reserved words keep the
		/// counts that follow at their native offsets.
		/// </summary>
		public struct HIDP_CAPS
		{
			public UInt16 Usage;
			public UInt16 UsagePage;
			public UInt16 InputReportByteLength;
			public UInt16 OutputReportByteLength;
			public UInt16 FeatureReportByteLength;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
			public UInt16[] Reserved;
			public UInt16 NumberLinkCollectionNodes;
			public UInt16 NumberInputButtonCaps;
			public UInt16 NumberInputValueCaps;
			public UInt16 NumberInputDataIndices;
			public UInt16 NumberOutputButtonCaps;
			public UInt16 NumberOutputValueCaps;
			public UInt16 NumberOutputDataIndices;
			public UInt16 NumberFeatureButtonCaps;
			public UInt16 NumberFeatureValueCaps;
			public UInt16 NumberFeatureDataIndices;
		}

		/// <summary>
		/// Written by each enumeration and read by both detail queries, so the detail always
		/// describes the interface enumerated last.
		/// </summary>
		private SP_DEVICE_INTERFACE_DATA mySP_DEVICE_INTERFACE_DATA;
		private SP_DEVICE_INTERFACE_DETAIL_DATA myPSP_DEVICE_INTERFACE_DETAIL_DATA;
		/// <summary>
		/// Filled by unsafe_HidD_GetHidGuid and passed to the set build and enumeration, so that
		/// call must run first.
		/// </summary>
		private GUID MYGUID = new GUID();

		[DllImport("hid.dll", SetLastError = true)]
		private static extern void HidD_GetHidGuid(ref GUID lpHidGuid);

		[DllImport("setupapi.dll", SetLastError = true)]
		private static extern unsafe Int32 SetupDiGetClassDevs(ref GUID lpHidGuid, int* Enumerator, int* hwndParent, int Flags);

		[DllImport("setupapi.dll", SetLastError = true)]
		private static extern Int32 SetupDiDestroyDeviceInfoList(Int32 DeviceInfoSet);

		[DllImport("setupapi.dll", SetLastError = true)]
		private static extern Int32 SetupDiEnumDeviceInterfaces(Int32 DeviceInfoSet, Int32 DeviceInfoData, ref GUID lpHidGuid, Int32 MemberIndex, ref SP_DEVICE_INTERFACE_DATA lpDeviceInterfaceData);

		/// <summary>
		/// Raw-pointer overload, called with a null buffer to ask only for the required size.
		/// </summary>
		[DllImport("setupapi.dll", SetLastError = true)]
		private static extern unsafe Int32 SetupDiGetDeviceInterfaceDetail(Int32 DeviceInfoSet, ref SP_DEVICE_INTERFACE_DATA lpDeviceInterfaceData, int* aPtr, int detailSize, ref int requiredSize, int* bPtr);

		/// <summary>
		/// Overload that marshals the detail struct, used for the call that actually fetches the
		/// path.
		/// </summary>
		[DllImport("setupapi.dll", SetLastError = true)]
		private static extern unsafe Int32 SetupDiGetDeviceInterfaceDetail(Int32 DeviceInfoSet, ref SP_DEVICE_INTERFACE_DATA lpDeviceInterfaceData, ref SP_DEVICE_INTERFACE_DETAIL_DATA myPSP_DEVICE_INTERFACE_DETAIL_DATA,
			int detailSize, ref int requiredSize, int* bPtr);

		/// <summary>
		/// Returns the handle as an int; -1 is INVALID_HANDLE_VALUE, which is why HidHandle uses -1
		/// for no open device.
		/// </summary>
		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern int CreateFile(String lpFileName, UInt32 dwDesiredAccess, UInt32 dwShareMode, UInt32 lpSecurityAttributes, UInt32 dwCreationDisposition, UInt32 dwFlagsAndAttributes, UInt32 hTemplateFile);

		[DllImport("kernel32.dll")]
		public static extern Int32 CloseHandle(Int32 hObject);

		[DllImport("kernel32.dll")]
		public static extern Int32 WriteFile(Int32 hFile, ref byte lpBuffer, Int32 nNumberOfBytesToWrite, ref Int32 lpNumberOfBytesWritten, Int32 lpOverlapped);

		/// <summary>
		/// Completion routine for WriteFileEx; it runs only while the issuing thread is in an
		/// alertable wait such as SleepEx with bAlertable true.
		/// </summary>
		public delegate void WriteFileCompletionDelegate(uint dwErrorCode, uint dwNumberOfBytesTransfered, ref System.Threading.NativeOverlapped lpOverlapped);

		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern bool WriteFileEx(IntPtr hFile, byte[] lpBuffer, uint nNumberOfBytesToWrite, [In] ref System.Threading.NativeOverlapped lpOverlapped, WriteFileCompletionDelegate lpCompletionRoutine);

		[DllImport("Kernel32.dll")]
		public static extern Int32 GetLastError();

		[DllImport("kernel32.dll", CharSet = CharSet.Auto)]
		public static extern Int32 FormatMessage(Int32 dwFlags, string lpSource, Int32 dwMessageId, Int32 dwLanguageId,
			StringBuilder lpBuffer, Int32 nSize, string[] Arguments);

		public delegate void ReadFileCompletionDelegate(uint dwErrorCode, uint dwNumberOfBytesTransfered, ref System.Threading.NativeOverlapped lpOverlapped);


		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern unsafe bool ReadFile(Int32 hFile, byte* lpBuffer, Int32 nNumberOfBytesToRead, ref Int32 lpNumberOfBytesRead, int* ptr);

		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern unsafe bool GetOverlappedResult(Int32 hFile, NativeOverlapped* lpOverlapped, ref Int32 lpNumberOfBytesTransferred, bool bWait);

		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern bool ReadFileEx(IntPtr hFile, [Out] byte[] lpBuffer, uint nNumberOfBytesToRead, [In] ref System.Threading.NativeOverlapped lpOverlapped, ReadFileCompletionDelegate lpCompletionRoutine);


		/// <summary>
		/// Returns nonzero on success and writes the preparsed-data pointer into the Int32 that
		/// HidP_GetCaps then takes.
		/// </summary>
		[DllImport("hid.dll", SetLastError = true)]
		private static extern Int32 HidD_GetPreparsedData(Int32 hObject, ref Int32 pPHIDP_PREPARSED_DATA);

		[DllImport("hid.dll", SetLastError = true)]
		private static extern Int32 HidP_GetCaps(Int32 pPHIDP_PREPARSED_DATA, ref HIDP_CAPS myPHIDP_CAPS);

		/// <summary>
		/// An alertable sleep lets queued read and write completion routines run on this thread.
		/// </summary>
		[DllImport("kernel32.dll")]
		static extern uint SleepEx(uint dwMilliseconds, bool bAlertable);

		/// <summary>
		/// Path from the last detail fetch; callers search it for vendor and product text.
		/// </summary>
		public string DevicePathName = string.Empty;
		// handle created when open the file
		public Int32 HidHandle = -1;
		/// <summary>
		/// Filled by unsafe_HidP_GetCaps; its report lengths stay zero until that call succeeds.
		/// </summary>
		public HIDP_CAPS myHIDP_CAPS;

		private const Int32 DIGCF_PRESENT = 2;
		private const Int32 DIGCF_INTERFACEDEVICE = 16;
		private const UInt32 GENERIC_READ = 0x80000000;
		private const UInt32 GENERIC_WRITE = 0x40000000;
		private const UInt32 FILE_SHARE_READ = 0x00000001;
		private const UInt32 FILE_SHARE_WRITE = 0x00000002;
		/// <summary>
		/// The handle is opened for overlapped I/O, which is why unsafe_ReadFile passes an
		/// overlapped structure and waits on it.
		/// </summary>
		private const UInt32 FILE_FLAG_OVERLAPPED = 0x40000000;
		private const Int32 OPEN_EXISTING = 3;
		/// <summary>
		/// ReadFile leaves this code when an overlapped read has started but not yet finished, so
		/// it is not treated as a failure.
		/// </summary>
		private const Int32 ERROR_IO_PENDING = 997;

		/// <summary>
		/// -1 means no device set is held yet, so there is nothing to destroy before the first
		/// build.
		/// </summary>
		private Int32 hDevInfo = -1;

		private unsafe void DeviceWriteControlIOCompletionCallback(uint errorCode, uint numBytes, NativeOverlapped* nativeOverlapped)
		{
			try
			{
				// Nothing is done with the data.
			}
			finally
			{
				Overlapped.Unpack(nativeOverlapped);
				Overlapped.Free(nativeOverlapped);
			}
		}

		public void unsafe_HidD_GetHidGuid()
		{
			try
			{
				// Writes the HID interface class GUID into MYGUID for the later set and
				// enumeration calls.
				HidD_GetHidGuid(ref MYGUID);
			}
			catch (Exception)
			{
			}

		}

		public unsafe Int32 unsafe_SetupDiGetClassDevs()
		{
			// PRESENT limits the set to attached devices; INTERFACEDEVICE makes the GUID an
			// interface class. Failure returns -1. The set of the previous enumeration is released
			// before this one replaces it.
			if (hDevInfo != -1)
			{
				SetupDiDestroyDeviceInfoList(hDevInfo);
			}
			hDevInfo = SetupDiGetClassDevs(ref MYGUID,null, null, DIGCF_INTERFACEDEVICE | DIGCF_PRESENT);
			return hDevInfo;
		}

		public Int32 unsafe_SetupDiEnumDeviceInterfaces(Int32 memberIndex)
		{
			try
			{
				mySP_DEVICE_INTERFACE_DATA = new SP_DEVICE_INTERFACE_DATA();
				mySP_DEVICE_INTERFACE_DATA.cbSize = Marshal.SizeOf(mySP_DEVICE_INTERFACE_DATA);
				// Returns nonzero while memberIndex names an interface in the set and 0 past the
				// last one, which ends the callers' loops; with three interfaces, indices 0 to 2
				// succeed and 3 returns 0.
				return SetupDiEnumDeviceInterfaces(hDevInfo, 0, ref MYGUID, memberIndex,	ref mySP_DEVICE_INTERFACE_DATA);
			}
			catch (Exception)
			{
				return 0;
			}
		}

		public unsafe Int32 unsafe_SetupDiGetDeviceInterfaceDetail(ref Int32 RequiredSize, Int32 DeviceInterfaceDetailDataSize)
		{
			try
			{
				// With a null buffer and a size of 0 the call fails but writes the needed buffer
				// size into RequiredSize, so 0 is the expected result here.
				return SetupDiGetDeviceInterfaceDetail(hDevInfo, ref mySP_DEVICE_INTERFACE_DATA,null, DeviceInterfaceDetailDataSize, ref RequiredSize,
					null);
			}
			catch (Exception)
			{
				return 0;
			}
		}

		public unsafe Int32 unsafe_SetupDiGetDeviceInterfaceDetailx(ref Int32 RequiredSize, Int32 DeviceInterfaceDetailDataSize)
		{
			try
			{

				myPSP_DEVICE_INTERFACE_DETAIL_DATA = new SP_DEVICE_INTERFACE_DETAIL_DATA();
				// cbSize is the size of the fixed native header, not of this marshalled struct; 8
				// is tried first and, if the call returns 0, it is retried with 5.
				myPSP_DEVICE_INTERFACE_DETAIL_DATA.cbSize = 8;//x64
				var iSetupDiGetDeviceInterfaceDetail = SetupDiGetDeviceInterfaceDetail(hDevInfo, ref mySP_DEVICE_INTERFACE_DATA, ref myPSP_DEVICE_INTERFACE_DETAIL_DATA, DeviceInterfaceDetailDataSize, ref RequiredSize, null);
				if (iSetupDiGetDeviceInterfaceDetail == 0)
				{
					myPSP_DEVICE_INTERFACE_DETAIL_DATA.cbSize = 5; //x86
					iSetupDiGetDeviceInterfaceDetail = SetupDiGetDeviceInterfaceDetail(hDevInfo, ref mySP_DEVICE_INTERFACE_DATA, ref myPSP_DEVICE_INTERFACE_DETAIL_DATA, DeviceInterfaceDetailDataSize, ref RequiredSize, null);
				}
				DevicePathName = myPSP_DEVICE_INTERFACE_DETAIL_DATA.DevicePath;
				return iSetupDiGetDeviceInterfaceDetail;
			}
			catch (Exception)
			{
				return 0;
			}
		}

		public Int32 unsafe_CreateFile(String deviceName)
		{
			// Read and write sharing lets the open succeed while other processes hold the device;
			// it returns 1 on success, and 0 with HidHandle left at -1 on failure.
			HidHandle = CreateFile(deviceName, GENERIC_READ | GENERIC_WRITE, FILE_SHARE_READ | FILE_SHARE_WRITE, 0, OPEN_EXISTING, FILE_FLAG_OVERLAPPED, 0);
			if (HidHandle == -1)
			{
				return 0;
			}
			return 1;
		}

		public Int32 unsafe_CloseHandle(Int32 closeObject)
		{
			try
			{
				// Cleared before the close, so HidHandle reads -1 afterwards even if the close
				// fails or a different handle was passed.
				HidHandle = -1;
				return CloseHandle(closeObject);
			}
			catch (Exception)
			{
				return 0;
			}
		}

		/// <summary>
		/// The method GetLastErrorMessage will return the string explaining
		/// extended errors when using the WinAPI functions.
		/// </summary>
		/// <returns></returns>
		public string GetLastErrorMessage()
		{
			try
			{
				StringBuilder sbError = new StringBuilder(255);
				// The error code the runtime saved right after the last call marked SetLastError,
				// so nothing the runtime calls in between can overwrite it.
				Int32 errorcode = Marshal.GetLastWin32Error();
				Int32 FORMAT_MESSAGE_FROM_SYSTEM = 0x1000;

				// Language 0 lets the system choose; if no message exists for the code, the
				// builder stays empty and an empty string is returned.
				FormatMessage(FORMAT_MESSAGE_FROM_SYSTEM, null, errorcode, 0, sbError,sbError.Capacity, null);
				return sbError.ToString();
			}
			catch (Exception)
			{
				return "";
			}
		}

		public bool unsafe_WriteFileEx(IntPtr hFile, byte[] lpBuffer, uint nNumberOfBytesToWrite, ref NativeOverlapped lpOverlapped, WriteFileCompletionDelegate lpCompletionRoutine)
		{
			try
			{
				// Returns true once the write is queued; completion is signalled later through
				// lpCompletionRoutine during an alertable wait on this thread.
				return WriteFileEx(hFile, lpBuffer, nNumberOfBytesToWrite, ref lpOverlapped, lpCompletionRoutine);
			}
			catch (Exception)
			{
				return false;
			}
		}

		public bool unsafe_ReadFileEx(IntPtr hFile, ref byte[] lpBuffer, uint nNumberOfBytesToRead, ref NativeOverlapped lpOverlapped, ReadFileCompletionDelegate lpCompletionRoutine)
		{
			try
			{
				// Returns true once the read is queued; the transferred byte count reaches
				// lpCompletionRoutine during an alertable wait.
				return ReadFileEx(hFile, lpBuffer, nNumberOfBytesToRead, ref lpOverlapped, lpCompletionRoutine);
			}
			catch (Exception)
			{
				return false;
			}
		}

		public unsafe byte[] unsafe_ReadFile(int readFileLength)
		{
			try
			{
				Int32 bytesRead = 0;
				byte[] byteBuffer = new byte[readFileLength];
				bool read;
				// The handle is opened for overlapped I/O, so the read gets its own overlapped
				// structure and waits for its result; the buffer stays fixed until then.
				NativeOverlapped readOverlapped = new NativeOverlapped();
				fixed (byte* buffer = byteBuffer)
				{
					// A read that completes at once and one left pending with ERROR_IO_PENDING are
					// both finished by GetOverlappedResult with bWait true, which blocks until the
					// read ends and sets bytesRead; any other error short-circuits to false.
					read = (ReadFile(HidHandle, buffer, readFileLength, ref bytesRead, (int*)&readOverlapped) || Marshal.GetLastWin32Error() == ERROR_IO_PENDING)
						&& GetOverlappedResult(HidHandle, &readOverlapped, ref bytesRead, true);
				}
				if (read)
				{
					// Trims the buffer to the bytes actually read: 65 requested and 65 read keeps
					// 65 bytes, while 8 read gives an 8-byte array.
					Array.Resize(ref byteBuffer, bytesRead);
					return byteBuffer;
				}
				else
				{
					// null marks a failed read, as it does for an exception.
					return null;
				}
			}
			catch (Exception)
			{
				return null;
			}

		}

		public Int32 unsafe_HidD_GetPreparsedData(Int32 hObject, ref Int32 pPHIDP_PREPARSED_DATA)
		{
			try
			{
				return HidD_GetPreparsedData(hObject, ref pPHIDP_PREPARSED_DATA);
			}
			catch (Exception)
			{
				return 0;
			}

		}

		public Int32 unsafe_HidP_GetCaps(Int32 pPreparsedData)
		{
			try
			{
				// Reset first, so a failed call leaves zeroed capabilities; the return is the
				// native HID status.
				myHIDP_CAPS = new HIDP_CAPS();
				return HidP_GetCaps(pPreparsedData, ref myHIDP_CAPS);
			}
			catch (Exception)
			{
				return 0;
			}
		}

		public UInt32 unsafe_SleepEx(UInt32 milliseconds, bool alertable)
		{
			try
			{
				// Returns 0 when the interval runs out and 192 (WAIT_IO_COMPLETION) when a
				// completion routine ended the sleep early.
				return SleepEx(milliseconds, alertable);
			}
			catch (Exception)
			{
				return 0;
			}
		}
	}
}
