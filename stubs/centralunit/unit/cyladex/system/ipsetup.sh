#!/bin/sh
# Central unit stand-in: applies /cyladex/system/ipsetup.cf (IPADDR=DHCP or IPADDR, NETMASK,
# GATEWAY) and resolv.conf to the network start-up in /etc/rc.init (root's, so through sudo).
. /cyladex/system/ipsetup.cf
if [ "$IPADDR" = DHCP ]; then eth="udhcpc -i eth0"; else eth="ifconfig eth0 $IPADDR netmask $NETMASK"; fi
sudo sed -i -e "/^ifconfig eth0 \|^udhcpc -i eth0/c\\$eth" /etc/rc.init
if [ -n "$GATEWAY" ] && [ "$IPADDR" != DHCP ]; then
  sudo sed -i "/^route add default/d" /etc/rc.init && echo "route add default gw $GATEWAY" | sudo tee -a /etc/rc.init >/dev/null
fi
sudo cp /cyladex/system/resolv.conf /etc/resolv.conf
