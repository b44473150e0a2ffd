# Stand-in for the central unit's telegram (TDS) port, PORT (the unit's SSH port + 1) on HOST. As a
# unit does, it asks each program that connects for its licence: a frame 02 LEN 0D id(4) CHK with a new
# connection id (CHK: the sum of the bytes before it); every frame after it is XORed, from LEN on, with
# the key id0^id1^id2^id3. A unit checks the licence's signature with its maker's key, which is
# withheld here, so the stand-in refuses every licence (0E NotLicensed) and closes; it accepts nothing
# before a licence. What it sends and gets is kept in LOG, one line each.
import os, socket, sys, threading, time

host, port, log = sys.argv[1], int(sys.argv[2]), sys.argv[3]
lock = threading.Lock()

def note(peer, text):
    with lock, open(log, "a") as f:
        f.write("%s %s:%d %s\n" % (time.strftime("%Y-%m-%d %H:%M:%S"), peer[0], peer[1], text))

def frame(body, key):
    head = bytes([2, len(body) + 2]) if len(body) < 250 else bytes([2, 0xFF, (len(body) + 4) >> 8, (len(body) + 4) & 0xFF])
    plain = head + body + bytes([sum(head + body) & 0xFF])
    return head + bytes(b ^ key for b in plain[len(head):])

def take(conn, n):
    data = b""
    while len(data) < n:
        got = conn.recv(n - len(data))
        if not got:
            raise EOFError
        data += got
    return data

def serve(conn, peer):
    try:
        ident = os.urandom(4)
        key = ident[0] ^ ident[1] ^ ident[2] ^ ident[3]
        conn.sendall(frame(b"\x0d" + ident, 0))
        note(peer, "licence request, connection id %d" % int.from_bytes(ident, "big"))
        while True:
            start = take(conn, 1)
            if start != b"\x02":
                note(peer, "refused %s before a licence" % start.hex())
                continue
            head = start + take(conn, 1)
            if head[1] == 0xFF:
                head += take(conn, 2)
            rest = take(conn, (head[2] << 8 | head[3]) - 3 if head[1] == 0xFF else head[1] - 1)
            # frames the program sends before it has the key come plain
            plain = next((p for p in (head + bytes(b ^ k for b in rest) for k in (key, 0)) if p[-1] == sum(p[:-1]) & 0xFF), None)
            body = plain[len(head):-1] if plain else b""
            if not plain:
                note(peer, "dropped a frame with a wrong checksum")
            elif body[:1] == b"\x0d":
                note(peer, "licence %r: not licensed, refused" % body[1:].decode("ascii", "replace"))
                conn.sendall(frame(b"\x0e\x00", key))
                break
            else:
                note(peer, "refused %s before a licence" % body.hex())
    except (EOFError, OSError):
        pass
    finally:
        note(peer, "closed")
        conn.close()

server = socket.socket(socket.AF_INET, socket.SOCK_STREAM)
server.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
server.bind((host, port))
server.listen(5)
while True:
    conn, peer = server.accept()
    threading.Thread(target=serve, args=(conn, peer), daemon=True).start()
