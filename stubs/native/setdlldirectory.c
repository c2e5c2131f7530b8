/* Stand-in for kernel32.dll's SetDllDirectory, which Mono does not have: WebMonitor.dll.config and
   XMLInterface.dll.config map the call here. Mono finds native libraries through its own search
   path, so the folder is only kept. */
#include <limits.h>
#include <string.h>

static char dll_directory[PATH_MAX];

int SetDllDirectory(const char *path)
{
    if (path == NULL)
        dll_directory[0] = '\0';
    else
        strncpy(dll_directory, path, sizeof(dll_directory) - 1);
    return 1;
}
