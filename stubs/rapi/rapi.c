/*
 * Stand-in for the device side of rapi.dll, ActiveSync's remote API to a connected Windows CE
 * device. Built as bin/librapi.so by stubs/run, which puts it on LD_LIBRARY_PATH.
 *
 * The device is the folder that RAPI_DEVICE names; without that folder no device answers, and
 * it answers only from a CeRapiInit to the CeRapiUninit after it.
 *   <device>/os                        the device's OS: "platform major minor build text"
 *   <device>/registry/<root>/<key>/... a folder per key (HKEY_LOCAL_MACHINE, ...), a file per
 *                                      value; names are matched regardless of case
 */
#include <dirent.h>
#include <iconv.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_DATA 13
#define ERROR_OUTOFMEMORY 14
#define ERROR_INVALID_PARAMETER 87
#define ERROR_MORE_DATA 234
#define ERROR_NO_MORE_ITEMS 259
#define ERROR_DEVICE_NOT_CONNECTED 1167
#define E_FAIL ((int)0x80004005)
#define REG_BINARY 3
#define MAX_KEYS 256

static int last_error;
static int initialized;         /* from a CeRapiInit that found the device until CeRapiUninit */
static char *keys[MAX_KEYS];    /* the folder of each open key; its handle is the index + 1 */

static const char *device(void)
{
    const char *folder = getenv("RAPI_DEVICE");
    struct stat st;
    if (!initialized || folder == NULL || stat(folder, &st) != 0 || !S_ISDIR(st.st_mode))
        return NULL;
    return folder;
}

int CeRapiInit(void)
{
    initialized = 1;
    if (device() != NULL)
        return 0;
    initialized = 0;
    last_error = ERROR_DEVICE_NOT_CONNECTED;
    return E_FAIL;
}

int CeRapiUninit(void)
{
    initialized = 0;
    return 0;
}

int CeRapiGetError(void)
{
    return last_error;
}

/* Converts between UTF-8 (the folder's files) and UTF-16 (the names and texts of Rapi.cs);
 * the length of the output in bytes, or -1 when it doesn't fit. */
static size_t convert(const char *to, const char *from, const char *in, size_t length,
                      char *out, size_t capacity)
{
    iconv_t cd = iconv_open(to, from);
    char *ip = (char *)in, *op = out;
    size_t il = length, ol = capacity, r;
    if (cd == (iconv_t)-1)
        return (size_t)-1;
    r = iconv(cd, &ip, &il, &op, &ol);
    iconv_close(cd);
    return r == (size_t)-1 ? (size_t)-1 : capacity - ol;
}

/* CEOSVERSIONINFO: five DWORDs and the wide text of 128 WCHARs; its size is checked. */
typedef struct {
    uint32_t size, major, minor, build, platform;
    uint16_t csd[128];
} CEOSVERSIONINFO;

int CeGetVersionEx(CEOSVERSIONINFO *info)
{
    char path[4096], csd[128] = "";
    FILE *f;
    int n;
    size_t length;
    if (device() == NULL) {
        last_error = ERROR_DEVICE_NOT_CONNECTED;
        return 0;
    }
    if (info->size != sizeof(*info)) {
        last_error = ERROR_INVALID_PARAMETER;
        return 0;
    }
    snprintf(path, sizeof(path), "%s/os", device());
    if ((f = fopen(path, "r")) == NULL) {
        last_error = ERROR_FILE_NOT_FOUND;
        return 0;
    }
    n = fscanf(f, "%u %u %u %u %127[^\n]", &info->platform, &info->major, &info->minor,
               &info->build, csd);
    fclose(f);
    length = convert("UTF-16LE", "UTF-8", csd, strlen(csd), (char *)info->csd, sizeof(info->csd) - 2);
    if (n < 4 || length == (size_t)-1) {
        last_error = ERROR_INVALID_DATA;
        return 0;
    }
    info->csd[length / 2] = 0;
    return 1;
}

/* The folder of an open key or root key, or NULL; the caller frees it. */
static char *key_folder(uint32_t hkey)
{
    static const char *roots[] = { "HKEY_CLASSES_ROOT", "HKEY_CURRENT_USER", "HKEY_LOCAL_MACHINE", "HKEY_USERS" };
    char path[4096];
    if (device() == NULL)
        return NULL;
    if (hkey >= 0x80000000u && hkey <= 0x80000003u) {
        snprintf(path, sizeof(path), "%s/registry/%s", device(), roots[hkey - 0x80000000u]);
        return strdup(path);
    }
    if (hkey >= 1 && hkey <= MAX_KEYS && keys[hkey - 1] != NULL)
        return strdup(keys[hkey - 1]);
    return NULL;
}

