/* Stand-in for Windows's kernel32.dll, built into libkernel32.so for Mono: only the functions that
 * libUsbContorl imports, over POSIX open/write/read/close. A name with no '/' (a DOS device name
 * such as "LPT1") is looked up in the folder named by the environment variable DEVICE_DIR. Every
 * device is opened as it exists (OPEN_EXISTING) and non-blocking, so a read with nothing waiting
 * fails at once. */
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define GENERIC_READ 0x80000000u
#define GENERIC_WRITE 0x40000000u
#define INVALID_HANDLE_VALUE ((intptr_t)-1)

/* UTF-16 name to UTF-8; the caller frees the result. */
static char *utf8_from_utf16(const uint16_t *name)
{
    size_t n = 0;
    while (name[n]) n++;
    char *out = malloc(4 * n + 1), *p = out;
    for (size_t i = 0; i < n; i++) {
        uint32_t c = name[i];
        if (c >= 0xD800 && c < 0xDC00 && name[i + 1] >= 0xDC00 && name[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (name[++i] - 0xDC00);
        if (c < 0x80) *p++ = c;
        else if (c < 0x800) { *p++ = 0xC0 | c >> 6; *p++ = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { *p++ = 0xE0 | c >> 12; *p++ = 0x80 | (c >> 6 & 0x3F); *p++ = 0x80 | (c & 0x3F); }
        else { *p++ = 0xF0 | c >> 18; *p++ = 0x80 | (c >> 12 & 0x3F); *p++ = 0x80 | (c >> 6 & 0x3F); *p++ = 0x80 | (c & 0x3F); }
    }
    *p = 0;
    return out;
}

intptr_t CreateFileW(const uint16_t *fileName, uint32_t desiredAccess, uint32_t shareMode, void *securityAttributes,
                     uint32_t creationDisposition, uint32_t flagsAndAttributes, void *templateFile)
{
    if (!fileName) return INVALID_HANDLE_VALUE;
    char *name = utf8_from_utf16(fileName);
    char *path = name;
    const char *dir = getenv("DEVICE_DIR");
    if (!strchr(name, '/') && dir) {
        path = malloc(strlen(dir) + strlen(name) + 2);
        sprintf(path, "%s/%s", dir, name);
    }
    int rw = desiredAccess & GENERIC_READ ? (desiredAccess & GENERIC_WRITE ? O_RDWR : O_RDONLY) : O_WRONLY;
    int fd = open(path, rw | O_NONBLOCK | O_NOCTTY);
    if (path != name) free(path);
    free(name);
    return fd < 0 ? INVALID_HANDLE_VALUE : fd;
}

int WriteFile(intptr_t handle, const void *buffer, uint32_t numberOfBytesToWrite, uint32_t *numberOfBytesWritten, void *overlapped)
{
    ssize_t n = write((int)handle, buffer, numberOfBytesToWrite);
    *numberOfBytesWritten = n < 0 ? 0 : (uint32_t)n;
    return n >= 0;
}

int ReadFile(intptr_t handle, void *buffer, uint32_t numberOfBytesToRead, uint32_t *numberOfBytesRead, void *overlapped)
{
    ssize_t n = read((int)handle, buffer, numberOfBytesToRead);
    *numberOfBytesRead = n < 0 ? 0 : (uint32_t)n;
    return n >= 0;
}

int CloseHandle(intptr_t handle)
{
    return close((int)handle) == 0;
}
