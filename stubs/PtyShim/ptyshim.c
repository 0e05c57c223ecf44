/*
 * Stands in for: the modem-control lines of a real serial port.
 *
 * Device simulators run on a pseudo-terminal (socat). Mono's SerialPort.Open asks the modem lines
 * with ioctl TIOCMGET, which a pty refuses with ENOTTY, so Open fails ("Inappropriate ioctl for
 * device"). Preloaded into the program (LD_PRELOAD), this shim lets TIOCMGET/TIOCMSET/TIOCMBIS/
 * TIOCMBIC succeed when the real call fails with ENOTTY or EINVAL; TIOCMGET then reports
 * DSR, CTS and CD on. Every other ioctl, and every call on a real port, goes through unchanged.
 *
 * Build: make -C stubs/PtyShim   (gives stubs/PtyShim/libptyshim.so)
 * Use:   LD_PRELOAD=$PWD/stubs/PtyShim/libptyshim.so mono ...
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

typedef int (*ioctl_fn)(int, unsigned long, ...);

int ioctl(int fd, unsigned long req, ...)
{
	static ioctl_fn real;
	va_list ap;
	void *arg;
	int r;

	va_start(ap, req);
	arg = va_arg(ap, void *);
	va_end(ap);

	if (!real)
		real = (ioctl_fn)dlsym(RTLD_NEXT, "ioctl");

	r = real(fd, req, arg);
	if (r == -1 && (errno == ENOTTY || errno == EINVAL) &&
	    (req == TIOCMGET || req == TIOCMSET || req == TIOCMBIS || req == TIOCMBIC)) {
		if (req == TIOCMGET && arg)
			*(int *)arg = TIOCM_DSR | TIOCM_CTS | TIOCM_CD;
		errno = 0;
		return 0;
	}
	return r;
}
