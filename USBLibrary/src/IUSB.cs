/*
 * Declares what a USB HID connection offers: finding and opening a device by vendor and product
 * ID, blocking and completion-routine reads and writes, report size and error text.
 */
using System.Collections.Generic;
using System.Threading;

namespace USBLibrary
{
	public interface IUSB
	{
		bool Connected	{get;}
		bool ReadComplete	{get;}
		bool WriteComplete	{get;}
		bool ReadThreadComplete	{get;}
		bool WriteThreadComplete	{get;}
		void initializeObject(string vendorID, string productID);
		uint GetOutputReportByteLength();
		string GetLastError();
		bool Write(byte[] lpBuffer, uint nNumberOfBytesToWrite, ref NativeOverlapped lpOverlapped);
		byte[] Read(int fileLength);
		bool Read(out byte[] lpBuffer, uint nNumberOfBytesToRead, ref NativeOverlapped lpOverlapped);
		uint SleepEx(uint Milliseconds, bool Alertable);
		List<string> getDevices(bool useVendorID);
		bool Connect();
	}
}
