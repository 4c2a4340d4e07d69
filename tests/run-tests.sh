#!/bin/bash
# Builds every part and runs the xunit tests under Mono against a product folder and a Mono
# registry laid out by the installer stand-in. Prints a closing line "N passed, N failed".
set -e
ROOT=$(cd "$(dirname "$0")/.." && pwd)
cd "$ROOT"
dotnet build Security.slnx -nologo -v q -clp:ErrorsOnly

WORK=$(mktemp -d /tmp/security-tests.XXXXXX)
export MONO_REGISTRY_PATH="$WORK/registry" MONO_IOMAP=all RETRPC_LOG="$WORK/retrpc_c.log"
export SCM_STATE_PATH="$WORK/services"
# a display for the WinForms parts (002's message boxes, 016's forms), stopped at the end
exec 3>"$WORK/display"
Xvfb -displayfd 3 -screen 0 1024x768x24 >/dev/null 2>&1 &
XVFB=$!
for i in $(seq 50); do [ -s "$WORK/display" ] && break; sleep 0.1; done
export DISPLAY=:$(cat "$WORK/display")
bash stubs/install-product.sh "$WORK/product" scan1 scanuser "pw:1" >/dev/null

# Debian's sshd on 127.0.0.1 (a free port, keys made now) for the SSH tests; stopped at exit.
SSHD="$WORK/sshd"
mkdir -p "$SSHD" /run/sshd
ssh-keygen -q -t ed25519 -N '' -f "$SSHD/host_key"
ssh-keygen -q -t rsa -b 2048 -m PEM -N '' -f "$SSHD/client_key"
cp "$SSHD/client_key.pub" "$SSHD/authorized_keys"
export SSH_TEST_HOST=127.0.0.1 SSH_TEST_USER=$(id -un) SSH_TEST_KEY="$SSHD/client_key"
export SSH_TEST_PORT=$(python3 -c 'import socket; s=socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
printf '%s\n' "ListenAddress 127.0.0.1" "Port $SSH_TEST_PORT" "HostKey $SSHD/host_key" \
	"AuthorizedKeysFile $SSHD/authorized_keys" "PidFile $SSHD/sshd.pid" "PasswordAuthentication yes" \
	"KbdInteractiveAuthentication no" "UsePAM no" "StrictModes no" > "$SSHD/sshd_config"
/usr/sbin/sshd -f "$SSHD/sshd_config" -E "$SSHD/sshd.log"
trap 'kill $XVFB; kill $(cat "$SSHD/sshd.pid" 2>/dev/null) 2>/dev/null' EXIT
# The default credential (scan1: scanuser, pw:1) signs in to that sshd: a local account for the engine's scans.
id scanuser >/dev/null 2>&1 || useradd -M -s /bin/sh scanuser
echo 'scanuser:pw:1' | chpasswd

RUNNER=$(ls -d ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48)/xunit.console.exe
set +e
(cd bin/Security.Tests && mono "$RUNNER" Security.Tests.dll -parallel none -noshadow -xml "$WORK/results.xml" "$@")
rc=$?
set -e
python3 - "$WORK/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
try:
    a = ET.parse(sys.argv[1]).getroot().find('assembly')
    print(f"{a.get('passed')} passed, {int(a.get('failed')) + int(a.get('errors', 0))} failed")
except Exception:
    print("0 passed, 1 failed")
PY
exit $rc
