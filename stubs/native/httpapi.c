/*
 * Stand-in for the Windows HTTP Server API's SSL configuration (httpapi.dll: what "netsh http
 * sslcert" edits). HttpSetServiceConfiguration, HttpDeleteServiceConfiguration and
 * HttpQueryServiceConfiguration for HttpServiceConfigSSLCertInfo keep the SSL certificate bindings
 * of IPv4 address:port keys in a text file, one a line "address:port hash appid store", named by
 * $HTTPAPI_SSLCERT_PATH (<TMPDIR or /tmp>/httpapi-sslcert when unset). The structures are the
 * Windows ones; the results are the Win32 error codes. Nothing listens: only the bindings are kept.
 * Programs reach it through a Mono <dllmap> for httpapi.dll.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define ERROR_SUCCESS 0
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_ALREADY_EXISTS 183
#define ERROR_NO_MORE_ITEMS 259
#define HttpServiceConfigSSLCertInfo 1
#define HttpServiceConfigQueryNext 1
#define MAX_BINDINGS 256

typedef struct { uint16_t major, minor; } HTTPAPI_VERSION;
typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;
/* SOCKADDR_IN as Windows lays it out */
typedef struct { uint16_t family; uint8_t port[2]; uint8_t addr[4]; uint8_t zero[8]; } SOCKADDR_IN;
typedef struct { SOCKADDR_IN *pIpPort; } SSL_KEY;
typedef struct {
	uint32_t SslHashLength; uint8_t *pSslHash; GUID AppId; uint16_t *pSslCertStoreName;
	uint32_t DefaultCertCheckMode, DefaultRevocationFreshnessTime, DefaultRevocationUrlRetrievalTimeout;
	uint16_t *pDefaultSslCtlIdentifier, *pDefaultSslCtlStoreName; uint32_t DefaultFlags;
} SSL_PARAM;
typedef struct { SSL_KEY KeyDesc; SSL_PARAM ParamDesc; } SSL_SET;
typedef struct { int32_t QueryDesc; SSL_KEY KeyDesc; uint32_t dwToken; } SSL_QUERY;

typedef struct { char key[32]; uint8_t hash[64]; unsigned hashLength; GUID appId; char store[64]; } BINDING;

static BINDING bindings[MAX_BINDINGS];
static int count;

static const char *path(void)
{
	static char buf[4096];
	const char *p = getenv("HTTPAPI_SSLCERT_PATH"), *tmp = getenv("TMPDIR");
	if (p)
		return p;
	snprintf(buf, sizeof buf, "%s/httpapi-sslcert", tmp ? tmp : "/tmp");
	return buf;
}

static void load(void)
{
	char line[512], hash[129];
	FILE *f = fopen(path(), "r");
	count = 0;
	if (!f)
		return;
	while (count < MAX_BINDINGS && fgets(line, sizeof line, f)) {
		BINDING *b = &bindings[count];
		unsigned d[11], i;
		if (sscanf(line, "%31s %128s {%8x-%4x-%4x-%2x%2x-%2x%2x%2x%2x%2x%2x} %63s", b->key, hash,
			&d[0], &d[1], &d[2], &d[3], &d[4], &d[5], &d[6], &d[7], &d[8], &d[9], &d[10], b->store) != 14)
			continue;
		b->appId.d1 = d[0]; b->appId.d2 = d[1]; b->appId.d3 = d[2];
		for (i = 0; i < 8; i++)
			b->appId.d4[i] = d[3 + i];
		for (b->hashLength = 0; b->hashLength < 64 && sscanf(hash + 2 * b->hashLength, "%2x", &i) == 1; b->hashLength++)
			b->hash[b->hashLength] = i;
		count++;
	}
	fclose(f);
}

static void save(void)
{
	FILE *f = fopen(path(), "w");
	int n;
	unsigned i;
	if (!f)
		return;
	for (n = 0; n < count; n++) {
		BINDING *b = &bindings[n];
		fprintf(f, "%s ", b->key);
		for (i = 0; i < b->hashLength; i++)
			fprintf(f, "%02X", b->hash[i]);
		fprintf(f, " {%08x-%04x-%04x-%02x%02x-", b->appId.d1, b->appId.d2, b->appId.d3, b->appId.d4[0], b->appId.d4[1]);
		for (i = 2; i < 8; i++)
			fprintf(f, "%02x", b->appId.d4[i]);
		fprintf(f, "} %s\n", b->store);
	}
	fclose(f);
}

/* "a.b.c.d:port" of an IPv4 SOCKADDR (AF_INET is 2); 0 for any other address */
static int key_of(const SOCKADDR_IN *a, char *key)
{
	if (!a || a->family != 2)
		return 0;
	sprintf(key, "%u.%u.%u.%u:%u", a->addr[0], a->addr[1], a->addr[2], a->addr[3], a->port[0] << 8 | a->port[1]);
	return 1;
}

