#!/usr/bin/env python3
"""Stands in for: the IVTM-7M humidity and temperature meter (with its barometer) on its serial
port (parts 013/014).

Run on a pseudo-terminal, e.g.
    socat pty,raw,echo=0,link=/dev/ttyUSB93 EXEC:"python3 stubs/SerialSimulators/ivtm7m.py t=21.5 rh=45.2 p=748"
and choose the link as the device's port (the program needs LD_PRELOAD=stubs/PtyShim/libptyshim.so
to open a pty; the line speed, 115200, does not matter on a pty).

Protocol: a request "$AAAARRSSSSNN" + 2 checksum characters + CR reads NN (hex) bytes of the
device's memory from address SSSS; AAAA is the device address (0001, or FFFF for any). The reply
is "$AAAARR" + the bytes as hex pairs + 2 checksum characters + CR. The checksum is the low byte
of the sum of the preceding characters (the driver does not check it). The memory holds the
measured values, little-endian: 0x00 temperature (float, °C), 0x04 relative humidity (float, %),
0x08 supply voltage (float, V), 0x0C atmospheric pressure (UInt16, mm Hg). The values are the
meter's state (t=, rh=, v=, p= on the command line); temperature and humidity drift slowly
(±0.05 °C, ±0.1 % over a minute) around them.
"""
import math
import os
import struct
import sys
import time

ADDRESS = "0001"


def checksum(text):
    return "%02X" % (sum(text.encode("ascii")) & 0xFF)


class Meter:
    def __init__(self, state):
        self.t = float(state.get("t", 21.5))
        self.rh = float(state.get("rh", 45.0))
        self.v = float(state.get("v", 3.6))
        self.p = int(state.get("p", 748))
        self.start = time.monotonic()

    def memory(self):
        phase = 2 * math.pi * (time.monotonic() - self.start) / 60.0
        return (struct.pack("<fff", self.t + 0.05 * math.sin(phase), self.rh + 0.1 * math.sin(phase), self.v)
                + struct.pack("<H", self.p) + b"\x00\x00")

    def handle(self, line):
        # $AAAARRSSSSNNCC
        if len(line) < 13 or line[0] != "$" or line[5:7] != "RR":
            return None
        address = line[1:5]
        if address not in (ADDRESS, "FFFF"):
            return None
        try:
            start, count = int(line[7:11], 16), int(line[11:13], 16)
        except ValueError:
            return None
        data = self.memory()[start:start + count]
        body = "$%sRR%s" % (ADDRESS, data.hex().upper())
        return body + checksum(body)


def main():
    meter = Meter(dict(a.split("=", 1) for a in sys.argv[1:] if "=" in a))
    buf = b""
    while True:
        data = os.read(0, 256)
        if not data:
            break
        buf += data
        while b"\r" in buf:
            line, buf = buf.split(b"\r", 1)
            reply = meter.handle(line.decode("ascii", "replace").strip())
            if reply is not None:
                os.write(1, (reply + "\r").encode("ascii"))


if __name__ == "__main__":
    main()
