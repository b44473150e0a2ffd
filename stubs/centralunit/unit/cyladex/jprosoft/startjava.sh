#!/bin/sh
# Central unit stand-in: starts the project: notes the running version in jprosoft.run and the
# project it loaded (local.ini) in /logs/jprosoft.log.
ver=$(sed -n 's/^version://p' /cyladex/jprosoft/jprosoft.ver)
echo "$ver $(date '+%Y-%m-%d %H:%M:%S')" > /cyladex/jprosoft/jprosoft.run
echo "$(date '+%F %T') INFO started, project $(md5sum 2>/dev/null < /cyladex/jprosoft/local.ini | cut -c1-32)" >> /logs/jprosoft.log
