#!/usr/bin/env bash
# Runs a command with the TSC-E2 stand-in's serial shim (e2serial.c) preloaded, so that Mono's
# SerialPort opens the stand-in's console, TSCE2_TTY, for /dev/ttyS0.
set -e
here=$(cd "$(dirname "$0")" && pwd)
gcc -shared -fPIC -o "$here/e2serial.so" "$here/e2serial.c" -ldl
export TSCE2_TTY=${TSCE2_TTY:-/tmp/tsce2-console}
LD_PRELOAD="$here/e2serial.so" exec "$@"
