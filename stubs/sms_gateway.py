#!/usr/bin/env python3
"""Stand-in for the SMS carrier (Numerex) and the vendor's M2M SMS web service (RTCM2MServer).

A service that commands other machines: played plainly, not rebuilt. Behind it, one simulated clock
modem per IMSI, made on first use.

  Numerex side (TCP, --numerex-port), the wire format of LibraryNumerex.NumerexHandler:
      "SEND <imsi> <text>" -> "OK"; "READ" -> "SMS <sender> <text>" for each SMS waiting, then "END".
  RTCM2MServer side (HTTP, --http-port; clients reach it through http_proxy): the SOAP calls
      SendSMS(agencyname, password, imsi, message) -> 0, and ReadSMS(agencyname, password, count)
      -> 0 with the messages and their senders. Any agency name or password but the ones it was
      started with gets 1 and nothing is sent or read.

A modem keeps what the setup texts ("$X" types 1, 2 and 3) carry, switches its relay on a CPR
manual text ("@M..."), and answers a read request ("@Z...") with "$X" types 1, 2 and 3 computed
from what it holds; the last reply holds day plan 9. Replies wait at the side that asked.
"""
import argparse
import datetime
import http.server
import socketserver
import threading
import xml.etree.ElementTree as ET
from xml.sax.saxutils import escape

NS = "http://m2m-service.example/"
SOAP = "http://schemas.xmlsoap.org/soap/envelope/"
DIGITS = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz"


def page(n):
    return DIGITS[n] if 0 <= n < len(DIGITS) else "0"


def unpage(c):
    return DIGITS.find(c) if c in DIGITS else 0


def framed(body):
    x = 0
    for c in body:
        x ^= ord(c)
    return "$" + body + "*%02X" % x


class Modem:
    def __init__(self, imsi):
        self.imsi = imsi
        self.address = None
        self.annual = ["0000000"] * 36
        self.defaults = "0111110"
        self.dst = "32B1"
        self.dayplans = {}
        self.offset = datetime.timedelta(0)
        self.relay = "0"

    def receive(self, text, inbox):
        if text.startswith("$X") and len(text) > 10:
            self.address = text[4:9]
            kind = text[9]
            if kind == "1":
                self.annual[:18] = [text[10 + 7 * i:17 + 7 * i] for i in range(18)]
                self.defaults = text[136:143]
                y, mo, d, h, mi, s = (unpage(c) for c in text[143:149])
                try:
                    self.offset = datetime.datetime(2000 + y, mo, d, h, mi, s) - datetime.datetime.now()
                except ValueError:
                    pass
            elif kind == "2":
                self.annual[18:] = [text[10 + 7 * i:17 + 7 * i] for i in range(18)]
                self.dst = text[136:140]
            elif kind == "3":
                i = 10
                while i + 1 < len(text) and text[i] != "*":
                    n = unpage(text[i + 1])
                    self.dayplans[unpage(text[i])] = text[i + 2:i + 2 + 2 * n]
                    i += 2 + 2 * n
        elif text.startswith("@"):
            i = 2 if text[1:2].isdigit() else 1
            if text[i] == "M":
                self.relay = text[i + 5]
            elif text[i] == "Z":
                if self.address is None:
                    self.address = str(int(text[1]) + 1 if i == 2 else 1) + text[i + 1:i + 5]
                for reply in self.replies():
                    inbox.append((self.imsi, reply))

    def replies(self):
        head = "X00" + self.address
        now = datetime.datetime.now() + self.offset
        clock = "".join(page(v) for v in (now.year - 2000, now.month, now.day, now.hour, now.minute, now.second))
        out = [framed(head + "1" + "".join(self.annual[:18]) + self.defaults + clock + "0" + self.relay),
               framed(head + "2" + "".join(self.annual[18:]) + self.dst)]
        body = head + "3"
        for dpn in range(1, 10):
            steps = self.dayplans.get(dpn, "")
            entry = page(dpn) + page(len(steps) // 2) + steps
            if len(body) + len(entry) + 2 > 145:
                out.append(framed(body))
                body = head + "3"
            body += entry
        out.append(framed(body))
        return out


class Gateway:
    def __init__(self, agency, password):
        self.agency = agency
        self.password = password
        self.modems = {}
        self.numerex_inbox = []
        self.m2m_inbox = []
        self.lock = threading.Lock()

    def send(self, imsi, text, inbox):
        with self.lock:
            self.modems.setdefault(imsi, Modem(imsi)).receive(text, inbox)

    def read(self, inbox, count):
        with self.lock:
            got = inbox[:count]
            del inbox[:count]
            return got


class NumerexHandler(socketserver.StreamRequestHandler):
    def handle(self):
        line = self.rfile.readline().decode("ascii").rstrip("\r\n")
        gw = self.server.gateway
        if line.startswith("SEND "):
            parts = line.split(" ", 2)
            gw.send(parts[1], parts[2] if len(parts) > 2 else "", gw.numerex_inbox)
            self.wfile.write(b"OK\n")
        elif line == "READ":
            for sender, text in gw.read(gw.numerex_inbox, len(gw.numerex_inbox)):
                self.wfile.write(("SMS %s %s\n" % (sender, text)).encode("ascii"))
            self.wfile.write(b"END\n")
        else:
            self.wfile.write(b"ERR unknown request\n")


class SoapHandler(http.server.BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def log_message(self, *args):
        pass

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        call = ET.fromstring(body).find("{%s}Body" % SOAP)[0]
        name = call.tag.split("}")[1]
        arg = lambda n: call.findtext("{%s}%s" % (NS, n)) or ""
        gw = self.server.gateway
        ok = arg("agencyname") == gw.agency and arg("password") == gw.password
        if name == "SendSMS":
            if ok:
                gw.send(arg("imsi"), arg("message"), gw.m2m_inbox)
            result = "<SendSMSResult>%d</SendSMSResult>" % (0 if ok else 1)
        elif name == "ReadSMS":
            got = gw.read(gw.m2m_inbox, int(arg("count") or 0)) if ok else []
            result = "<ReadSMSResult>%d</ReadSMSResult>" % (0 if ok else 1)
            result += "<messages>%s</messages>" % "".join("<string>%s</string>" % escape(t) for _, t in got)
            result += "<senders>%s</senders>" % "".join("<string>%s</string>" % escape(s) for s, _ in got)
        else:
            self.send_error(404)
            return
        reply = ('<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="%s"><soap:Body>'
                 '<%sResponse xmlns="%s">%s</%sResponse></soap:Body></soap:Envelope>'
                 % (SOAP, name, NS, result, name)).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(reply)))
        self.end_headers()
        self.wfile.write(reply)


def main():
    ap = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    ap.add_argument("--agency", required=True, help="the agency name the M2M service accepts")
    ap.add_argument("--password", required=True, help="the password the M2M service accepts")
    ap.add_argument("--numerex-port", type=int, default=7010)
    ap.add_argument("--http-port", type=int, default=8088)
    args = ap.parse_args()

    gateway = Gateway(args.agency, args.password)
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    numerex = socketserver.ThreadingTCPServer(("127.0.0.1", args.numerex_port), NumerexHandler)
    numerex.gateway = gateway
    soap = http.server.ThreadingHTTPServer(("127.0.0.1", args.http_port), SoapHandler)
    soap.gateway = gateway
    threading.Thread(target=numerex.serve_forever, daemon=True).start()
    print("ready", flush=True)
    soap.serve_forever()


if __name__ == "__main__":
    main()
