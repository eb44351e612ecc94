#!/usr/bin/env bash
# Starts POSdllDemo under Mono with its stand-in printers in devices/: a USB printer that sends
# back what it gets and an LPT1 printer that keeps what it printed in devices/LPT1.out. The
# printers stop when the window closes.
set -eu
cd "$(dirname "$0")"
make -s -C stubs
dotnet build -v q -nologo POSdllDemo
export DEVICE_DIR=$PWD/devices LD_LIBRARY_PATH=$PWD/stubs
usb="$DEVICE_DIR/usb#vid_0483&pid_5720#0001#{28d78fad-5a12-11d1-ae5b-0000f803a8c2}"
mkdir -p "$DEVICE_DIR"
socat PTY,link="$usb",raw,echo=0 EXEC:cat &
socat -u PTY,link="$DEVICE_DIR/LPT1",raw,echo=0 OPEN:"$DEVICE_DIR/LPT1.out",creat,append &
trap 'kill $(jobs -p)' EXIT
for i in $(seq 50); do [ -e "$usb" ] && [ -e "$DEVICE_DIR/LPT1" ] && break; sleep 0.1; done
mono POSdllDemo/bin/Debug/net48/POSdllDemo.exe
