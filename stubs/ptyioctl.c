/*
 * Stand-in support for the dongle stand-in (stubs/dongle.py), loaded with LD_PRELOAD: lets its
 * pseudo-terminal accept the serial-line ioctls that Mono's SerialPort sends on Open (modem lines
 * and the custom baud rate) and that a pty refuses. Each is passed on first; only a refusal with
 * ENOTTY is answered as success, so real serial ports and every other call are left alone.
 * It also lets a close end a pending read, as closing a COM port does on Windows: close() counts
 * the closes of each descriptor, and a poll() (or the __poll_chk that Mono's serial read calls) on
 * one descriptor that is a tty waits in slices of 100 ms within its own timeout, and returns 1 with
 * POLLNVAL once that descriptor has been closed since it began. Every other poll passes straight on.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <linux/serial.h>
#include <poll.h>
#include <stdarg.h>
#include <string.h>
#include <sys/ioctl.h>
#include <unistd.h>

#define MAX_FDS 4096

static unsigned closes[MAX_FDS];

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    void *arg;
    int result;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY)
    {
        switch (request)
        {
        case TIOCMGET:
            *(int *)arg = TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
            return 0;
        case TIOCGSERIAL:
            memset(arg, 0, sizeof(struct serial_struct));
            ((struct serial_struct *)arg)->baud_base = 4000000;
            return 0;
        case TIOCMSET:
        case TIOCMBIS:
        case TIOCMBIC:
        case TIOCSSERIAL:
            return 0;
        }
    }
    return result;
}

int close(int fd)
{
    static int (*real_close)(int);

    if (!real_close)
        real_close = (int (*)(int))dlsym(RTLD_NEXT, "close");
    if (fd >= 0 && fd < MAX_FDS)
        __atomic_add_fetch(&closes[fd], 1, __ATOMIC_SEQ_CST);
    return real_close(fd);
}

int poll(struct pollfd *fds, nfds_t nfds, int timeout)
{
    static int (*real_poll)(struct pollfd *, nfds_t, int);
    unsigned seen;
    int fd, slice, result;

    if (!real_poll)
        real_poll = (int (*)(struct pollfd *, nfds_t, int))dlsym(RTLD_NEXT, "poll");
    fd = nfds == 1 ? fds[0].fd : -1;
    if (fd < 0 || fd >= MAX_FDS || !isatty(fd))
        return real_poll(fds, nfds, timeout);
    seen = __atomic_load_n(&closes[fd], __ATOMIC_SEQ_CST);
    for (;;)
    {
        slice = timeout < 0 || timeout > 100 ? 100 : timeout;
        result = real_poll(fds, 1, slice);
        if (result != 0)
            return result;
        if (__atomic_load_n(&closes[fd], __ATOMIC_SEQ_CST) != seen)
        {
            fds[0].revents = POLLNVAL;
            return 1;
        }
        if (timeout >= 0 && (timeout -= slice) <= 0)
            return 0;
    }
}

int __poll_chk(struct pollfd *fds, nfds_t nfds, int timeout, size_t fdslen)
{
    return poll(fds, nfds, timeout);
}
