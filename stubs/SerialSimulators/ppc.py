#!/usr/bin/env python3
"""Stands in for: the LANNOLOR PPC 3/4 pressure controller on its RS-232 port (part 010).

Run on a pseudo-terminal, e.g.
    socat pty,raw,echo=0,link=/dev/ttyUSB91 EXEC:"python3 stubs/SerialSimulators/ppc.py"
and set the device's PortName to the link (the program needs LD_PRELOAD=stubs/PtyShim/libptyshim.so,
as the driver switches DTR and RTS on).

Commands end with CR, every reply is one line ending in CR LF. The controller keeps its own state:
display units, measurement mode (A/G/N), the installed reference sensors (RPTs), the active range,
the set point, the hold limit, vent and slow-ramp valves. The pressure in the system follows the
set point (or the atmosphere when venting, or a slow ramp) with a time constant of 0.3 s; the
controller reports ready ("R") when the pressure is within the hold limit of its target, else "NR".
With the argument echo=named the controller names the sensor of the active range (in the echo of
"ARANGE?" and in "arange?") only when the range command named one. With prr=no it answers the
combined query "prr?" with "ERR 1", as a controller without that command.
"""
import math
import os
import sys
import time

# kPa per unit token
UNITS = {"kPa": 1.0, "MPa": 1000.0, "Pa": 0.001, "hPa": 0.1, "bar": 100.0, "mbar": 0.1,
         "kcm2": 98.0665, "mmHg": 0.133322, "psi": 6.894757, "mmWa": 0.00980665,
         "inHg": 3.38639, "inWa": 0.249089, "Torr": 0.133322}
ATM = 101.325          # kPa
TAU = 0.3              # s, settling time constant
RAMP = 0.02            # slow ramp, part of the active range per second


class Rpt:
    def __init__(self, label, loc, serial, gauge, absolute, mode):
        self.label, self.loc, self.serial = label, loc, serial
        self.gauge, self.absolute, self.mode = gauge, absolute, mode    # URVs in kPa (None = none)

    def covers(self, urv, mode):
        if mode == "A":
            return self.absolute is not None and urv <= self.absolute
        if mode == "G":
            return self.gauge is not None and urv <= self.gauge
        # negative gauge: absolute sensors reach down to vacuum, BG15K to -15 kPa
        return (self.mode == "A" and urv <= 100.0) or (self.mode == "N" and urv <= self.gauge)


