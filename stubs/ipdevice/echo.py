#!/usr/bin/env python3
# Stand-in for an RS232/IP AV device on the network (a device; not rebuilt): a TCP server on
# 127.0.0.1 that answers each code the AV editor's IP tester sends with the same bytes, so the
# tester's console shows what the device received. Point the interface's IP address at 127.0.0.1
# and the device type's port at this one. Usage: echo.py [port]   (default 5017, the program's)
import socket, sys, threading

port = int(sys.argv[1]) if len(sys.argv) > 1 else 5017
server = socket.socket(socket.AF_INET, socket.SOCK_STREAM)
server.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
server.bind(("127.0.0.1", port))
server.listen(5)
print("listening on 127.0.0.1:%d" % port, flush=True)


def serve(conn):
    with conn:
        while True:
            data = conn.recv(1024)
            if not data:
                return
            conn.sendall(data)


while True:
    conn, _ = server.accept()
    threading.Thread(target=serve, args=(conn,), daemon=True).start()
