/* Stand-in for a serial port's modem lines (DTR, RTS, CTS, DSR, CD) on a pseudo-terminal. The serial
 * line here is a pty that socat joins to the reader stand-in's TCP port; a pty has no modem lines,
 * so the modem-line ioctls Mono's SerialPort issues fail with ENOTTY. Loaded with LD_PRELOAD, this
 * answers them for any terminal that refuses them, from lines it keeps itself, and passes every
 * other ioctl through to the real one.
 *
 *   LD_PRELOAD=$PWD/stubs/bin/ptymodem.so mono ...
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

static int lines;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real)
        real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real(fd, request, arg);
    if (result == -1 && errno == ENOTTY && isatty(fd)) {
        switch (request) {
        case TIOCMGET: *(int *)arg = lines; return 0;
        case TIOCMSET: lines = *(int *)arg; return 0;
        case TIOCMBIS: lines |= *(int *)arg; return 0;
        case TIOCMBIC: lines &= ~*(int *)arg; return 0;
        }
    }
    return result;
}
