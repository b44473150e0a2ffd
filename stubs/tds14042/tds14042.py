#!/usr/bin/env python3
# Stand-in for the TDS14042 IR learner on a serial port (a device; not rebuilt). It opens a
# pseudo-terminal, links it as the port name the program opens ("COM" + mIrSoftPort, in the
# working directory, for Mono), and answers the frames of the IR table's ClsCom: the greeting ("P...*")
# with OK, each 'T',length,command,...,sum frame with OK or ER, a test code (command 3, then the
# 256-byte buffer: flasher, code length, code, zero padding) has the code inside its buffer kept
# as what the flashers sent, and a record (command 0) answers with the
# last code sent, as if its receiver saw the flasher. Mono's SerialPort sets the modem lines of
# the port it opens, which a pseudo-terminal refuses, so the program is started with
# ptyioctl.so preloaded (see ptyioctl.c). Usage, from the directory the program runs in:
#   python3 stubs/tds14042/tds14042.py COM1          (COM + the IR-soft port setting, 1 by default)
#   LD_PRELOAD=stubs/tds14042/ptyioctl.so MONO_IOMAP=all xvfb-run -a mono bin/Debug/Prosoft.exe
import os, sys, tty, select

link = sys.argv[1]
master, slave = os.openpty()
tty.setraw(master)
if os.path.lexists(link):
    os.remove(link)
os.symlink(os.ttyname(slave), link)
print("listening on", link, flush=True)

buf = b""
sent = None        # the code the flashers last sent
payload = 0        # bytes of a test code still to come


def reply(data):
    os.write(master, data)


while True:
    r, _, _ = select.select([master], [], [], 60)
    if not r:
        break
    buf += os.read(master, 1024)
    while buf:
        if payload:
            if len(buf) < 256:
                break
            sent, buf, payload = buf[2:2 + buf[1]], buf[256:], 0
            reply(b"OK")
        elif buf[:1] == b"P":
            if b"*" not in buf:
                break
            buf = buf[buf.index(b"*") + 1:]
            reply(b"OK")
        elif buf[:1] == b"T":
            if len(buf) < 2 or len(buf) < buf[1]:
                break
            frame, buf = buf[:buf[1]], buf[buf[1]:]
            if sum(frame[:-1]) % 256 != frame[-1]:
                reply(b"ER")
            elif frame[2] == 3:
                payload = frame[4]
                reply(b"OK")
            elif frame[2] == 0:
                reply(b"T" + sent + b"\xff" if sent else b"ER")
            else:
                reply(b"OK")
        else:
            buf = buf[1:]
