#!/bin/sh
# Central unit stand-in: prints the project folders as "KEY=path" entries, space separated.
tr '\n' ' ' < /cyladex/system/projectpaths.cf
