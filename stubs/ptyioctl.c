/*
 * Stand-in support for the dongle stand-in (stubs/dongle.py), loaded with LD_PRELOAD: lets its
 * pseudo-terminal accept the serial-line ioctls that Mono's SerialPort sends on Open (modem lines
 * and the custom baud rate) and that a pty refuses. Each is passed on first; only a refusal with
 * ENOTTY is answered as success, so real serial ports and every other call are left alone.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <linux/serial.h>
#include <stdarg.h>
#include <string.h>
#include <sys/ioctl.h>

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
