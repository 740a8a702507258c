using System;
using System.Collections.Generic;
using System.Threading;

namespace USBLibrary
{
	/// <summary>
	/// Opens the first HID interface whose path contains the vendor and product IDs. The handle
	/// lives in USB.HidHandle.
	/// </summary>
	public class USBDevices : IUSB
	{
		private int deviceCount;    //Number of USB devices Connected to the specified GUID.
		private bool connectionState;
		private bool writeFinished;
		private bool readFinished;

		/// <summary>
		/// Caps are fetched once. While OutputReportByteLength is nonzero the cached value is
		/// returned; when not connected the cached value, 0 at first, is returned.
		/// </summary>
		public uint GetOutputReportByteLength()
		{
			int PreparsedData = 0;
			if ((Connected) && (USB.myHIDP_CAPS.OutputReportByteLength == 0))
			{
				//  Get the PreparsedData
				if (USB.unsafe_HidD_GetPreparsedData(USB.HidHandle, ref PreparsedData) != 0)
				{
					//  Get the Capabilities
					USB.unsafe_HidP_GetCaps(PreparsedData);
				}
			}
			return USB.myHIDP_CAPS.OutputReportByteLength;
		}
		public bool Connected
		{
			get
			{
				return connectionState;
			}
		}

		public bool ReadComplete
		{
			get
			{
				return readFinished;
			}
		}
		public bool WriteComplete
		{
			get
			{
				return writeFinished;
			}
		}
		/// <summary>
		/// Constant true: reads and writes here start no threads of their own.
		/// </summary>
		public bool ReadThreadComplete
		{
			get
			{
				return true;
			}
		}
		public bool WriteThreadComplete
		{
			get
			{
				return true;
			}
		}
		// Setup some variables for the USB system. There are initialised when the object is
		// created.
		private string devicePath;              //Device Path string.
		private string vendorID;                //VendorID
		private string productID;               //ProductID
												//  Create a new object for the USBWINAPI class
		private USBWINAPI USB;
		USBWINAPI.WriteFileCompletionDelegate writeDelegate;

		USBWINAPI.ReadFileCompletionDelegate readDelegate;

		string fullUSBString;

		public string USBDevicePath
		{
			get
			{
				return fullUSBString;
			}
		}

		/// <summary>
		/// Connect runs before the completion delegates are created, so check Connected before
		/// using the object.
		/// </summary>
		public USBDevices(string vID, string pID)
		{
			vendorID = vID;
			productID = pID;
			devicePath = string.Empty;
			USB = new USBWINAPI();
			fullUSBString = string.Empty;
			Connect();
			// The delegates are kept in fields so the collector cannot reclaim them while native
			// code may still call them.
			writeDelegate = new USBWINAPI.WriteFileCompletionDelegate(WriteFileExFinished);
			readDelegate  = new USBWINAPI.ReadFileCompletionDelegate(ReadFileExFinished);
		}

		public USBDevices()
		{
			devicePath = "";
			vendorID = "";
			productID = "";
			USB = new USBWINAPI();
			fullUSBString = string.Empty;
		}

		public void initializeObject(string vID, string pID)
		{
			vendorID = vID;
			productID = pID;
			Connect();
			writeDelegate = new USBWINAPI.WriteFileCompletionDelegate(WriteFileExFinished);
			readDelegate  = new USBWINAPI.ReadFileCompletionDelegate(ReadFileExFinished);
		}

		public string GetLastError()
		{
			// Return the last error message.
			return USB.GetLastErrorMessage();
		}

		/// <summary>
		/// The completion routine runs only when this thread enters an alertable wait, such as
		/// SleepEx with alertable true. Until then WriteComplete stays false.
		/// </summary>
		public bool Write(byte[] lpBuffer, uint nNumberOfBytesToWrite, ref NativeOverlapped lpOverlapped)
		{
			// Cleared before issuing so a true left from an earlier write is not taken as this
			// write's completion.
			writeFinished = false;
			return USB.unsafe_WriteFileEx((IntPtr)USB.HidHandle, lpBuffer, nNumberOfBytesToWrite, ref lpOverlapped, writeDelegate);
		}

		private void WriteFileExFinished(uint dwErrorCode, uint dwNumberOfBytesTransfered, ref NativeOverlapped lpOverlapped)
		{
			writeFinished = true;
		}
		public byte[] Read(int fileLength)
		{
			readFinished = false;
			// Return the byte[] from the  USB read.
			return USB.unsafe_ReadFile(fileLength);
		}

		/// <summary>
		/// ReadComplete turns true only after the routine runs during an alertable wait on this
		/// thread.
		/// </summary>
		public bool Read(out byte[] lpBuffer, uint nNumberOfBytesToRead, ref NativeOverlapped lpOverlapped)
		{
			readFinished = false;
			lpBuffer = new byte[nNumberOfBytesToRead];
			return USB.unsafe_ReadFileEx((IntPtr)USB.HidHandle, ref lpBuffer, nNumberOfBytesToRead, ref lpOverlapped, readDelegate);
		}

