#!/bin/bash
# Seeds what the host needs for the service to reach the cloud stand-in (stubs/CloudServer): a local
# CA (made once, in $CLOUD_DIR) that the stand-in issues its server certificates from, added to Mono's
# machine trusted roots (the service's HTTPS checks stay in force), and, printed on stdout, the proxy
# setting for the service's environment: `env $(stubs/seed-cloud.sh) mono-service ...`.
# Idempotent. Also the SERVICE_OPERATIONS_EARLY_START_ENABLED DWORD and the stand-in's users file.
# Env: CLOUD_PORT (default 8480), CLOUD_DIR (default $WINHOST_DIR/cloud), WINHOST_DIR.
set -e
dir=${CLOUD_DIR:-${WINHOST_DIR:-/var/lib/winhost}/cloud}
mkdir -p "$dir"
if [ ! -s "$dir/ca.pem" ] || [ ! -s "$dir/ca.key" ]; then
    (umask 077; openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=Loopback cloud stand-in CA" \
        -addext "basicConstraints=critical,CA:true" -addext "keyUsage=critical,keyCertSign,cRLSign" \
        -keyout "$dir/ca.key" -out "$dir/ca.pem" 2>/dev/null)
    chmod 644 "$dir/ca.pem"
fi
# Mono's TLS reads hashed PEM files; its X509Store (certmgr) keeps the older DER store.
trust=/usr/share/.mono/new-certs/Trust
mkdir -p "$trust"
install -m 644 "$dir/ca.pem" "$trust/$(openssl x509 -in "$dir/ca.pem" -noout -subject_hash).0"
openssl x509 -in "$dir/ca.pem" -outform DER -out "$dir/ca.cer"
certmgr -add -c -m Trust "$dir/ca.cer" >/dev/null
# The service provisions its device id with the cloud at start only when this DWORD is nonzero.
settings=${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine/software/truekey/settings
mkdir -p "$settings"
printf '<values>\n<value name="SERVICE_OPERATIONS_EARLY_START_ENABLED"\ntype="int">1</value>\n</values>\n' > "$settings/values.xml"
# The cloud's users (made once; Routes.cs): a profile for the current user with one subscription.
if [ ! -s "$dir/users.json" ]; then
    id=$(cat /proc/sys/kernel/random/uuid) user=$(id -un)
    printf '{"Profiles": [{"ProfileUId": "%s", "Email": "%s@localhost", "FirstName": "%s", "PasswordAvailable": true}],\n "Subscriptions": [{"ProfileSubId": 1, "ProfileUid": "%s", "SubKey": "%s", "SubKeyType": 1, "pkgName": "desktop", "exprDtUtc": "%s"}],\n "GlobalSetting": {}}\n' \
        "$id" "$user" "$user" "$id" "$(cat /proc/sys/kernel/random/uuid)" "$(date -u -d '+1 year' +%FT%TZ)" > "$dir/users.json"
fi
echo "http_proxy=http://127.0.0.1:${CLOUD_PORT:-8480}"
