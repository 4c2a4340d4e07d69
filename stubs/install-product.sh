#!/bin/bash
# Stand-in for the product installer (a Windows setup program, not in the tree).
# Lays out a product folder and writes the paths that the parts read under
# HKLM\SOFTWARE\pelsaTro\Retina\5.0\Paths into Mono's file-backed registry.
#   usage: MONO_REGISTRY_PATH=<dir> stubs/install-product.sh <product folder> [<credential id> <user> <password>]
# With a credential, it is stored as the product stores one: LSA private data "_<id>" holding
# \x07user:password\x07 (in the LSA stand-in's file, see stubs/native/advapi32_lsa.c), and
# <product>/credentials.xml names it as the default credential.
# Mono's registry value names are case-sensitive: each spelling that a part reads is written.
# `data` points at the repository's data folder, which ships the product's data files.
set -e
: "${MONO_REGISTRY_PATH:?set MONO_REGISTRY_PATH to the Mono registry folder}"
PRODUCT=$(mkdir -p "$1" && cd "$1" && pwd)
DATA=$(cd "$(dirname "$0")/../data" && pwd)
for d in Scanner Logs Logs/Exceptions Jobs Requests ScanRequests Config Groups Scans Scans/xccdf Temp Reports/Temp/xccdf; do
	mkdir -p "$PRODUCT/$d"
done

xml_escape() { sed -e 's/&/\&amp;/g' -e 's/</\&lt;/g' -e 's/>/\&gt;/g' <<<"$1"; }
# write_values <key path under LocalMachine> name=value ...
write_values() {
	local dir="$MONO_REGISTRY_PATH/LocalMachine/$(tr 'A-Z\\' 'a-z/' <<<"$1")"
	shift
	mkdir -p "$dir"
	{
		echo "<values>"
		for pair in "$@"; do
			echo "<value name=\"${pair%%=*}\""
			echo "type=\"string\">$(xml_escape "${pair#*=}")</value>"
		done
		echo "</values>"
	} > "$dir/values.xml"
}

write_values 'SOFTWARE\pelsaTro\Retina\5.0\Paths' \
	"root=$PRODUCT/" "Root=$PRODUCT/" \
	"output=$PRODUCT/Scans/" "Output=$PRODUCT/Scans/" "scan=$PRODUCT/Scans/" \
	"data=$DATA/" "Data=$DATA/" \
	"Logs=$PRODUCT/Logs/" \
	"Jobs=$PRODUCT/Jobs/" "Requests=$PRODUCT/Requests/" "ScanRequests=$PRODUCT/ScanRequests/" \
	"Config=$PRODUCT/Config/" "Groups=$PRODUCT/Groups/" \
	"BasePath=$PRODUCT/"
# the installed product's version (read by the core management service)
write_values 'SOFTWARE\pelsaTro\Retina' "Version=5.0.0"

# hex of the UTF-16LE bytes of $1, as the LSA stand-in keeps key names and data
utf16_hex() { printf '%s' "$1" | iconv -f UTF-8 -t UTF-16LE | od -An -v -tx1 | tr -d ' \n'; }
if [ $# -ge 4 ]; then
	SECRETS="${LSA_SECRETS:-$MONO_REGISTRY_PATH/lsa-secrets}"
	KEY=$(utf16_hex "_$2")
	touch "$SECRETS"
	{ grep -v "^$KEY " "$SECRETS" || true; echo "$KEY $(utf16_hex $'\a'"$3:$4"$'\a')"; } > "$SECRETS.new"
	mv "$SECRETS.new" "$SECRETS"
	printf '<credentials>\n<credential id="%s" default="1" />\n</credentials>\n' "$(xml_escape "$2")" > "$PRODUCT/credentials.xml"
fi
# The machine is a Windows machine with the .NET Framework 3.5 installed (a prerequisite that
# RetinaConfig checks): its setup key, whose presence alone is checked.
mkdir -p "$MONO_REGISTRY_PATH/LocalMachine/software/microsoft/net framework setup/ndp/v3.5"

# The scanner engine's Windows service, registered stopped with the service control manager
# stand-in (stubs/ServiceController.cs: one state file per service in $SCM_STATE_PATH).
SERVICES=${SCM_STATE_PATH:-${TMPDIR:-/tmp}/services}
mkdir -p "$SERVICES"
echo Stopped > "$SERVICES/RetinaEngine"

# With SSH_PORT set, the targets' SSH servers are reached on that port (value SSHPort, read by
# xccdf_main; 22 when it is not set).
if [ -n "$SSH_PORT" ]; then
	write_values 'SOFTWARE\pelsaTro\Retina\5.0' "SSHPort=$SSH_PORT"
fi
echo "product folder $PRODUCT, registry $MONO_REGISTRY_PATH"
