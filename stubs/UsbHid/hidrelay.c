/* Stand-in for a USB HID reader's cable: joins a pseudo-terminal to the reader stand-in's TCP port.
 * The SDK opens the pseudo-terminal through the link LINK (see UsbHidWINAPI.cs) and speaks in 65-byte
 * reports, byte 0 the report id 0. Each report from the SDK goes on as its 64 data bytes; the
 * reader's bytes come back cut into such reports, one report a write, zero-padded. When the reader
 * hangs up, the link goes and the pseudo-terminal closes, so the SDK's next read fails (the device
 * was unplugged; see hidunplug.c).
 *
 *   hidrelay LINK PORT
 */
#define _GNU_SOURCE
#include <arpa/inet.h>
#include <fcntl.h>
#include <poll.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <termios.h>
#include <unistd.h>

#define REPORT 65

int main(int argc, char **argv)
{
    if (argc != 3) {
        fprintf(stderr, "usage: hidrelay LINK PORT\n");
        return 2;
    }
    int master = posix_openpt(O_RDWR | O_NOCTTY);
    if (master < 0 || grantpt(master) || unlockpt(master))
        return perror("pty"), 1;
    struct termios raw;
    tcgetattr(master, &raw);
    cfmakeraw(&raw);
    tcsetattr(master, TCSANOW, &raw);
    /* Held open so that the pty stays up while no host has the device open. */
    int slave = open(ptsname(master), O_RDWR | O_NOCTTY);

    int reader = socket(AF_INET, SOCK_STREAM, 0);
    struct sockaddr_in addr = { .sin_family = AF_INET, .sin_port = htons(atoi(argv[2])) };
    addr.sin_addr.s_addr = htonl(INADDR_LOOPBACK);
    if (connect(reader, (struct sockaddr *)&addr, sizeof addr))
        return perror("connect"), 1;
    unlink(argv[1]);
    if (symlink(ptsname(master), argv[1]))
        return perror("symlink"), 1;
    printf("%s\n", argv[1]);
    fflush(stdout);

    unsigned char in[REPORT], out[REPORT];
    int have = 0;
    struct pollfd fds[2] = { { master, POLLIN }, { reader, POLLIN } };
    while (poll(fds, 2, -1) > 0) {
        if (fds[0].revents & POLLIN) {
            ssize_t n = read(master, in + have, REPORT - have);
            if (n <= 0)
                break;
            have += n;
            if (have == REPORT) {
                send(reader, in + 1, REPORT - 1, 0);
                have = 0;
            }
        }
        if (fds[1].revents & (POLLIN | POLLHUP | POLLERR)) {
            memset(out, 0, REPORT);
            ssize_t n = recv(reader, out + 1, REPORT - 1, 0);
            if (n <= 0)
                break;
            write(master, out, REPORT);
        }
    }
    unlink(argv[1]);
    close(slave);
    close(master);
    return 0;
}
