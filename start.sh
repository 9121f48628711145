#!/bin/bash
# Starts the player (built by `dotnet build`): the web stand-in when it is built, then CyroLia.exe
# under Mono with the files or folders given. Paths are made absolute, so a second launch can hand
# them to the running window.
here="$(cd "$(dirname "$0")" && pwd)"
args=()
for a in "$@"; do
    [ -e "$a" ] && a="$(realpath "$a")"
    args+=("$a")
done
web="$here/stubs/web/bin/Debug/net48/WebStandIn.exe"
if [ -f "$web" ] && ! (exec 3<>/dev/tcp/127.0.0.1/8123) 2>/dev/null; then
    mono "$web" 8123 &
    webpid=$!
fi
MONO_IOMAP=all http_proxy=http://127.0.0.1:8123 mono "$here/CyroLia/bin/Debug/net48/CyroLia.exe" "${args[@]}"
rc=$?
[ -n "$webpid" ] && kill "$webpid" 2>/dev/null
exit $rc
