/* Stand-in for the Windows calls the program makes through user32.dll (device-change
 * notifications). Linux has no such service: registration gives no handle (NULL, the Win32
 * failure value, which Core ignores) and no WM_DEVICECHANGE ever arrives, so the licence key is
 * searched once at start as the code does. Mapped by a dllmap in ServiceApplication.Core.dll.config. */
#include <stddef.h>

void *RegisterDeviceNotification(void *hwnd, void *filter, unsigned int flags)
{
    (void)hwnd; (void)filter; (void)flags;
    return NULL;
}

int UnregisterDeviceNotification(void *handle)
{
    (void)handle;
    return 0;
}
