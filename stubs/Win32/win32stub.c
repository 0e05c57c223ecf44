/* Stand-in for the Windows calls the program makes through user32.dll (device-change
 * notifications). Linux has no such service: registration gives no handle (NULL, the Win32
 * failure value, which Core ignores) and no WM_DEVICECHANGE ever arrives, so the licence key is
 * searched once at start as the code does. Mapped by a dllmap in ServiceApplication.Core.dll.config.
 * The kernel32 counter calls at the end serve the 520 driver (023). */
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

/* kernel32 high-resolution counter (023 PerformanceCounter.cs, mapped by a dllmap in
 * ServiceApplication.Devices.m520.Driver.dll.config): a real monotonic clock in nanoseconds. */
#include <time.h>

int QueryPerformanceCounter(long long *count)
{
    struct timespec ts;
    if (count == NULL || clock_gettime(CLOCK_MONOTONIC, &ts) != 0)
        return 0;
    *count = (long long)ts.tv_sec * 1000000000LL + ts.tv_nsec;
    return 1;
}

int QueryPerformanceFrequency(long long *frequency)
{
    if (frequency == NULL)
        return 0;
    *frequency = 1000000000LL;
    return 1;
}
