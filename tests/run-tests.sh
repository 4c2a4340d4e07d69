#!/bin/bash
# Builds every part and runs the xunit tests under Mono against a product folder and a Mono
# registry laid out by the installer stand-in. Prints a closing line "N passed, N failed".
set -e
ROOT=$(cd "$(dirname "$0")/.." && pwd)
cd "$ROOT"
dotnet build Security.slnx -nologo -v q -clp:ErrorsOnly

WORK=$(mktemp -d /tmp/security-tests.XXXXXX)
export MONO_REGISTRY_PATH="$WORK/registry" MONO_IOMAP=all RETRPC_LOG="$WORK/retrpc_c.log"
# a display for the WinForms parts (016's forms), stopped at the end
exec 3>"$WORK/display"
Xvfb -displayfd 3 -screen 0 1024x768x24 >/dev/null 2>&1 &
XVFB=$!
trap 'kill $XVFB' EXIT
for i in $(seq 50); do [ -s "$WORK/display" ] && break; sleep 0.1; done
export DISPLAY=:$(cat "$WORK/display")
bash stubs/install-product.sh "$WORK/product" >/dev/null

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
