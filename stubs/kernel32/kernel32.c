/*
 * Stand-in for the Windows calls that System/Rapi makes in kernel32.dll: GetVersionEx,
 * FormatMessage and LocalFree. Built as bin/libkernel32.so by stubs/run and preloaded there
 * (LD_PRELOAD), as Mono binds "Kernel32.dll" to its own process in a Windows Forms process.
 *
 * GetVersionEx reports the Windows version that WINDOWS_VERSION gives:
 * "platform major minor build service-pack text", default "2 5 1 2600 Service Pack 3" (XP).
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* OSVERSIONINFOW: five DWORDs and the wide text of 128 WCHARs; its size is checked. */
typedef struct {
    unsigned int size, major, minor, build, platform;
    unsigned short csd[128];
} VERSIONINFO;

int GetVersionEx(VERSIONINFO *info)
{
    const char *v = getenv("WINDOWS_VERSION");
    char csd[128] = "";
    size_t i;
    if (info == NULL || info->size != sizeof(*info))
        return 0;
    if (sscanf(v ? v : "2 5 1 2600 Service Pack 3", "%u %u %u %u %127[^\n]",
               &info->platform, &info->major, &info->minor, &info->build, csd) < 4)
        return 0;
    for (i = 0; i <= strlen(csd); i++)
        info->csd[i] = (unsigned char)csd[i];
    return 1;
}

/* The texts of the error codes that the rapi.dll stand-in gives. */
static const struct { unsigned int code; const char *text; } messages[] = {
    { 2, "The system cannot find the file specified." },
    { 6, "The handle is invalid." },
    { 13, "The data is invalid." },
    { 14, "Not enough storage is available to complete this operation." },
    { 87, "The parameter is incorrect." },
    { 234, "More data is available." },
    { 259, "No more data is available." },
    { 1167, "The device is not connected." },
};

/* Only the form that Rapi.cs uses: the text is allocated and handed back through buffer, to be
 * released with LocalFree. 0 when no text exists for the code. */
unsigned int FormatMessage(unsigned int flags, const void *source, unsigned int code,
                           unsigned int language, char **buffer, unsigned int size, void *args)
{
    size_t i;
    for (i = 0; i < sizeof(messages) / sizeof(messages[0]); i++) {
        if (messages[i].code == code) {
            *buffer = strdup(messages[i].text);
            return (unsigned int)strlen(*buffer);
        }
    }
    return 0;
}

void *LocalFree(void *mem)
{
    free(mem);
    return NULL;
}
