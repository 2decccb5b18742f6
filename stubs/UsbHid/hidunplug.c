/* Stand-in for the unplugging of a USB HID reader, loaded with LD_PRELOAD into the program that
 * uses the SDK. Reading an unplugged HID device fails; reading the pseudo-terminal that stands in
 * for it (see hidrelay.c) once the relay has closed it returns 0 bytes instead, which no HID read
 * does. This turns such a 0 from a pty into the failure (EIO); standard input, output and error,
 * which may be a terminal's pty, keep their end of file.
 *
 *   LD_PRELOAD=$PWD/stubs/bin/hidunplug.so mono ...
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>
#include <unistd.h>

/* Unix98 pty slaves, /dev/pts/N. */
#define PTY_SLAVE_MAJOR_FIRST 136
#define PTY_SLAVE_MAJOR_LAST 143

ssize_t read(int fd, void *buf, size_t count)
{
    static ssize_t (*real)(int, void *, size_t);
    if (!real)
        real = (ssize_t (*)(int, void *, size_t))dlsym(RTLD_NEXT, "read");
    ssize_t n = real(fd, buf, count);
    struct stat st;
    if (n == 0 && count > 0 && fd > 2 && fstat(fd, &st) == 0 && S_ISCHR(st.st_mode)
        && major(st.st_rdev) >= PTY_SLAVE_MAJOR_FIRST && major(st.st_rdev) <= PTY_SLAVE_MAJOR_LAST) {
        errno = EIO;
        return -1;
    }
    return n;
}
