# Run on the central unit by CentraleConnection.GetLogginDirectories: the year folders of the
# log partition with their path, oldest first, one a line.
ls -d /data/log/[0-9][0-9][0-9][0-9] 2>/dev/null
