#!/usr/bin/env bash
# Starts the TSC-E2 stand-in (tsce2_unit.py) and EvdeNix on its serial console, under Xvfb where
# there is no display. Power-cycle the stand-in with: pkill -HUP -f tsce2_unit.py
set -e
cd "$(dirname "$0")/.."
dotnet build -v q -nologo EvdeNix/EvdeNix.csproj
export TSCE2_TTY=${TSCE2_TTY:-/tmp/tsce2-console}
rm -f "$TSCE2_TTY"
python3 stubs/tsce2_unit.py --tty-link "$TSCE2_TTY" "$@" &
unit=$!
trap 'kill $unit' EXIT
while [ ! -e "$TSCE2_TTY" ]; do sleep 0.2; done
x=""
[ -n "$DISPLAY" ] || x="xvfb-run -a"
$x stubs/with-e2serial.sh mono EvdeNix/bin/Debug/net48/EvdeNix.exe
