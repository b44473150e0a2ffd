# Stand-in for the image server a central unit resets from: a TFTP server (RFC 1350, read requests
# only, octet mode) on HOST:PORT serving the files of DIR. ./start runs it beside the unit with the
# factory image it builds from the unit's template; the connection tester and the unit's reset
# (usr-local/bin/reboot) read from it.
import os, socket, sys, threading

def send(request, client, root):
    name = os.path.basename(request[2:].split(b"\0")[0].decode("ascii", "replace"))
    s = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
    s.settimeout(3)
    path = os.path.join(root, name)
    if request[:2] != b"\0\1" or not os.path.isfile(path):
        s.sendto(b"\0\5\0\1File not found\0", client)
        return
    with open(path, "rb") as f:
        data = f.read()
    block = 1
    while True:
        chunk = data[(block - 1) * 512:block * 512]
        for _ in range(5):
            s.sendto(b"\0\3" + (block & 0xFFFF).to_bytes(2, "big") + chunk, client)
            try:
                ack = s.recv(4)
                if ack[:2] == b"\0\4" and int.from_bytes(ack[2:4], "big") == block & 0xFFFF:
                    break
            except socket.timeout:
                pass
        else:
            return
        if len(chunk) < 512:
            return
        block += 1

host, port, root = sys.argv[1], int(sys.argv[2]), sys.argv[3]
server = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
server.bind((host, port))
while True:
    request, client = server.recvfrom(516)
    threading.Thread(target=send, args=(request, client, root), daemon=True).start()
