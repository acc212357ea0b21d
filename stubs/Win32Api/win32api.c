/* Stand-in for the Windows API functions that ELBELOR calls and Mono lacks (shell32
 * SHGetFolderPath, mpr WNetGetConnection/WNetGetUniversalName). Mono's dllmap in
 * ELBELOR.dll.config sends the calls here; the calling code stays as it is.
 * - SHGetFolderPath(CSIDL_COMMON_APPDATA): the folder in the ProgramData environment variable
 *   (the Windows name of that folder), else /usr/share as Mono's CommonApplicationData.
 * - WNet*: this machine has no mapped network drives, so every local name is "not connected". */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define S_OK 0
#define E_INVALIDARG ((int64_t)(int32_t)0x80070057)
#define CSIDL_COMMON_APPDATA 35
#define MAX_PATH 260
#define ERROR_NOT_CONNECTED 2250

int64_t SHGetFolderPath(void *hwndOwner, int nFolder, void *hToken, uint32_t dwFlags, char *pszPath)
{
    const char *folder;
    if ((nFolder & 0xff) != CSIDL_COMMON_APPDATA || pszPath == NULL)
        return E_INVALIDARG;
    folder = getenv("ProgramData");
    if (folder == NULL || folder[0] == '\0')
        folder = "/usr/share";
    strncpy(pszPath, folder, MAX_PATH - 1);
    pszPath[MAX_PATH - 1] = '\0';
    return S_OK;
}

int32_t WNetGetConnection(const char *lpLocalName, char *lpRemoteName, int32_t *lpnLength)
{
    return ERROR_NOT_CONNECTED;
}

int32_t WNetGetUniversalName(const char *lpLocalPath, int32_t dwInfoLevel, void *lpBuffer, int32_t *lpBufferSize)
{
    return ERROR_NOT_CONNECTED;
}
