#!/bin/sh
# Central unit stand-in: checks the SD card's partitions (FAT images) before they are used as
# /data (part1) and /data/log (part2); the result goes to /logs/cyladex.log.
for p in 1 2; do
  if dosfsck -n /dev/mmc/blk0/part$p >/dev/null 2>&1; then s=ok; else s=damaged; fi
  echo "$(date '+%F %T') mountsd part$p $s" >> /logs/cyladex.log
done
