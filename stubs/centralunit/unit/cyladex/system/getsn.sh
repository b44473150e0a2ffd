#!/bin/sh
# Central unit stand-in: prints the unit's serial number as "SN:<number>".
echo "SN:$(cat /sys/devices/soc0/serial_number)"