class Ppc:
    def __init__(self, state):
        self.named_only = state.get("echo") == "named"
        self.prr = state.get("prr") != "no"
        self.unit = "kPa"
        self.mmode = "G"
        self.rpts = [Rpt("A700K", "IH", "1001", 600.0, 700.0, "A"),
                     Rpt("A100K", "IL", "1002", 10.0, 110.0, "A"),
                     Rpt("BG15K", "X1H", "1003", 15.0, None, "N")]
        self.arange = (700.0, "A", "IH")      # full scale kPa, mode, location
        self.p = ATM                          # absolute pressure in the system, kPa
        self.target = ATM                     # absolute target, kPa
        self.controlling = False
        self.vent = False
        self.ramp = 0                         # +1 increase slowly, -1 decrease slowly
        self.hold = 0.0                       # hold limit, kPa
        self.flags = {"mode": "1", "autopurge": "0", "autovac": "0", "autozero": "0"}
        self.drivers = ["0"] * 8
        self.com = {"1": "19200,E,8,1", "2": "9600,E,8,1"}
        self.last = time.monotonic()

    # -- pressure ---------------------------------------------------------
    def update(self):
        now = time.monotonic()
        dt, self.last = now - self.last, now
        if self.vent:
            self.p += (ATM - self.p) * (1 - math.exp(-dt / TAU))
        elif self.ramp:
            self.p = max(0.0, self.p + self.ramp * RAMP * self.arange[0] * dt)
        elif self.controlling:
            self.p += (self.target - self.p) * (1 - math.exp(-dt / TAU))

    def ready(self):
        self.update()
        tol = max(self.hold, 0.0002 * self.arange[0], 0.001)
        if self.vent:
            return abs(self.p - ATM) <= tol
        return self.controlling and not self.ramp and abs(self.p - self.target) <= tol

    def shown(self, p_abs, mode=None):
        """Absolute kPa -> value in the measurement mode and display units."""
        mode = mode or self.mmode
        value = p_abs if mode == "A" else p_abs - ATM
        return value / UNITS[self.unit]

    def fmt(self, kpa_value):
        return "%.4f %s" % (kpa_value, self.unit)

    # -- commands ---------------------------------------------------------
    def handle(self, line):
        line = line.strip()
        if not line:
            return None
        if line.startswith("#"):
            return ""                          # relayed to COM2: nothing is attached there
        cmd, _, arg = line.partition(" ")
        low = cmd.lower()
        arg = arg.strip()
        if low == "sn?":
            return "1234567"
        if low == "id?":
            return "PPC3-SIM"
        if low == "ver?":
            return "Ver 1.00 SIM"
        if low == "time?":
            return time.strftime("%H:%M:%S")
        if low == "date?":
            return time.strftime("%Y%m%d")
        if low in ("local?", "remote?"):
            return "OK"
        if low == "abort?":
            self.update()
            self.controlling, self.ramp = False, 0
            return "OK"
        if cmd == "RPT?":
            return "OK"
        if cmd.startswith("RPT") and cmd.endswith("?") and cmd[3:-1].isdigit():
            i = int(cmd[3:-1])
            if not 1 <= i <= len(self.rpts):
                return "ERR 6"
            r = self.rpts[i - 1]
            f = lambda v: "NONE" if v is None else "%.4f" % (v / UNITS[self.unit])
            return "%s %s %s %s %s %s" % (r.label, r.loc, r.serial, f(r.gauge), f(r.absolute), r.mode)
        if low == "unit?":
            if not arg:
                return self.unit
            if arg not in UNITS:
                return "ERR 3"
            self.unit = arg
            return arg
        if cmd == "arange?":
            urv, mode, loc = self.arange
            return "%g %s, %s" % (urv / UNITS[self.unit], self.unit, mode) + (", " + loc if loc else "")
        if cmd == "ARANGE?":
            parts = [x.strip() for x in arg.split(",")]
            try:
                urv_text, unit, mode = parts[0], parts[1], parts[2]
                urv = abs(float(urv_text)) * UNITS[unit]
            except (IndexError, ValueError, KeyError):
                return "ERR 2"
            loc = parts[3] if len(parts) > 3 else None
            fits = [r for r in self.rpts if r.covers(urv, mode) and (loc is None or r.loc == loc)]
            if not fits:
                return "ERR 7"
            r = min(fits, key=lambda x: x.absolute or x.gauge or 0)
            self.arange = (urv, mode, r.loc if loc or not self.named_only else None)
            self.mmode = mode
            return "%s %s, %s" % (urv_text, unit, mode) + (", " + self.arange[2] if self.arange[2] else "")
        if low.startswith("mmode="):
            self.mmode = cmd.split("=", 1)[1].upper()[:1] or "G"
            return self.mmode
        if low == "ps?":
            try:
                value = float(arg) * UNITS[self.unit]
            except ValueError:
                return "ERR 2"
            self.update()
            self.target = value if self.mmode == "A" else value + ATM
            self.controlling, self.vent, self.ramp = True, False, 0
            return self.fmt(value / UNITS[self.unit])
        if low == "pr?":
            r = self.ready()
            return "%s %s" % ("R" if r else "NR", self.fmt(self.shown(self.p)))
        if low == "prr?" and self.prr:
            r = self.ready()
            return "%s, %s, 0.0000 %s/s, %s" % ("R" if r else "NR", self.fmt(self.shown(self.p)), self.unit,
                                                  self.fmt(ATM / UNITS[self.unit]))
        if low == "sr?":
            return "R" if self.ready() else "NR"
        if low == "atm?":
            return self.fmt(ATM / UNITS[self.unit])
        if low in ("vent?", "is?", "ds?"):
            self.update()
            if arg in ("0", "1"):
                on = arg == "1"
                if low == "vent?":
                    self.vent = on
                    if on:
                        self.controlling, self.ramp = False, 0
                else:
                    self.ramp = (1 if low == "is?" else -1) if on else 0
                    if on:
                        self.vent = False
                    else:
                        self.target = self.p       # the ramp ends: hold where it stopped
            if low == "vent?":
                return "1" if self.vent else "0"
            return "1" if self.ramp == (1 if low == "is?" else -1) else "0"
        if low.rstrip("?") in self.flags:
            key = low.rstrip("?")
            if arg in ("0", "1"):
                self.flags[key] = arg
            return self.flags[key]
        if low == "hs?":
            try:
                self.hold = float(arg) * UNITS[self.unit]
            except ValueError:
                return "ERR 2"
            return self.fmt(self.hold / UNITS[self.unit])
        if low in ("hs%?", "ss%?"):
            try:
                return "%.4f%%" % float(arg)
            except ValueError:
                return "ERR 2"
        if low.startswith("drv") and low.endswith("?") and low[3:-1].isdigit():
            n = int(low[3:-1])
            if not 1 <= n <= 8:
                return "ERR 6"
            if arg in ("0", "1"):
                self.drivers[n - 1] = arg
            return self.drivers[n - 1]
        if low in ("com1?", "com2?"):
            return self.com[low[3]]
        if low in ("com1", "com2"):
            self.com[low[3]] = arg.replace(" ", "")
            return self.com[low[3]]
        return "ERR 1"


def main():
    ppc = Ppc(dict(a.split("=", 1) for a in sys.argv[1:] if "=" in a))
    buf = b""
    while True:
        data = os.read(0, 256)
        if not data:
            break
        buf += data
        while b"\r" in buf:
            line, buf = buf.split(b"\r", 1)
            reply = ppc.handle(line.decode("ascii", "replace").strip("\n"))
            if reply is not None:
                os.write(1, (reply + "\r\n").encode("ascii"))


if __name__ == "__main__":
    main()
