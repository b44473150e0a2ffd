#!/bin/sh
# Central unit stand-in: keeps the system time as the unit's real-time clock.
date '+%Y-%m-%d %H:%M:%S' > /cyladex/system/rtc
