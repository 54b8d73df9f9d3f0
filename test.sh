#!/bin/bash
# Installs what is missing, builds everything and runs the tests on a display of their own.
set -e
cd "$(dirname "$0")"
Missing=""
for Package in mono-devel xvfb matchbox-window-manager cups printer-driver-cups-pdf; do
	dpkg -s $Package >/dev/null 2>&1 || Missing="$Missing $Package"
done
if [ -n "$Missing" ]; then
	apt-get update -qq
	DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $Missing >/dev/null
fi
# The stand-in photo and receipt printer: pages land as PDF files in ~/PDF.
# lpstat -r exits 0 whether or not the scheduler runs, so its words are read; one started at boot may still be coming up, or going.
for i in $(seq 30); do lpstat -r 2>/dev/null | grep -qx "scheduler is running" && break; pgrep -x cupsd >/dev/null || cupsd; sleep 1; done
for i in 1 2 3 4 5; do lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd -E && break; sleep 1; done
dotnet build tests/tests.csproj -nologo -v q
Runner=$(ls -d ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48)/xunit.console.exe
Screen=91
while [ -e /tmp/.X$Screen-lock ]; do Screen=$((Screen + 1)); done
Xvfb :$Screen -screen 0 1024x768x24 -nolisten tcp >/dev/null 2>&1 &
XPid=$!
sleep 1
DISPLAY=:$Screen matchbox-window-manager -use_titlebar no >/dev/null 2>&1 &
WPid=$!
trap 'kill $WPid $XPid 2>/dev/null' EXIT
export DISPLAY=:$Screen MONO_IOMAP=all HOME=$(mktemp -d)
mono "$Runner" tests/bin/Debug/net48/tests.dll -parallel none -noappdomain "$@"
