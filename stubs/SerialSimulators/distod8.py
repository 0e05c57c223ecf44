#!/usr/bin/env python3
"""Stands in for: the DISTO D8 laser distance meter on its serial (Bluetooth SPP) port (part 011).

Run on a pseudo-terminal, e.g.
    socat pty,raw,echo=0,link=/dev/ttyUSB94 EXEC:"python3 stubs/SerialSimulators/distod8.py d=1.0345"
and give the link to DistoD8Driver.PortName (the program needs LD_PRELOAD=stubs/PtyShim/libptyshim.so).

Commands end with CR LF, replies too: "a" (ping) answers "?"; "N00N" answers "13....+TTTTVVVV"
(device type and firmware version); "N02N" answers "12....+" and the 8-digit serial number; "h"
measures and answers "31..UU+DDDDFFFF": UU the unit code (00 = metres), DDDD the whole metres
and FFFF the fraction to four places. The distance to the target is the meter's state (d= metres
on the command line, serial= the serial number); each measurement returns it.
"""
import os
import sys


class Meter:
    def __init__(self, state):
        self.distance = float(state.get("d", 1.0345))
        self.serial = int(state.get("serial", 1234567))
        self.type, self.version = 8, 123

    def handle(self, line):
        cmd = line.strip()
        if cmd == "a":
            return "?"
        if cmd == "N00N":
            return "13....+%04d%04d" % (self.type, self.version)
        if cmd == "N02N":
            return "12....+%08d" % self.serial
        if cmd == "h":
            units = int(round(self.distance * 10000))
            return "31..00+%04d%04d" % (units // 10000, units % 10000)
        return "@E203"


def main():
    meter = Meter(dict(a.split("=", 1) for a in sys.argv[1:] if "=" in a))
    buf = b""
    while True:
        data = os.read(0, 256)
        if not data:
            break
        buf += data
        while b"\n" in buf:
            line, buf = buf.split(b"\n", 1)
            os.write(1, (meter.handle(line.decode("ascii", "replace")) + "\r\n").encode("ascii"))


if __name__ == "__main__":
    main()
