/*
 * Stand-in glue for the TSC-E2 stand-in (not part of the product): an LD_PRELOAD shim for Mono's
 * SerialPort. Mono opens /dev/ttyS0 by default; this opens the terminal named by TSCE2_TTY (the
 * stand-in's pseudo-terminal) in its place. A pseudo-terminal has no modem lines, so the
 * TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC calls that Mono makes fail with ENOTTY: they are answered
 * here, with DSR, CTS and CD up.
 * Build: gcc -shared -fPIC -o e2serial.so e2serial.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <fcntl.h>
#include <stdarg.h>
#include <stdlib.h>
#include <string.h>
#include <sys/ioctl.h>

static const char *mapped(const char *path)
{
    const char *tty = getenv("TSCE2_TTY");
    if (tty && path && (strcmp(path, "/dev/ttyS0") == 0 || strcmp(path, "ttyS0") == 0))
        return tty;
    return path;
}

#define OPEN_SHIM(name)                                                     \
    int name(const char *path, int flags, ...)                              \
    {                                                                       \
        static int (*real)(const char *, int, ...);                         \
        va_list ap;                                                         \
        mode_t mode;                                                        \
        if (!real) real = dlsym(RTLD_NEXT, #name);                          \
        va_start(ap, flags);                                                \
        mode = va_arg(ap, mode_t);                                          \
        va_end(ap);                                                         \
        return real(mapped(path), flags, mode);                             \
    }

OPEN_SHIM(open)
OPEN_SHIM(open64)

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int rc;
    if (!real) real = dlsym(RTLD_NEXT, "ioctl");
    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    rc = real(fd, request, arg);
    if (rc == -1 && (errno == ENOTTY || errno == EINVAL)) {
        switch (request) {
        case TIOCMGET:
            *(int *)arg = TIOCM_DSR | TIOCM_CTS | TIOCM_CD;
            return 0;
        case TIOCMSET:
        case TIOCMBIS:
        case TIOCMBIC:
            return 0;
        }
    }
    return rc;
}
