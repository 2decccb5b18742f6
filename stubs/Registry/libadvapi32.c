/* Stand-in for the Windows registry calls (advapi32.dll) that ExampleFindDeviceCom makes: the key
 * HKEY_LOCAL_MACHINE\HARDWARE\DEVICEMAP\SERIALCOMM lists the serial ports present, one value each,
 * its data the port's path. Here the ports present are the ttyS*, ttyUSB* and ttyACM* devices of
 * the folder that SERIALCOMM_DIR names (/dev when unset). Mono loads this as libadvapi32.so.
 */
#define _GNU_SOURCE
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define ERROR_SUCCESS 0
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_MORE_DATA 234
#define ERROR_NO_MORE_ITEMS 259
#define SERIALCOMM_KEY 1

static int serial(const struct dirent *entry)
{
    return !strncmp(entry->d_name, "ttyS", 4) || !strncmp(entry->d_name, "ttyUSB", 6) || !strncmp(entry->d_name, "ttyACM", 6);
}

int RegOpenKeyA(unsigned int root, const char *subKey, int *key)
{
    if (root != 0x80000002u || !subKey || strcasecmp(subKey, "HARDWARE\\DEVICEMAP\\SERIALCOMM"))
        return ERROR_FILE_NOT_FOUND;
    *key = SERIALCOMM_KEY;
    return ERROR_SUCCESS;
}

/* Value index: name \Device\Serial<index>, data the index-th port's path with its terminator. */
int RegEnumValueA(int key, int index, char *name, int *nameSize, int reserved, int type, char *data, int *dataSize)
{
    if (key != SERIALCOMM_KEY)
        return ERROR_FILE_NOT_FOUND;
    const char *dir = getenv("SERIALCOMM_DIR") ? getenv("SERIALCOMM_DIR") : "/dev";
    struct dirent **ports;
    int count = scandir(dir, &ports, serial, alphasort);
    int result = ERROR_NO_MORE_ITEMS;
    if (index >= 0 && index < count) {
        char path[4096];
        int length = snprintf(path, sizeof path, "%s/%s", dir, ports[index]->d_name) + 1;
        int nameLength = snprintf(NULL, 0, "\\Device\\Serial%d", index) + 1;
        if (length > *dataSize || nameLength > *nameSize) {
            result = ERROR_MORE_DATA;
        } else {
            snprintf(name, *nameSize, "\\Device\\Serial%d", index);
            memcpy(data, path, length);
            result = ERROR_SUCCESS;
        }
        *nameSize = nameLength - 1;
        *dataSize = length;
    }
    for (int i = 0; i < count; i++)
        free(ports[i]);
    if (count >= 0)
        free(ports);
    return result;
}

int RegCloseKey(int key)
{
    return key == SERIALCOMM_KEY ? ERROR_SUCCESS : ERROR_FILE_NOT_FOUND;
}
