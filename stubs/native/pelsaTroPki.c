/*
 * Stand-in for the product's PKI library pelsaTroPki.dll (a Windows host, not in the tree):
 * pelsaTroPKISetStore picks the certificate store, pelsaTroPKICreateCA makes a self-signed
 * certification authority and pelsaTroPKICreateCert a server certificate signed by it, each put
 * with its private key into Mono's machine store (X509Store LocalMachine), where the caller
 * looks for them. The keys and certificates are made by the openssl command and put in the store
 * by Mono's certmgr; the CA's key and certificate are kept in /usr/share/.mono/pki (beside
 * Mono's machine store) for signing. Results as the library's: nonzero on success, 0 on failure
 * (errno set). Programs reach it through a Mono <dllmap> for pelsaTroPki.dll.
 */
#include <errno.h>
#include <fcntl.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <sys/wait.h>
#include <unistd.h>

#define PKI_DIR "/usr/share/.mono/pki"

static char store[64] = "My";

/* runs a command quietly; 1 when it exits with 0 */
static int run(char *const argv[])
{
	int status;
	pid_t pid = fork();
	if (pid == 0) {
		int null = open("/dev/null", O_RDWR);
		dup2(null, 0);
		dup2(null, 1);
		dup2(null, 2);
		execvp(argv[0], argv);
		_exit(127);
	}
	if (pid < 0 || waitpid(pid, &status, 0) < 0)
		return 0;
	if (!WIFEXITED(status) || WEXITSTATUS(status)) {
		errno = EIO;
		return 0;
	}
	return 1;
}

static void file_name(char *buf, size_t size, const char *name, const char *ext)
{
	char *p;
	snprintf(buf, size, PKI_DIR "/%s%s", name, ext);
	for (p = buf + strlen(PKI_DIR) + 1; *p; p++)
		if (*p == '/')
			*p = '_';
}

/* puts a certificate with its private key (PEM files) into the chosen store of Mono's machine store */
static int add_to_store(const char *key, const char *cert)
{
	char p12[4096];
	int ok;
	snprintf(p12, sizeof p12, "%s.p12", cert);
	{
		char *exportArgs[] = { "openssl", "pkcs12", "-export", "-inkey", (char *)key, "-in", (char *)cert, "-out", p12,
			"-passout", "pass:pki", "-keypbe", "PBE-SHA1-3DES", "-certpbe", "PBE-SHA1-3DES", "-macalg", "sha1", NULL };
		char *addArgs[] = { "certmgr", "-add", "-c", "-m", "-p", "pki", store, p12, NULL };
		char *keyArgs[] = { "certmgr", "-importKey", "-m", "-p", "pki", store, p12, NULL };
		ok = run(exportArgs) && run(addArgs);
		/* certmgr -importKey ends with its usage text and a nonzero code after importing the key */
		if (ok)
			run(keyArgs);
	}
	unlink(p12);
	return ok;
}

/* Windows store names are case-insensitive; Mono names the root store Trust */
int pelsaTroPKISetStore(const char *name, unsigned int type)
{
	if (!name || strlen(name) >= sizeof store) {
		errno = EINVAL;
		return 0;
	}
	if (!strcasecmp(name, "Root"))
		strcpy(store, "Trust");
	else if (!strcasecmp(name, "My"))
		strcpy(store, "My");
	else
		strcpy(store, name);
	return 1;
}

int pelsaTroPKICreateCA(const char *name)
{
	char key[4096], cert[4096], subject[1024];
	if (!name || !*name) {
		errno = EINVAL;
		return 0;
	}
	mkdir(PKI_DIR, 0700);
	file_name(key, sizeof key, name, ".key");
	file_name(cert, sizeof cert, name, ".pem");
	snprintf(subject, sizeof subject, "/CN=%s", name);
	{
		char *args[] = { "openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-keyout", key, "-out", cert,
			"-days", "3650", "-subj", subject, "-addext", "basicConstraints=critical,CA:TRUE",
			"-addext", "keyUsage=critical,keyCertSign,cRLSign", NULL };
		return run(args) && add_to_store(key, cert);
	}
}

int pelsaTroPKICreateCert(const char *ca, const char *name)
{
	char caKey[4096], caCert[4096], key[4096], csr[4096], cert[4096], ext[4096], subject[1024];
	FILE *f;
	int ok;
	if (!ca || !name || !*name) {
		errno = EINVAL;
		return 0;
	}
	file_name(caKey, sizeof caKey, ca, ".key");
	file_name(caCert, sizeof caCert, ca, ".pem");
	file_name(key, sizeof key, name, ".key");
	file_name(csr, sizeof csr, name, ".csr");
	file_name(cert, sizeof cert, name, ".pem");
	file_name(ext, sizeof ext, name, ".ext");
	snprintf(subject, sizeof subject, "/CN=%s", name);
	if (!(f = fopen(ext, "w")))
		return 0;
	fputs("basicConstraints=CA:FALSE\nkeyUsage=digitalSignature,keyEncipherment\nextendedKeyUsage=serverAuth\n", f);
	fclose(f);
	{
		char *reqArgs[] = { "openssl", "req", "-newkey", "rsa:2048", "-nodes", "-keyout", key, "-out", csr, "-subj", subject, NULL };
		char *signArgs[] = { "openssl", "x509", "-req", "-in", csr, "-CA", caCert, "-CAkey", caKey, "-CAcreateserial",
			"-out", cert, "-days", "3650", "-extfile", ext, NULL };
		ok = run(reqArgs) && run(signArgs) && add_to_store(key, cert);
	}
	unlink(csr);
	unlink(ext);
	unlink(key);
	return ok;
}
