# Run on the central unit by CentraleConnection.GetSdCardUsage (SD card with two partitions):
# prints how full the log partition, /data/log, is, e.g. "42%".
df /data/log | tail -n 1 | awk '{print $5}'
