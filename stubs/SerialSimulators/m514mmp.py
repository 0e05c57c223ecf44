#!/usr/bin/env python3
"""Stands in for: the 8-channel multimeter and switch "Метран-514-ММП" on its serial port (part 019).

Run on a pseudo-terminal, e.g.
    socat pty,raw,echo=0,link=/dev/ttyUSB92 EXEC:"python3 stubs/SerialSimulators/m514mmp.py volt3=0.512 curr1=12.5"
and set the device's PortName to the link (the program needs LD_PRELOAD=stubs/PtyShim/libptyshim.so).

Commands end with LF, every reply is one line ending in CR LF. The meter's state is its selected
channel and what is wired to each of the 8 inputs: a voltage (V), a current (mA) and a resistance
(Ohm); by default channel n carries 0.025*n V, 4+2*n mA and 100+10*n Ohm, changed on the command
line with voltN=, currN=, resN= and the internal cold-junction temperature with tcj=.
Readings are taken on the selected channel; a reading above the range (VOLT? MIN is 0...0,2 V,
VOLT? MAX 0...1 V, RES? MIN 0...400 Ohm, RES? MAX 0...2000 Ohm, CURR? 0...20 mA, TCURR?
4...20 mA) answers "nan". Thermocouple and RTD temperatures are computed from the channel's
voltage (taken as mV of thermo-EMF) and resistance with linear characteristics.
"""
import os
import sys

# mV per degree C, linear approximation of each thermocouple characteristic
COUPLES = {"R": 0.0118, "S": 0.0107, "B": 0.0076, "J": 0.0537, "T": 0.0428, "E": 0.0681,
           "K": 0.0410, "N": 0.0336, "A1": 0.0143, "A2": 0.0140, "A3": 0.0139, "L": 0.0680}
# temperature coefficient of each RTD characteristic
RTDS = {"Pt1,3910": 0.00391, "Pt1,3850": 0.00385, "Cu1,4280": 0.00428, "Cu1,4260": 0.00426,
        "Ni1,6170": 0.00617}


class Meter:
    def __init__(self, state):
        self.channel = 1
        self.volt = [float(state.get("volt%d" % n, 0.025 * n)) for n in range(1, 9)]
        self.curr = [float(state.get("curr%d" % n, 4 + 2 * n)) for n in range(1, 9)]
        self.res = [float(state.get("res%d" % n, 100 + 10 * n)) for n in range(1, 9)]
        self.tcj = float(state.get("tcj", 23.5))

    @staticmethod
    def number(value, limit_low, limit_high):
        if not limit_low <= value <= limit_high:
            return "nan"
        return "%.6f" % value

    def handle(self, line):
        cmd, _, arg = line.strip().partition(" ")
        cmd, arg = cmd.upper(), arg.strip()
        ch = self.channel - 1
        if cmd == "CHAN":
            if arg.isdigit() and 1 <= int(arg) <= 8:
                self.channel = int(arg)
                return str(self.channel)
            return "ERROR"
        if cmd == "VOLT?":
            return self.number(self.volt[ch], -1.0 if arg == "MAX" else -0.2, 1.0 if arg == "MAX" else 0.2)
        if cmd in ("RES?", "RES3?"):
            return self.number(self.res[ch], 0.0, 2000.0 if arg == "MAX" else 400.0)
        if cmd == "CURR?":
            return self.number(self.curr[ch], 0.0, 20.0)
        if cmd == "TCURR?":
            return self.number(self.curr[ch], 4.0, 20.0)
        if cmd == "TCOUPLE?":
            # "K , 23.5": type, then the cold-junction temperature (either decimal mark)
            kind, _, cj = arg.partition(",")
            kind = kind.strip()
            if kind not in COUPLES:
                return "ERROR"
            try:
                cj = float(cj.strip().replace(",", "."))
            except ValueError:
                return "ERROR"
            return "%.2f" % (cj + self.volt[ch] * 1000.0 / COUPLES[kind])
        if cmd in ("TRES?", "TRES3?"):
            # "Pt1,3850 100": characteristic, then the nominal R0
            kind, _, r0 = arg.rpartition(" ")
            if kind not in RTDS:
                return "ERROR"
            try:
                r0 = float(r0.replace(",", "."))
            except ValueError:
                return "ERROR"
            return "%.2f" % ((self.res[ch] / r0 - 1.0) / RTDS[kind])
        if cmd == "TCJ?":
            return "%.2f" % self.tcj
        if cmd == "LOCAL":
            return "OK"
        return "ERROR"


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
