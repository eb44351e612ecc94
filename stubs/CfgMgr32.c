/* Stand-in for Windows's CfgMgr32.dll, built into libCfgMgr32.so for Mono: only the two functions
 * that libUsbContorl imports. The device interfaces present are the entries of the folder named by
 * the environment variable DEVICE_DIR whose names end in the interface class GUID in braces, as
 * Windows interface paths do. Their full paths are answered as a UTF-16 multi-string: each path
 * ends in NUL and one more NUL ends the list (each byte of a path becomes one char, so paths are
 * taken to be ASCII). */
#include <dirent.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define CR_SUCCESS 0x00
#define CR_BUFFER_SMALL 0x1A

typedef struct { uint32_t data1; uint16_t data2, data3; uint8_t data4[8]; } GUID;

static const char *class_guid;

static int has_class_guid(const struct dirent *entry)
{
    size_t n = strlen(entry->d_name), g = strlen(class_guid);
    return n >= g && strcasecmp(entry->d_name + n - g, class_guid) == 0;
}

/* Writes the multi-string into buffer when it holds length chars; answers the chars it needs. */
static uint32_t interface_list(const GUID *guid, uint16_t *buffer, uint32_t length)
{
    char braces[40];
    snprintf(braces, sizeof braces, "{%08x-%04x-%04x-%02x%02x-%02x%02x%02x%02x%02x%02x}", guid->data1, guid->data2,
             guid->data3, guid->data4[0], guid->data4[1], guid->data4[2], guid->data4[3], guid->data4[4],
             guid->data4[5], guid->data4[6], guid->data4[7]);
    class_guid = braces;
    const char *dir = getenv("DEVICE_DIR");
    struct dirent **entries = NULL;
    int count = dir ? scandir(dir, &entries, has_class_guid, alphasort) : 0;
    uint32_t size = 0;
    for (int i = 0; i < count; i++) {
        char path[4096];
        snprintf(path, sizeof path, "%s/%s", dir, entries[i]->d_name);
        for (char *p = path; ; p++) {
            if (buffer && size < length) buffer[size] = (unsigned char)*p;
            size++;
            if (!*p) break;
        }
        free(entries[i]);
    }
    free(entries);
    if (buffer && size < length) buffer[size] = 0;
    return size + 1;
}

uint32_t CM_Get_Device_Interface_List_Size(uint32_t *size, const GUID *interfaceClassGuid, const uint16_t *deviceID, uint32_t flags)
{
    *size = interface_list(interfaceClassGuid, NULL, 0);
    return CR_SUCCESS;
}

uint32_t CM_Get_Device_Interface_List(const GUID *interfaceClassGuid, const uint16_t *deviceID, uint16_t *buffer, uint32_t bufferLength, uint32_t flags)
{
    return interface_list(interfaceClassGuid, buffer, bufferLength) > bufferLength ? CR_BUFFER_SMALL : CR_SUCCESS;
}
