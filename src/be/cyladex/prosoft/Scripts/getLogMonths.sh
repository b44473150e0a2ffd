# Run on the central unit by CentraleConnection.GetListOfMonths; {0} is a year folder from
# getLogDirectories.sh: its month folders, oldest first, one a line.
ls {0}
