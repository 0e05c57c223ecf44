/*
 * Registers a window to receive WM_DEVICECHANGE notifications for device interfaces of every
 * class, and unregisters it with the handle that registration returned. Arrival and removal show
 * up as DEVICE_ARRIVAL and DEVICE_REMOVECOMPLETE.
 */
using System;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace ServiceApplication.Core
{
    public static class Win32
    {
        public const int WM_DEVICECHANGE = 0x0219;
        public const int DEVICE_ARRIVAL = 0x8000;
        public const int DEVICE_REMOVECOMPLETE = 0x8004;
        
        private const int DEVICE_NOTIFY_ALL_INTERFACE_CLASSES = 4;
        private const int DEVTYP_DEVICEINTERFACE = 5;

        private const int DBT_DEVTYP_DEVICEINTERFACE = 5;
        private const int DBT_DEVTYP_HANDLE = 6;
        private const int DBT_DEVTYP_OEM = 0;
        private const int DBT_DEVTYP_PORT = 3;
        private const int DBT_DEVTYP_VOLUME = 2;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr RegisterDeviceNotification(IntPtr hwnd, DeviceBroadcastInterface oInterface, uint nFlags);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UnregisterDeviceNotification(IntPtr hHandle);

        public static IntPtr RegisterForUsbEvents(IntPtr hWnd)
        {
            DeviceBroadcastInterface devBrInterface = new DeviceBroadcastInterface();
            // The size field tells the API how big the structure is. With Pack = 1 and a
            // 256-character Unicode name, that is 4 + 4 + 4 + 16 + 512 = 540 bytes.
            devBrInterface.Size = Marshal.SizeOf(devBrInterface);
            devBrInterface.ClassGuid = Guid.Empty;
            devBrInterface.DeviceType = DEVTYP_DEVICEINTERFACE;
            devBrInterface.Reserved = 0;

            // With the all-classes flag, ClassGuid is ignored. A zero handle means registration
            // failed, and GetLastError holds the reason.
            return RegisterDeviceNotification(hWnd, devBrInterface, DEVICE_NOTIFY_ALL_INTERFACE_CLASSES);
        }

        public static bool UnregisterForUsbEvents(IntPtr hHandle)
        {
            return UnregisterDeviceNotification(hHandle);
        }


        /// <summary>
        /// Because it is a class, it is marshaled by reference, so the API receives a pointer to
        /// this sequential layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
        public class DeviceBroadcastInterface
        {
            public Int32 Size;
            public Int32 DeviceType;
            public Int32 Reserved;
            public Guid ClassGuid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string Name;
        }

        /// <summary>
        /// Three 32-bit fields totalling 12 bytes: the common header that begins each device-change
        /// broadcast.
        /// </summary>
        public struct DEV_BROADCAST_HDR
        {
            public UInt32 dbch_Size;
            public UInt32 dbch_DeviceType;
            public UInt32 dbch_Reserved;
        }
    }
}
