#!/bin/sh
# Central unit stand-in: prints the GUID of the unit's doip installation.
tr -d '\n' < /cyladex/system/doipid
