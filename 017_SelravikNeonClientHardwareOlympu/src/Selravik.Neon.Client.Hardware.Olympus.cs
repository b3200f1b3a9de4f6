/*
 * Extension methods over the Olympus audio COM interop: one gets a device's settings interface by
 * asking the device for a function interface by IID and wrapping the returned raw pointer as a
 * managed object, and the other copies a device file enumerator into a list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Selravik.Neon.Client.Hardware.Olympus
{
    public static class OlympusSdkExtensions
    {
        private static readonly Guid IID_IOADvrSettings3 = new Guid("d27e602d-5d5a-4c0c-ab9f-9538251d7f3e");


        public static interop.OlyAudCom.IOADvrSettings3 GetDvrSettings(
            this interop.OlyAudCom.IOADvrDevice dvrDevice)
        {
            return dvrDevice.GetDvrFunctionInterface<interop.OlyAudCom.IOADvrSettings3>(IID_IOADvrSettings3);
        }


        private static TDvrFunctionInterface
            GetDvrFunctionInterface<TDvrFunctionInterface>(this interop.OlyAudCom.IOADvrDevice dvrDevice,
                Guid interfaceGuid)
        {
            dvrDevice.QueryDvrFunctionInterface(ref interfaceGuid, out IntPtr ptr);

            TDvrFunctionInterface Result;
            try
            {
                // The runtime wrapper holds its own reference to the object, so the reference from
                // the query is released in finally, even when the cast throws.
                Result = (TDvrFunctionInterface) Marshal.GetObjectForIUnknown(ptr);
            }
            finally
            {
                Marshal.Release(ptr);
            }

            return Result;
        }

        public static List<interop.OlyAudCom.OADeviceFile> ToList(this interop.OlyAudCom.IOAEnumDvrFile oaFileList)
        {
            var ResultList = new List<interop.OlyAudCom.OADeviceFile>();

            // A null enumerator yields an empty list.
            if (oaFileList == null)
            {
                return ResultList;
            }

            // Next is called once per counted entry, so the list keeps the enumeration order.
            for (int Idx = 0; Idx < oaFileList.Count; Idx++)
            {
                var DeviceFile = oaFileList.Next();
                ResultList.Add(DeviceFile);
            }

            return ResultList;
        }
    }
}
