#!/bin/sh
# Central unit stand-in: restarts the project (stop, then start).
/cyladex/jprosoft/killjava.sh
/cyladex/jprosoft/startjava.sh
echo "$(date '+%Y-%m-%d %H:%M:%S') restart" >> /cyladex/power.log
