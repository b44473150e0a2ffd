#!/bin/sh
# Central unit stand-in: free space of the log partition, as df prints it, in /temp/sdusage.log.
df /data/log > /temp/sdusage.log
