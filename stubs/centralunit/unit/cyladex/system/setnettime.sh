#!/bin/sh
# Central unit stand-in: net time (TIMESET=NET): the host's clock stands for the time server.
grep -q TIMESET=NET /cyladex/system/timesetup.cf && /cyladex/system/savetortc.sh
