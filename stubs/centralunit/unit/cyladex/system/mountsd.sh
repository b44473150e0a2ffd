#!/bin/sh
# Central unit stand-in: mounts the SD card's partitions that pass the check, part1 on /data and
# part2 on /data/log; the result goes to /logs/cyladex.log.
for p in 1 2; do
  dir=/data; [ $p = 2 ] && dir=/data/log
  grep -q "^/dev/mmc/blk0/part$p " /etc/sdmounts && continue
  if mount /dev/mmc/blk0/part$p $dir 2>/dev/null; then s=mounted; else s=damaged; fi
  echo "$(date '+%F %T') mountsd part$p $s" >> /logs/cyladex.log
done
