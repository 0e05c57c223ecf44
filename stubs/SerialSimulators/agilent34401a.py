#!/usr/bin/env python3
"""Stands in for: an Agilent 34401A digital multimeter on its RS-232 port (part 009).

Run on a pseudo-terminal, e.g.
    socat pty,raw,echo=0,link=/dev/ttyUSB90 EXEC:"python3 stubs/SerialSimulators/agilent34401a.py volt=0.512 curr=0.0125"
and set the device's PortName to the link. The program's SerialPort needs the modem-line shim
(LD_PRELOAD=stubs/PtyShim/libptyshim.so), as the driver waits for DSR.

It speaks the SCPI subset the driver uses: commands end with LF, each query is answered with one
line ending in CR LF. The meter's inputs are its state (volt= V, curr= A on the command line);
MEAS:VOLT:DC? and MEAS:CURR:DC? read them in the chosen range (MIN = lowest, MAX = highest,
DEF = auto) with the chosen resolution (MIN = most digits), an input above the range reads as the
overload value +9.90000000E+37. Commands are accepted only in remote mode (SYST:REM); anything it
does not know goes into the error queue read by SYST:ERR?.
"""
import os
import sys

VOLT_RANGES = [0.1, 1.0, 10.0, 100.0, 1000.0]
CURR_RANGES = [0.01, 0.1, 1.0, 3.0]
OVERLOAD = "+9.90000000E+37"


class Meter:
    def __init__(self, volt, curr):
        self.volt = volt
        self.curr = curr
        self.remote = False
        self.errors = []

    def reset(self):
        self.errors = []

    def error(self, code, text):
        self.errors.append('%+d,"%s"' % (code, text))

    def measure(self, value, ranges, args):
        parts = [a.strip().upper() for a in args.split(",")] if args.strip() else []
        rng = parts[0] if len(parts) > 0 else "DEF"
        res = parts[1] if len(parts) > 1 else "DEF"
        if rng == "MIN":
            full = ranges[0]
        elif rng == "MAX":
            full = ranges[-1]
        elif rng == "DEF":
            # autorange: the smallest range that holds the input
            full = next((r for r in ranges if abs(value) <= r * 1.2), ranges[-1])
        else:
            try:
                full = next((r for r in ranges if float(rng) <= r), ranges[-1])
            except ValueError:
                self.error(-224, "Illegal parameter value")
                return None
        if abs(value) > full * 1.2:
            return OVERLOAD
        digits = {"MIN": 7, "MAX": 4}.get(res, 6)
        return "%+.*E" % (digits, value)

    def handle(self, line):
        cmd, _, args = line.strip().partition(" ")
        cmd = cmd.upper()
        if cmd == "*IDN?":
            return "Agilent Technologies,34401A,SIM0001,11-5-2"
        if cmd == "*RST":
            self.reset()
            return None
        if cmd == "*CLS":
            self.errors = []
            return None
        if cmd in ("SYST:REM", "SYSTEM:REMOTE"):
            self.remote = True
            return None
        if cmd in ("SYST:LOC", "SYSTEM:LOCAL"):
            self.remote = False
            return None
        if cmd in ("SYST:ERR?", "SYSTEM:ERROR?"):
            return self.errors.pop(0) if self.errors else '+0,"No error"'
        if cmd.startswith("MEAS:") and not self.remote:
            self.error(-221, "Settings conflict")
            return None
        if cmd == "MEAS:VOLT:DC?":
            return self.measure(self.volt, VOLT_RANGES, args)
        if cmd == "MEAS:CURR:DC?":
            return self.measure(self.curr, CURR_RANGES, args)
        self.error(-113, "Undefined header")
        return None


def main():
    state = dict(a.split("=", 1) for a in sys.argv[1:] if "=" in a)
    meter = Meter(float(state.get("volt", "0.5")), float(state.get("curr", "0.012")))
    buf = b""
    while True:
        data = os.read(0, 256)
        if not data:
            break
        buf += data
        while b"\n" in buf:
            line, buf = buf.split(b"\n", 1)
            reply = meter.handle(line.decode("ascii", "replace"))
            if reply is not None:
                os.write(1, (reply + "\r\n").encode("ascii"))


if __name__ == "__main__":
    main()
