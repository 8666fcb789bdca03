/*
 * Stand-in for the three kernel32 loader calls that msscciWrapper makes, for Linux: Mono resolves
 * [DllImport("kernel32")] to this libkernel32.so, which hands them on to dlopen, dlsym and dlclose.
 */
#include <dlfcn.h>

void *LoadLibrary(const char *lpFileName)
{
    return dlopen(lpFileName, RTLD_NOW);
}

void *GetProcAddress(void *hModule, const char *lpProcName)
{
    return dlsym(hModule, lpProcName);
}

int FreeLibrary(void *hModule)
{
    return dlclose(hModule) == 0;
}
