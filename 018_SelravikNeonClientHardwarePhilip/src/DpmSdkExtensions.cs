/*
 * Extension helpers that copy SDK collection objects into plain string lists, strip trailing null
 * characters from SDK strings, and build keys that identify two kinds of device.
 */
using System;
using System.Collections.Generic;
using PIA.DpmCtrlLib;
using PIA.SpMikeCtrl;

namespace Selravik.Neon.Client.Hardware.Philips
{
	public static class DpmSdkExtensions
	{
		#region PIA.DpmCtrlLib
		public static List<string> ToFileNameList(this IDPMFileList dpmFileList)
		{
			var list = new List<string>();

			// The file list is indexed from 1 through Count inclusive, unlike the keyword contents
			// below, which start at 0.
			for (var i = 1; i <= dpmFileList.Count; i++)
			{
				list.Add(dpmFileList[i]);
			}

			return list;
		}

		public static List<string> GetKeywordContentList(this IDPMFileInfo dpmFileInfo)
		{
			var list = new List<string>();

			for (var i = 0; i < dpmFileInfo.KeywordContentCount; i++)
			{
				list.Add(TrimPhilipsString(dpmFileInfo.KeywordContentString[i]));
			}

			return list;
		}

		/// <summary>
		/// DPM SDK returns empty char(s) at the end of every string. We do not want these trailing character(s) in the application.
		/// </summary>
		public static string TrimPhilipsString(this string s)
		{
			// Only trailing '\0' characters are removed, so "abc\0\0" becomes "abc" while spaces
			// and embedded nulls stay.
			return s.TrimEnd('\0');
		}

		#endregion

		#region PIA.SpMikeCtrl
		public static string GetUniqueKey(this ISpmDeviceInfo device)
		{
			// The key joins the type name and serial number with a hyphen.
			return (device.DeviceTypeName + "-" + device.SerialNumber);
		}
		#endregion

		#region PIA.DpmCtrlLib
		public static string GetUniqueKey(this IDPMDevice device)
		{
			// This key joins the device name from the capabilities object and the MAC address with
			// a hyphen.
			return device.DeviceCapacilities.DeviceName + "-" + device.MACAddress;
		}
		#endregion

	}
}