		private void ReadFileExFinished(uint dwErrorCode, uint dwNumberOfBytesTransfered, ref NativeOverlapped lpOverlapped)
		{
			readFinished = true;
		}

		/// <summary>
		/// With useVendorID false every HID interface path is listed. With true, only paths
		/// containing vendorID are kept.
		/// </summary>
		public List<string> getDevices(bool useVendorID)
		{
			var returnStrings = new List<string>(); 

			deviceCount = 0;        //No USB Devices Connected.
			devicePath = "";        //No path name.

			// Setup variables for the USB system and call the subroutings.
			USB.unsafe_HidD_GetHidGuid();
			USB.unsafe_SetupDiGetClassDevs();

			var iSetupDiEnumDeviceInterfaces = -1;
			var myDeviceInterfaceIndex = 0;
			var requiredSize = 0;

			while (iSetupDiEnumDeviceInterfaces != 0)
			{
				// Call the SetupDiEnumDeviceInterfaces and then call the SetupDiGetDeviceInterfaceDetail to
				// get the device path in an unsafe way.
				iSetupDiEnumDeviceInterfaces = USB.unsafe_SetupDiEnumDeviceInterfaces(myDeviceInterfaceIndex);
				// The pass past the last interface has no path to list.
				if (iSetupDiEnumDeviceInterfaces == 0)
				{
					break;
				}
				// The first call only gets the required size; the second passes it as the buffer
				// size to fetch the path.
				USB.unsafe_SetupDiGetDeviceInterfaceDetail(ref requiredSize, 0);
				USB.unsafe_SetupDiGetDeviceInterfaceDetailx(ref requiredSize, requiredSize);

				if(useVendorID)
				{
					// The search is case-sensitive, and "> 0" rejects a match at index 0.
					if (USB.DevicePathName.IndexOf(vendorID) > 0)
					{
						returnStrings.Add(USB.DevicePathName);
					}
				}
				else
				{
					returnStrings.Add(USB.DevicePathName);
				}

				myDeviceInterfaceIndex++;


			}
			return returnStrings;
		}

		public bool Disconnect()
		{
			connectionState = false;
			return USB.unsafe_CloseHandle(USB.HidHandle) != 0;
		}


		public bool Connect()
		{
			return searchDevice();
		}

		private bool searchDevice()
		{
			bool deviceFound = false;

			deviceCount = 0;
			devicePath = "";

			// Setup variables for the USB system and call the subroutines.
			USB.unsafe_HidD_GetHidGuid();
			USB.unsafe_SetupDiGetClassDevs();

			var iSetupDiEnumDeviceInterfaces = -1;
			var myDeviceInterfaceIndex = 0;
			var requiredSize = 0;


			while (iSetupDiEnumDeviceInterfaces != 0)
			{
				// Call the SetupDiEnumDeviceInterfaces and then call the SetupDiGetDeviceInterfaceDetail to
				// get the device path in an unsafe way.
				iSetupDiEnumDeviceInterfaces = USB.unsafe_SetupDiEnumDeviceInterfaces(myDeviceInterfaceIndex);
				USB.unsafe_SetupDiGetDeviceInterfaceDetail(ref requiredSize, 0);
				USB.unsafe_SetupDiGetDeviceInterfaceDetailx(ref requiredSize, requiredSize);

				// Checks the VendorID and the ProductID.
				var stringSearch = vendorID + "&pid" + productID;

				if (USB.DevicePathName.IndexOf(stringSearch) > 0)
				{
					// The device was found.
					// Save this in fullUSBString
					fullUSBString = USB.DevicePathName;
					//Get the device path name.
					deviceCount = myDeviceInterfaceIndex;
					devicePath = USB.DevicePathName;

					//  Get information on the device, its handle and its capabilities.
					deviceFound = true;

					// Re-enumerates the matched index to reload the interface data before reading
					// the path again for CreateFile.
					USB.unsafe_SetupDiEnumDeviceInterfaces(deviceCount);

					// Call the SetupDiGetDeviceInterfaceDetail to
					// get the device path in an unsafe way.
					//  With the path name get a Handle to the device for access.
					requiredSize = 0;
					USB.unsafe_SetupDiGetDeviceInterfaceDetail(ref requiredSize, 0);
					USB.unsafe_SetupDiGetDeviceInterfaceDetailx(ref requiredSize, 0);
					// Connected reflects only that a path matched; whether the open worked shows
					// in HidHandle. A handle left open by an earlier Connect is closed first.
					if (USB.HidHandle != -1)
					{
						USB.unsafe_CloseHandle(USB.HidHandle);
					}
					USB.unsafe_CreateFile(devicePath);        //Returns a handle for the open file IF successfull.

					break;  // Found device so stop.
				}

				myDeviceInterfaceIndex++;
			}

			return connectionState = deviceFound;
		}

		public uint SleepEx(uint Milliseconds, bool Alertable)
		{
			return USB.unsafe_SleepEx(Milliseconds, Alertable);
		}
	}
}
