/*
 * Stand-in for the Windows Local Security Authority's private-data store and logon-session
 * calls in advapi32.dll (a Windows host, not on this machine). Mapped per function by a Mono
 * <dllmap>/<dllentry> in the assembly's .dll.config; other advapi32 calls stay unmapped and fail
 * as they do on any non-Windows machine.
 * Private data is kept by key name in a file: $LSA_SECRETS, else $MONO_REGISTRY_PATH/lsa-secrets
 * (beside the machine's registry), else ./lsa-secrets. One line per key:
 * "<key as UTF-16LE hex> <data as UTF-16LE hex>"; stubs/install-product.sh can write one.
 * Only this machine's policy opens (an empty system name); impersonation takes any token the
 * engine handed over and changes nothing.
 */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct { uint16_t Length, MaximumLength; uint16_t *Buffer; } LSA_UNICODE_STRING;

#define STATUS_SUCCESS 0u
#define STATUS_INVALID_PARAMETER 0xC000000Du
#define STATUS_OBJECT_NAME_NOT_FOUND 0xC0000034u
#define RPC_NT_SERVER_UNAVAILABLE 0xC0020017u

static int policy;

static const char *store_path(char *buf, size_t n)
{
	const char *p = getenv("LSA_SECRETS"), *reg = getenv("MONO_REGISTRY_PATH");
	if (p) return p;
	if (reg) { snprintf(buf, n, "%s/lsa-secrets", reg); return buf; }
	return "lsa-secrets";
}

static char *to_hex(const LSA_UNICODE_STRING *s)
{
	const unsigned char *b = (const unsigned char *)s->Buffer;
	char *h = malloc(s->Length * 2 + 1);
	for (int i = 0; i < s->Length; i++) sprintf(h + i * 2, "%02x", b[i]);
	h[s->Length * 2] = 0;
	return h;
}

unsigned int LsaOpenPolicy(LSA_UNICODE_STRING *system, void *attributes, int access, void **handle)
{
	if (!handle) return STATUS_INVALID_PARAMETER;
	if (system && system->Length) return RPC_NT_SERVER_UNAVAILABLE;
	*handle = &policy;
	return STATUS_SUCCESS;
}

unsigned int LsaClose(void *handle) { return STATUS_SUCCESS; }

unsigned int LsaFreeMemory(void *buffer) { free(buffer); return STATUS_SUCCESS; }

unsigned int LsaRetrievePrivateData(void *handle, LSA_UNICODE_STRING *key, LSA_UNICODE_STRING **data)
{
	char path[4096], line[16384], *found = NULL;
	if (handle != &policy || !key || !data) return STATUS_INVALID_PARAMETER;
	char *name = to_hex(key);
	size_t len = strlen(name);
	FILE *f = fopen(store_path(path, sizeof path), "r");
	while (f && fgets(line, sizeof line, f)) {
		if (strncmp(line, name, len) == 0 && line[len] == ' ') {
			free(found);
			found = strdup(line + len + 1);
		}
	}
	if (f) fclose(f);
	free(name);
	if (!found) return STATUS_OBJECT_NAME_NOT_FOUND;
	size_t bytes = strspn(found, "0123456789abcdefABCDEF") / 2;
	LSA_UNICODE_STRING *out = malloc(sizeof *out + bytes + 2);
	unsigned char *b = (unsigned char *)(out + 1);
	for (size_t i = 0; i < bytes; i++) { unsigned v; sscanf(found + i * 2, "%2x", &v); b[i] = (unsigned char)v; }
	b[bytes] = b[bytes + 1] = 0;
	out->Length = (uint16_t)bytes;
	out->MaximumLength = (uint16_t)(bytes + 2);
	out->Buffer = (uint16_t *)b;
	free(found);
	*data = out;
	return STATUS_SUCCESS;
}

int LsaNtStatusToWinError(unsigned int status)
{
	switch (status) {
	case STATUS_SUCCESS: return 0;
	case STATUS_OBJECT_NAME_NOT_FOUND: return 2;
	case STATUS_INVALID_PARAMETER: return 87;
	case RPC_NT_SERVER_UNAVAILABLE: return 1722;
	default: return 317;
	}
}

int ImpersonateLoggedOnUser(void *token)
{
	if (!token) { errno = 6; return 0; } /* ERROR_INVALID_HANDLE */
	return 1;
}

int RevertToSelf(void) { return 1; }
