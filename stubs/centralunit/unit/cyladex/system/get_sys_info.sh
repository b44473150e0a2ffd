#!/bin/sh
# Central unit stand-in: the unit's MAC address, serial number and hardware type.
echo "mac=$(cat /sys/class/net/eth0/address)"
echo "sn=$(cat /sys/devices/soc0/serial_number)"
echo "type=$(cat /cyladex/system/type)"
