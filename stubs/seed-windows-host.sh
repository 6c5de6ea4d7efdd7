#!/bin/bash
# Seeds the data a Windows host would hold for the service, where the stand-ins read it: Mono's
# emulated HKLM (the service's InstallInfo; ProfileList with the current user, SID and picture),
# the account file stubs/WinHost checks for LogonUser, the vault stand-in's trust list, one paired
# Bluetooth phone where the engine stand-in reads paired devices (BlueZ's folders); then
# seed-cloud.sh, which prints the proxy setting that points the service at stubs/CloudServer.
# Idempotent; the seed owns the values.xml of the keys it writes.
# Usage: seed-windows-host.sh [install dir]  (env: WINHOST_DIR, WINHOST_PASSWORD, MONO_REGISTRY_PATH)
set -e
here=$(cd "$(dirname "$0")" && pwd)
install=${1:-$here/../005_ZenleRenYAPUI/bin/Debug}
[ -d "$install" ] && install=$(cd "$install" && pwd)
winhost=${WINHOST_DIR:-/var/lib/winhost}
user=$(id -un)
domain=$(uname -n | cut -d. -f1 | tr a-z A-Z)
mid=$(cat /etc/machine-id 2>/dev/null || uname -n | md5sum)
sid="S-1-5-21-$((16#${mid:0:8}))-$((16#${mid:8:8}))-$((16#${mid:16:8}))-$((1000 + $(id -u)))"

. "$here/registry.sh"

key software/truekey/installinfo "InstallDir=$install"
# ProgramData is listed by the code as "<ProgramData>\Microsoft\User Account Pictures".
profiles="software/microsoft/windows nt/currentversion/profilelist"
key "$profiles" "ProgramData=$winhost/ProgramData" 'ProfilesDirectory=C:\Users'
# Windows keeps the SID's case; the stand-in opens keys without regard to case.
key "$profiles/$sid" "ProfileImagePath=C:\\Users\\$user"

# The account picture: header 1,3,1,length, then a 1x1 bitmap.
pics="$winhost/ProgramData\\Microsoft\\User Account Pictures"
mkdir -p "$pics"
printf '\1\0\0\0\3\0\0\0\1\0\0\0\72\0\0\0BM\72\0\0\0\0\0\0\0\66\0\0\0\50\0\0\0\1\0\0\0\1\0\0\0\1\0\30\0\0\0\0\0\4\0\0\0\0\0\0\0\0\0\0\0\0\0\0\0\0\0\0\0\200\200\200\0' \
    > "$pics/$domain+$user.dat"

# LogonUser accounts: DOMAIN\user:password
touch "$winhost/accounts"
{ while IFS= read -r l; do [[ "${l,,}" == "${domain,,}\\${user,,}:"* ]] || echo "$l"; done < "$winhost/accounts"
  echo "$domain\\$user:${WINHOST_PASSWORD:-winhost-pass}"; } > "$winhost/accounts.tmp"
chmod 600 "$winhost/accounts.tmp"
mv "$winhost/accounts.tmp" "$winhost/accounts"

# Client executables the vault stand-in trusts (SHA-256). Under Mono a managed client's main
# module is the Mono runtime itself. The SDK files in the install folder are trusted as the
# installer's signing would have them.
trust=/usr/share/ZenleRen/Vault/trusted.txt
mkdir -p "$(dirname "$trust")"
for f in "$(readlink -f "$(command -v mono)")" "$install"/Zenleren.TrueKey.SDKLib*.dll; do
    [ -f "$f" ] || continue
    hash=$(sha256sum "$f" | cut -d' ' -f1)
    grep -qix "$hash" "$trust" 2>/dev/null || echo "$hash" >> "$trust"
done

# A paired phone: BlueZ keeps /var/lib/bluetooth/<adapter>/<device address>/info.
phone=/var/lib/bluetooth/02:00:00:00:00:01/02:00:00:00:00:02
mkdir -p "$phone"
echo "Name=Paired phone" > "$phone/info"

# Install data in the service's database (as the user the service runs as; XDG_DATA_HOME moves it).
[ -f "$install/ZenleRenYAPService.exe" ] && (cd "$install" && csharp -r:ZenleRenYAPService.exe "$here/seed-settings.csx" >&2)

"$here/seed-cloud.sh"
