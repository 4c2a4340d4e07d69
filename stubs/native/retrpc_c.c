/*
 * Stand-in for the scanner engine's RPC client library retrpc_c.dll (a Windows host, not
 * served). It does no engine work: each call returns the value of RETRPC_RESULT (0, success,
 * when unset) and appends one line "function(arguments) -> result" to the log file named by
 * RETRPC_LOG (retrpc_c.log in the current folder when unset), so a run shows what reached it.
 * Programs reach it through a Mono <dllmap> (with <dllentry> for decorated names).
 */
#include <stdio.h>
#include <stdlib.h>
#include <stdarg.h>
#include <unistd.h>

static int answer(const char *fn, const char *fmt, ...)
{
	const char *res = getenv("RETRPC_RESULT");
	const char *path = getenv("RETRPC_LOG");
	int rc = res ? atoi(res) : 0;
	FILE *f = fopen(path ? path : "retrpc_c.log", "a");
	if (f) {
		va_list ap;
		fprintf(f, "%s(", fn);
		va_start(ap, fmt);
		vfprintf(f, fmt, ap);
		va_end(ap);
		fprintf(f, ") -> %d\n", rc);
		fclose(f);
	}
	return rc;
}

#define S(p) ((p) ? (const char *)(p) : "")

int RetStartScan_t(const char *scan) { return answer("RetStartScan_t", "%s", S(scan)); }
int RetStopScan_t(const char *scan) { return answer("RetStopScan_t", "%s", S(scan)); }
int RetPauseScan_t(const char *scan) { return answer("RetPauseScan_t", "%s", S(scan)); }
int RetUnPauseScan_t(const char *scan) { return answer("RetUnPauseScan_t", "%s", S(scan)); }
int RetStopSchedule_t(const char *scan) { return answer("RetStopSchedule_t", "%s", S(scan)); }
int RetConfig_t(void) { return answer("RetConfig_t", ""); }
int RetClean_t(unsigned int flags) { return answer("RetClean_t", "%u", flags); }
int RetGetEngineStatus_t(void) { return answer("RetGetEngineStatus_t", ""); }

/* RetHelper's calls: a message to the engine's server, the scan account's logon token, and
 * whether the scan request's window is open (0 go on, 1 pause, 2 abort). The stand-in's token
 * names the account that this process runs as. */
unsigned int RetExtServerMessage(const char *ip, const char *job, const char *msg)
{
	return answer("RetExtServerMessage", "%s|%s|%s", S(ip), S(job), S(msg));
}

static char user_token[32];
void *RetGetUserToken(void)
{
	snprintf(user_token, sizeof user_token, "uid %u", (unsigned)getuid());
	return answer("RetGetUserToken", "") == 0 ? user_token : NULL;
}

int RetIsValidScanWindow(const char *scanRequest) { return answer("RetIsValidScanWindow", "%s", S(scanRequest)); }
