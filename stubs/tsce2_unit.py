#!/usr/bin/env python3
"""Stand-in for SYLAVIO TSC-E2 units and CP22 clocks (devices: not rebuilt, played plainly).

One process plays:
  - the TSC-E2 unit on the bench (with --tty-link): its serial console on a pseudo-terminal, linked
    at that path, and its TCP port 2001 on its static IP once it runs;
  - one CP22 clock per --clock address, on TCP port 2001 of that 127.x.x.x address.

Serial console: power-up prints ESC "[2J", the banner and "Hit X to configure."; a key within
--wait seconds opens the setup menu, else the unit runs. In the menu, 1-6 ask "New setting:" and
take the value up to CR, 8 switches DHCP, 0 saves and runs, any other key redraws.
SIGHUP power-cycles the unit.

TCP 2001 (unit and clocks): "$S" write frames are kept (no reply); "C79" + BCD mg gp loc answers one
"$S...*XX" frame of what the clock holds; "$M" sets the relay, "$T" the clock; "@M..." (unit) sets
the relay and shows the command on the console; any other bytes go to the console, and in run mode
console input goes back to the last TCP connection.
"""
import argparse
import datetime
import os
import select
import signal
import socket
import sys
import threading
import time
import tty


def bcd(v):
    return (v // 10) * 16 + v % 10


def unbcd(b):
    return (b >> 4) * 10 + (b & 15)


def hour_bcd(h):
    return bcd(h % 12 or 12) | (0x80 if h >= 12 else 0)


def unhour_bcd(b):
    return unbcd(b & 0x7F) % 12 + (12 if b & 0x80 else 0)


def cp22_frame(payload):
    x = 0
    for b in payload:
        x ^= b
    return b"$" + bytes(payload) + b"*" + ("%02X" % x).encode()


class Clock:
    """What one CP22 clock holds: its address, setup (DST to default plans), relay and time."""

    def __init__(self, ip):
        self.ip = ip
        self.address = None
        self.setup = bytes([3, 2, 0x11, 1, 0, 0, 0, 1, 1, 1, 1, 1, 0])
        self.relay = 0
        self.offset = datetime.timedelta(0)
        self.console = None
        self.peer = None
        self.listener = None
        self.lock = threading.Lock()

    def set_time(self, sec, minute, hour, day, month, year):
        try:
            sent = datetime.datetime(2000 + year, month, day, hour, minute, sec)
            self.offset = sent - datetime.datetime.now()
        except ValueError:
            pass

    def write(self, f):
        n = f[18]
        i = 19
        for _ in range(n):
            i += 2 + 3 * f[i + 1]
        i += 1 + 7 * f[i] + 7
        with self.lock:
            self.address = (f[2], f[3], f[4])
            self.set_time(unbcd(f[7]), unbcd(f[8]), unhour_bcd(f[9]), unbcd(f[11]), unbcd(f[12]), unbcd(f[13]))
            self.setup = bytes(f[14:i])
            if f[i + 1] == ord("*"):
                self.relay = f[i] & 3

    def read(self, addr):
        with self.lock:
            now = datetime.datetime.now() + self.offset
            p = bytearray(b"S" + bytes(self.address or addr) + b"\0\0")
            p += bytes([bcd(now.second), bcd(now.minute), hour_bcd(now.hour), bcd(now.isoweekday() % 7 + 1),
                        bcd(now.day), bcd(now.month), bcd(now.year - 2000)])
            p += self.setup + bytes([self.relay])
            size = len(p) + 4
            p[4], p[5] = size // 256, size % 256
            return cp22_frame(p)

    def command(self, buf, conn):
        """Acts on the first command in buf; returns how many bytes it used, 0 to wait for more."""
        if buf[:2] == b"$S":
            if len(buf) < 7 or len(buf) < buf[5] * 256 + buf[6]:
                return 0
            n = buf[5] * 256 + buf[6]
            self.write(buf[:n])
            return n
        if buf[:2] == b"$M":
            if len(buf) < 6:
                return 0
            self.relay = buf[5] & 3
            return 6
        if buf[:2] == b"$T":
            if len(buf) < 12:
                return 0
            self.set_time(unbcd(buf[7]), unbcd(buf[6]), unhour_bcd(buf[5]), unbcd(buf[10]), unbcd(buf[9]), unbcd(buf[11]))
            return 12
        if buf[:3] == b"C79":
            if len(buf) < 6:
                return 0
            conn.sendall(self.read(buf[3:6]))
            return 6
        if buf[:2] == b"@M" and self.console:
            end = buf.find(b"#")
            if end < 0:
                return 0
            self.relay = 3 if buf[end - 1:end] == b"1" else 0
            self.console.out(buf.decode("latin-1") + "\r\n")
            return len(buf)
        if buf[:1] in (b"$", b"C") and len(buf) < 3:
            return 0
        if self.console:
            self.console.out(buf.decode("latin-1"))
        return len(buf)

    def serve(self):
        s = socket.socket()
        s.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
        s.bind((self.ip, 2001))
        s.listen(8)
        self.listener = s
        threading.Thread(target=self.accept, args=(s,), daemon=True).start()

    def accept(self, s):
        while True:
            try:
                conn, _ = s.accept()
            except OSError:
                return
            self.peer = conn
            threading.Thread(target=self.connection, args=(conn,), daemon=True).start()

    def connection(self, conn):
        buf = b""
        with conn:
            while True:
                try:
                    data = conn.recv(4096)
                except OSError:
                    return
                if not data:
                    return
                buf += data
                while buf:
                    used = self.command(buf, conn)
                    if not used:
                        break
                    buf = buf[used:]


class Unit:
    """The TSC-E2's serial console and setup menu."""

    FIELDS = ["Change serial number", "Change host name", "Change static IP address",
              "Change static gateway address", "Change static subnet mask", "Change static primary DNS server"]

    def __init__(self, link, clock, serial, wait):
        self.master, slave = os.openpty()
        tty.setraw(slave)
        self.slave = slave
        os.set_blocking(self.master, False)
        if os.path.lexists(link):
            os.remove(link)
        os.symlink(os.ttyname(slave), link)
        self.clock = clock
        clock.console = self
        self.values = [serial, "tsce2", clock.ip, "127.0.0.1", "255.0.0.0", "127.0.0.1"]
        self.dhcp = False
        self.wait = wait
        self.lock = threading.Lock()
        self.power = threading.Event()
        self.power.set()

    def out(self, text):
        with self.lock:
            try:
                os.write(self.master, text.encode("latin-1"))
            except BlockingIOError:
                pass

    def menu(self):
        lines = ["", "E2 setup menu"]
        lines += ["%d) %s: %s" % (n + 1, f, v) for n, (f, v) in enumerate(zip(self.FIELDS, self.values))]
        lines.append("8) DHCP & IP: DHCP is currently %s" % ("enabled" if self.dhcp else "disabled"))
        lines.append("0) Save settings and run")
        lines.append("Enter a menu choice:")
        self.out("\r\n".join(lines) + "\r\n")

    def run(self):
        self.out("Running as configured.\r\n")
        if self.clock.ip != self.values[2]:
            self.clock.listener.close()
            self.clock.ip = self.values[2]
            try:
                self.clock.serve()
            except OSError as e:
                print("unit not reachable on %s: %s" % (self.clock.ip, e), file=sys.stderr)
        return "run"

    def loop(self):
        state, deadline, field, value = "off", 0, 0, ""
        while True:
            if self.power.is_set():
                self.power.clear()
                self.out("\x1b[2JSYLAVIO TSC-E2 traffic time clock\r\n")
                time.sleep(1)
                self.out("Hit X to configure.\r\n")
                state, deadline = "prompt", time.time() + self.wait
            if state == "prompt" and time.time() > deadline:
                state = self.run()
            r, _, _ = select.select([self.master], [], [], 0.1)
            if not r:
                continue
            try:
                keys = os.read(self.master, 1024).decode("latin-1")
            except (BlockingIOError, OSError):
                continue
            for k in keys:
                if state == "prompt":
                    state = "menu"
                    self.menu()
                elif state == "menu":
                    if k in "123456":
                        state, field, value = "setting", int(k) - 1, ""
                        self.out("New setting:")
                    elif k == "8":
                        self.dhcp = not self.dhcp
                        self.menu()
                    elif k == "0":
                        state = self.run()
                    else:
                        self.menu()
                elif state == "setting":
                    if k == "\r":
                        self.values[field] = value.strip()
                        state = "menu"
                        self.out("\r\n")
                        self.menu()
                    elif k != "\n":
                        value += k
                elif state == "run" and self.clock.peer:
                    try:
                        self.clock.peer.sendall(k.encode("latin-1"))
                    except OSError:
                        pass


def main():
    ap = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    ap.add_argument("--tty-link", help="path of the TSC-E2 unit's serial console (a link to its pseudo-terminal)")
    ap.add_argument("--unit-ip", default="127.0.0.2", help="the unit's static IP address")
    ap.add_argument("--serial", default="0", help="the unit's serial number (0: not programmed)")
    ap.add_argument("--wait", type=float, default=10, help="seconds the power-up prompt waits for a key")
    ap.add_argument("--clock", action="append", default=[], help="a CP22 clock's 127.x.x.x address")
    args = ap.parse_args()

    unit = None
    if args.tty_link:
        clock = Clock(args.unit_ip)
        clock.serve()
        unit = Unit(args.tty_link, clock, args.serial, args.wait)
        signal.signal(signal.SIGHUP, lambda *a: unit.power.set())
    for ip in args.clock:
        Clock(ip).serve()
    print("ready", flush=True)
    if unit:
        unit.loop()
    else:
        signal.pause()


if __name__ == "__main__":
    main()
