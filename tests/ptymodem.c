/*
 * Test helper, preloaded into the test run (LD_PRELOAD): Mono's SerialPort sets and reads the
 * modem lines (DTR, RTS) when it opens a port, and a pseudo-terminal has none, so the kernel
 * answers ENOTTY and the port cannot be opened. Here such a line reads as all lines low and
 * setting it succeeds, so the tests can open the pseudo-terminals made by socat as serial ports.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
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
    if (result == -1 && errno == ENOTTY &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        result = 0;
    }
    return result;
}
