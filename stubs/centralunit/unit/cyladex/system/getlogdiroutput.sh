#!/bin/sh
# Central unit stand-in: lists the doip logs (gui_data/<year>/<month>/doip-<day>.log and today's
# gui_data/templog) with their sizes, one folder heading per folder.
ls -sR /cyladex/httpdir/gui_data
