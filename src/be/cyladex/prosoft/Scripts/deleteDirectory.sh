# Run on the central unit by CentraleConnection.DeleteDirectories; {0} is a month folder
# (year folder/month) of the log partition: removes it with its logs.
rm -r {0}
