# Run on the central unit by CentraleConnection.GetSdCardUsage (SD card with one partition):
# prints how full the card's only partition, /data, is, e.g. "42%".
df /data | tail -n 1 | awk '{print $5}'