static int find(const char *key)
{
	int n;
	for (n = 0; n < count; n++)
		if (!strcmp(bindings[n].key, key))
			return n;
	return -1;
}

uint32_t HttpInitialize(HTTPAPI_VERSION version, uint32_t flags, void *reserved) { return ERROR_SUCCESS; }
uint32_t HttpTerminate(uint32_t flags, void *reserved) { return ERROR_SUCCESS; }

uint32_t HttpSetServiceConfiguration(void *handle, int32_t id, SSL_SET *set, uint32_t length, void *overlapped)
{
	BINDING *b;
	unsigned i;
	char key[32];
	if (id != HttpServiceConfigSSLCertInfo || !set || !key_of(set->KeyDesc.pIpPort, key) || set->ParamDesc.SslHashLength > 64)
		return ERROR_INVALID_PARAMETER;
	load();
	if (find(key) >= 0)
		return ERROR_ALREADY_EXISTS;
	if (count == MAX_BINDINGS)
		return ERROR_INVALID_PARAMETER;
	b = &bindings[count++];
	memset(b, 0, sizeof *b);
	strcpy(b->key, key);
	b->hashLength = set->ParamDesc.SslHashLength;
	memcpy(b->hash, set->ParamDesc.pSslHash, b->hashLength);
	b->appId = set->ParamDesc.AppId;
	for (i = 0; set->ParamDesc.pSslCertStoreName && set->ParamDesc.pSslCertStoreName[i] && i < sizeof b->store - 1; i++)
		b->store[i] = (char)set->ParamDesc.pSslCertStoreName[i];
	if (!i)
		strcpy(b->store, "MY");
	save();
	return ERROR_SUCCESS;
}

uint32_t HttpDeleteServiceConfiguration(void *handle, int32_t id, SSL_SET *set, uint32_t length, void *overlapped)
{
	int n;
	char key[32];
	if (id != HttpServiceConfigSSLCertInfo || !set || !key_of(set->KeyDesc.pIpPort, key))
		return ERROR_INVALID_PARAMETER;
	load();
	if ((n = find(key)) < 0)
		return ERROR_FILE_NOT_FOUND;
	memmove(&bindings[n], &bindings[n + 1], (count - n - 1) * sizeof *bindings);
	count--;
	save();
	return ERROR_SUCCESS;
}

/* The binding is returned as Windows does: an SSL_SET followed by the address, hash and store name it points at. */
uint32_t HttpQueryServiceConfiguration(void *handle, int32_t id, SSL_QUERY *query, uint32_t inLength,
	void *out, uint32_t outLength, uint32_t *returnLength, void *overlapped)
{
	int n;
	unsigned i, need;
	BINDING *b;
	SSL_SET *set = out;
	SOCKADDR_IN *a;
	unsigned oct[4], port;
	if (id != HttpServiceConfigSSLCertInfo || !query)
		return ERROR_INVALID_PARAMETER;
	load();
	if (query->QueryDesc != HttpServiceConfigQueryNext)
		return ERROR_INVALID_PARAMETER;
	if (query->dwToken >= (uint32_t)count)
		return ERROR_NO_MORE_ITEMS;
	n = query->dwToken;
	b = &bindings[n];
	need = sizeof(SSL_SET) + sizeof(SOCKADDR_IN) + b->hashLength + 2 * (strlen(b->store) + 1);
	if (returnLength)
		*returnLength = need;
	if (!out || outLength < need)
		return ERROR_INSUFFICIENT_BUFFER;
	memset(out, 0, need);
	a = (SOCKADDR_IN *)(set + 1);
	sscanf(b->key, "%u.%u.%u.%u:%u", &oct[0], &oct[1], &oct[2], &oct[3], &port);
	a->family = 2;
	a->port[0] = port >> 8;
	a->port[1] = port & 0xff;
	for (i = 0; i < 4; i++)
		a->addr[i] = oct[i];
	set->KeyDesc.pIpPort = a;
	set->ParamDesc.SslHashLength = b->hashLength;
	set->ParamDesc.pSslHash = (uint8_t *)(a + 1);
	memcpy(set->ParamDesc.pSslHash, b->hash, b->hashLength);
	set->ParamDesc.AppId = b->appId;
	set->ParamDesc.pSslCertStoreName = (uint16_t *)(set->ParamDesc.pSslHash + b->hashLength);
	for (i = 0; b->store[i]; i++)
		set->ParamDesc.pSslCertStoreName[i] = (unsigned char)b->store[i];
	return ERROR_SUCCESS;
}
