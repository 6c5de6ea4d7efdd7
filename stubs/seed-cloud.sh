#!/bin/bash
# Seeds what the host needs for the service to reach the cloud stand-in (stubs/CloudServer): a local
# CA (made once, in $CLOUD_DIR) that the stand-in issues its server certificates from, added to Mono's
# machine trusted roots (the service's HTTPS checks stay in force), and, printed on stdout, the proxy
# setting for the service's environment: `env $(stubs/seed-cloud.sh) mono-service ...`.
# Idempotent. Env: CLOUD_PORT (default 8480), CLOUD_DIR (default $WINHOST_DIR/cloud), WINHOST_DIR.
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
echo "http_proxy=http://127.0.0.1:${CLOUD_PORT:-8480}"