static int key_error(void)
{
    return device() == NULL ? ERROR_DEVICE_NOT_CONNECTED : ERROR_INVALID_HANDLE;
}

int CeRegOpenKeyEx(uint32_t hkey, const uint16_t *subkey, int options, uint32_t sam, uint32_t *result)
{
    char path[4096], name[1024], *folder = key_folder(hkey), *part;
    size_t length = 0, n;
    int slot;
    struct stat st;
    if (folder == NULL)
        return key_error();
    snprintf(path, sizeof(path), "%s", folder);
    free(folder);
    while (subkey != NULL && subkey[length] != 0)
        length++;
    n = convert("UTF-8", "UTF-16LE", (const char *)subkey, length * 2, name, sizeof(name) - 1);
    if (n == (size_t)-1)
        return ERROR_FILE_NOT_FOUND;
    name[n] = '\0';
    /* Each part of the key's path is looked up among the folder's entries, regardless of case. */
    for (part = strtok(name, "\\"); part != NULL; part = strtok(NULL, "\\")) {
        DIR *dir = opendir(path);
        struct dirent *entry;
        int found = 0;
        if (dir == NULL)
            return ERROR_FILE_NOT_FOUND;
        while (!found && (entry = readdir(dir)) != NULL) {
            if (strcasecmp(entry->d_name, part) == 0) {
                strncat(path, "/", sizeof(path) - strlen(path) - 1);
                strncat(path, entry->d_name, sizeof(path) - strlen(path) - 1);
                found = 1;
            }
        }
        closedir(dir);
        if (!found)
            return ERROR_FILE_NOT_FOUND;
    }
    if (stat(path, &st) != 0 || !S_ISDIR(st.st_mode))
        return ERROR_FILE_NOT_FOUND;
    for (slot = 0; slot < MAX_KEYS && keys[slot] != NULL; slot++)
        ;
    if (slot == MAX_KEYS)
        return ERROR_OUTOFMEMORY;
    keys[slot] = strdup(path);
    *result = (uint32_t)slot + 1;
    return 0;
}

int CeRegCloseKey(uint32_t hkey)
{
    if (hkey < 1 || hkey > MAX_KEYS || keys[hkey - 1] == NULL)
        return ERROR_INVALID_HANDLE;
    free(keys[hkey - 1]);
    keys[hkey - 1] = NULL;
    return 0;
}

/* The values are the key folder's files, in the order of their names, and their data the files'
 * contents. Data is copied only where data is not NULL, and needs room for all of it. */
int CeRegEnumValue(uint32_t hkey, int index, uint16_t *name, int *name_length, int reserved,
                   int *type, unsigned char *data, int *data_length)
{
    char *folder = key_folder(hkey), path[4096];
    struct dirent **entries;
    struct stat st;
    int n, i, count = 0, result = ERROR_NO_MORE_ITEMS;
    size_t length;
    FILE *f;
    if (folder == NULL)
        return key_error();
    n = scandir(folder, &entries, NULL, alphasort);
    for (i = 0; i < n; i++) {
        snprintf(path, sizeof(path), "%s/%s", folder, entries[i]->d_name);
        if (stat(path, &st) == 0 && S_ISREG(st.st_mode) && count++ == index) {
            length = convert("UTF-16LE", "UTF-8", entries[i]->d_name, strlen(entries[i]->d_name),
                             (char *)name, ((size_t)*name_length - 1) * 2);
            if (length == (size_t)-1) {
                result = ERROR_MORE_DATA;
            } else {
                name[length / 2] = 0;
                *name_length = (int)(length / 2);
                *type = REG_BINARY;
                result = 0;
                if (data != NULL && *data_length < st.st_size) {
                    result = ERROR_MORE_DATA;
                } else if (data != NULL) {
                    f = fopen(path, "rb");
                    if (f == NULL || fread(data, 1, (size_t)st.st_size, f) != (size_t)st.st_size)
                        result = ERROR_INVALID_DATA;
                    if (f != NULL)
                        fclose(f);
                }
                *data_length = (int)st.st_size;
            }
        }
        free(entries[i]);
    }
    free(folder);
    if (n < 0)
        return ERROR_FILE_NOT_FOUND;
    free(entries);
    return result;
}
