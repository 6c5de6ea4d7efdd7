# Sourced by the seed scripts: writes keys of Mono's emulated HKLM (env MONO_REGISTRY_PATH).
hklm=${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine

esc() { local s=${1//&/&amp;}; s=${s//</&lt;}; s=${s//>/&gt;}; s=${s//\"/&quot;}; printf '%s' "$s"; }
# key <key dir under HKLM> name=value... : REG_SZ values, written in Mono's values.xml form
key() {
    local d="$hklm/$1" kv; shift
    mkdir -p "$d"
    { echo "<values>"
      for kv in "$@"; do printf '<value name="%s"\ntype="string">%s</value>\n' "$(esc "${kv%%=*}")" "$(esc "${kv#*=}")"; done
      echo "</values>"; } > "$d/values.xml.tmp"
    mv "$d/values.xml.tmp" "$d/values.xml"
}
