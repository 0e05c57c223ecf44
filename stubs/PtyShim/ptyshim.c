/* Stand-in for the modem-line ioctls of a real serial port: LD_PRELOAD shim that lets Mono's
   SerialPort open a pseudo-terminal (socat PTY). TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC succeed when
   the real call fails with ENOTTY/EINVAL; TIOCMGET then reports DSR|CTS|CD.
   Build: gcc -shared -fPIC -o ptyshim.so ptyshim.c -ldl
   Use:   LD_PRELOAD=/path/to/ptyshim.so mono ... */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long req, ...)
{
    static int (*real)(int, unsigned long, ...) = 0;
    va_list ap;
    void *arg;
    int r;
    va_start(ap, req);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real)
        real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    r = real(fd, req, arg);
    if (r == -1 && (errno == ENOTTY || errno == EINVAL) &&
        (req == TIOCMGET || req == TIOCMSET || req == TIOCMBIS || req == TIOCMBIC)) {
        if (req == TIOCMGET)
            *(int *)arg = TIOCM_DSR | TIOCM_CTS | TIOCM_CD;
        errno = 0;
        return 0;
    }
    return r;
}
