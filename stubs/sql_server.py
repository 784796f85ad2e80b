#!/usr/bin/env python3
"""Stand-in for a SQL Server (a server: played plainly, not rebuilt) on 127.0.0.1.

It speaks just enough TDS for a client to sign in: it answers PRELOGIN without encryption, accepts
a LOGIN7 whose SQL login is the user name and password it was started with (LOGINACK), refuses any
other with error 18456, and answers every later request with DONE. It holds no data.
"""
import argparse
import socket
import struct
import threading


def packet(kind, payload):
    return struct.pack(">BBHHBB", kind, 1, len(payload) + 8, 0, 1, 0) + payload


def read_message(conn):
    data = b""
    while True:
        head = conn.recv(8, socket.MSG_WAITALL)
        if len(head) < 8:
            return None, None
        kind, status, size = struct.unpack(">BBH", head[:4])
        data += conn.recv(size - 8, socket.MSG_WAITALL)
        if status & 1:
            return kind, data


def b_varchar(s):
    return bytes([len(s)]) + s.encode("utf-16-le")


def env_change(kind, new, old):
    body = bytes([kind]) + b_varchar(new) + b_varchar(old)
    return b"\xE3" + struct.pack("<H", len(body)) + body


DONE = b"\xFD" + struct.pack("<HHQ", 0, 0, 0)


def login_fields(data):
    """User name and password of a LOGIN7 message."""
    (user_at, user_len, pw_at, pw_len) = struct.unpack("<HHHH", data[40:48])
    user = data[user_at:user_at + 2 * user_len].decode("utf-16-le")
    # The password is sent with each byte's nibbles swapped and XORed with 0xA5.
    raw = bytes(((b ^ 0xA5) >> 4) | (((b ^ 0xA5) & 15) << 4) for b in data[pw_at:pw_at + 2 * pw_len])
    return user, raw.decode("utf-16-le")


def serve(conn, user, password):
    with conn:
        kind, data = read_message(conn)
        if kind != 0x12:
            return
        # PRELOGIN answer: VERSION, ENCRYPTION (not supported), INSTOPT, MARS.
        options = [(0, bytes([16, 0, 0, 0, 0, 0])), (1, b"\x02"), (2, b"\x00"), (4, b"\x00")]
        at = 5 * len(options) + 1
        head, body = b"", b""
        for token, value in options:
            head += struct.pack(">BHH", token, at + len(body), len(value))
            body += value
        conn.sendall(packet(4, head + b"\xFF" + body))

        kind, data = read_message(conn)
        if kind != 0x10:
            return
        if login_fields(data) != (user, password):
            text = "Login failed for user '%s'." % login_fields(data)[0]
            err = struct.pack("<iBB", 18456, 1, 14) + struct.pack("<H", len(text)) + text.encode("utf-16-le")
            err += b_varchar("stand-in") + b_varchar("") + struct.pack("<i", 1)
            conn.sendall(packet(4, b"\xAA" + struct.pack("<H", len(err)) + err
                                + b"\xFD" + struct.pack("<HHQ", 2, 0, 0)))
            return
        ack = b"\x01" + bytes([0x74, 0, 0, 4]) + b_varchar("SQL stand-in") + bytes([16, 0, 0, 0])
        conn.sendall(packet(4, env_change(1, "master", "master") + b"\xAD" + struct.pack("<H", len(ack)) + ack
                            + env_change(4, "4096", "4096") + DONE))
        while read_message(conn)[0] is not None:
            conn.sendall(packet(4, DONE))


def main():
    ap = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    ap.add_argument("--port", type=int, default=14330)
    ap.add_argument("--user", required=True, help="the SQL login it accepts")
    ap.add_argument("--password", required=True, help="that login's password")
    args = ap.parse_args()

    s = socket.socket()
    s.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    s.bind(("127.0.0.1", args.port))
    s.listen(8)
    print("ready", flush=True)
    while True:
        conn, _ = s.accept()
        threading.Thread(target=serve, args=(conn, args.user, args.password), daemon=True).start()


if __name__ == "__main__":
    main()
