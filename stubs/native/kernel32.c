/*
 * Stand-in for kernel32.dll's LoadLibrary (a Windows host: Mono's own kernel32 map has only the
 * *Memory functions). It loads the named library with dlopen, the Windows path's backslashes
 * turned into slashes, and returns its handle, or NULL when the file can't be loaded, as
 * LoadLibrary does. Programs reach it through a Mono <dllmap> for kernel32.dll.
 */
#include <dlfcn.h>
#include <stdlib.h>
#include <string.h>

void *LoadLibrary(const char *fileName)
{
	char *path, *p;
	void *handle;

	if (!fileName)
		return NULL;
	path = strdup(fileName);
	for (p = path; *p; p++)
		if (*p == '\\')
			*p = '/';
	handle = dlopen(path, RTLD_NOW);
	free(path);
	return handle;
}
