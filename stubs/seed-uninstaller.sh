#!/bin/bash
# Seeds what a Windows host holds for the uninstaller (006): the vendor's installer tool (stand-in
# stubs/mcinst/mcinst.exe) installed under $WINHOST_DIR/ZenleRen/Agent and named by HKLM
# SOFTWARE\ZenleRen\Agent InstallPath, and the installer's HKLM SOFTWARE\TrueKey\Params (DistinctId,
# p, AffId). The YAP install path (InstallInfo) is seed-windows-host.sh's. Idempotent; the seed owns
# the values.xml of the keys it writes.
# Usage: seed-uninstaller.sh  (env: WINHOST_DIR, MONO_REGISTRY_PATH)
set -e
here=$(cd "$(dirname "$0")" && pwd)
agent=${WINHOST_DIR:-/var/lib/winhost}/ZenleRen/Agent
mid=$(cat /etc/machine-id 2>/dev/null || uname -n | md5sum)

. "$here/registry.sh"

install -D -m 755 "$here/mcinst/mcinst.exe" "$agent/mcinst.exe"
key software/zenleren/agent "InstallPath=$agent/mcinst.exe"
key software/truekey/params "DistinctId=INST:${mid:0:8}-${mid:8:4}-${mid:12:4}-${mid:16:4}-${mid:20:12}" p=tk_desktop_silent AffId=1265
