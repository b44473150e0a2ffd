#!/bin/sh
# Central unit stand-in: stops the project.
rm -f /cyladex/jprosoft/jprosoft.run
echo "$(date '+%F %T') INFO stopped" >> /logs/jprosoft.log
