#!/usr/bin/env python3
"""Stand-in for the PACE5000 pressure controller (part 025 Devices.PACE5000) on a pseudo-terminal.

It answers the driver's SCPI-like text commands (one per line, ending in LF) from its own state:
queries (ending in "?") get "<header> <value>" and CR LF, commands get no reply. The controlled
pressure moves towards the set point while the output is on, at the slew rate (LIN) or fast (MAX);
vent lets it down to zero. Units, gauge/absolute range, overshoot, slew mode and rate are kept.

Start (the script re-runs itself under socat):
    python3 stubs/SerialSimulators/pace5000_sim.py --link /tmp/pace5000
then set the device's PortName to /tmp/pace5000 (LD_PRELOAD=stubs/PtyShim/libptyshim.so for Mono).
"""
import argparse
import datetime
import os
import re
import select
import sys
import termios
import time

# Unit words the driver sends and reads (PaceData.ParseUnits): pascals per unit.
UNITS_PA = {
    'atm': 101325.0, 'mbar': 100.0, 'bar': 100000.0, 'mpa': 1000000.0, 'kpa': 1000.0, 'hpa': 100.0,
    'pa': 1.0, 'cmh2o': 98.0665, 'cmhg': 1333.22, 'fth2o': 2989.07, 'inh2o': 249.089, 'inhg': 3386.39,
    'kg/cm2': 98066.5, 'kg/m2': 9.80665, 'lb/ft2': 47.8803, 'mmh2o': 9.80665, 'mmhg': 133.322,
    'mh2o': 9806.65, 'mhg': 133322.0, 'psi': 6894.757, 'torr': 133.322,
    'fth2o4': 2988.98, 'inh2o4': 249.082, 'inh2o60': 248.84,
}
BARO_PA = 101325.0


def number(text):
    return float(text.strip())


class Controller:
    def __init__(self, args):
        self.serial = args.serial
        self.units = 'kpa'
        self.range_pa = args.range_bar * 100000.0      # gauge span
        self.range_units = 'bar'
        self.absolute = False
        self.pressure = 0.0                            # gauge, Pa
        self.setpoint = 0.0                            # gauge, Pa
        self.output = False
        self.vent = 0                                  # 0 ok, 1 in progress, 2 completed
        self.overshoot = 1
        self.slew_max = True
        self.slew_rate = 100.0                         # current units per second
        self.zeroing_until = 0.0
        self.remote = False
        self.last = time.monotonic()

    # --- time model ---------------------------------------------------------------------------
    def step(self):
        now = time.monotonic()
        dt, self.last = now - self.last, now
        if self.vent == 1:
            target, rate = 0.0, self.range_pa
        elif self.output:
            target = self.setpoint
            rate = self.range_pa / 2 if self.slew_max else self.slew_rate * UNITS_PA[self.units]
        else:
            return
        delta = target - self.pressure
        move = rate * dt
        self.pressure = target if abs(delta) <= move else self.pressure + (move if delta > 0 else -move)
        if self.vent == 1 and self.pressure == 0.0:
            self.vent = 2

    def shown(self, pa_gauge):
        return (pa_gauge + (BARO_PA if self.absolute else 0.0)) / UNITS_PA[self.units]

    def from_shown(self, value):
        return value * UNITS_PA[self.units] - (BARO_PA if self.absolute else 0.0)

    def range_text(self):
        span = self.range_pa + (BARO_PA if self.absolute else 0.0)
        return '%.2f%s%s' % (span / UNITS_PA[self.range_units], self.range_units, 'a' if self.absolute else 'g')

    # --- commands -----------------------------------------------------------------------------
    def handle(self, line):
        """Returns the reply text for a query, None for a command."""
        self.step()
        if ' ' in line:
            header, arg = line.split(' ', 1)
        else:
            header, arg = line, ''
        header = header.upper()
        if header.endswith('?'):
            header = header[:-1]
            value = self.query(header)
            if value is None:
                return None
            return '%s %s' % (header, value)
        try:
            self.command(header, arg.strip())
        except (ValueError, KeyError):
            pass                                       # a real controller files it in its error queue
        return None

    def query(self, header):
        now = datetime.datetime.now()
        if header == '*IDN':
            return 'Simulator,PACE5000,%s,SIM5000 1.00.00' % self.serial
        if header == ':SENS:PRES':
            return '%.5f' % self.shown(self.pressure)
        if header == ':SENS:BAR':
            return '%.5f' % (BARO_PA / UNITS_PA[self.units])
        if header == ':UNIT:PRES':
            return self.units.upper()
        if header == ':SOUR:PRES:LEV:IMM:AMPL':
            return '%.5f' % self.shown(self.setpoint)
        if header == ':OUTP:STAT':
            return '1' if self.output else '0'
        if header == ':SOUR:PRES:RANG':
            return self.range_text()
        if header == ':SOUR:PRES:LEV:IMM:AMPL:VENT':
            return str(self.vent)
        if header == ':SOUR:PRES:SLEW:OVER:STAT':
            return str(self.overshoot)
        if header == ':SOUR:PRES:SLEW:MODE':
            return 'MAX' if self.slew_max else 'LIN'
        if header == ':SOUR:PRES:SLEW':
            return '%.5f' % self.slew_rate
        if header == ':CAL:PRES:ZERO:AUTO':
            return '1' if time.monotonic() < self.zeroing_until else '0'
        if header == ':SYST:TIME':
            return '%d,%d,%d' % (now.hour, now.minute, now.second)
        if header == ':SYST:DATE':
            return '%d,%d,%d' % (now.year, now.month, now.day)
        return None

    def command(self, header, arg):
        if header == ':LOC':
            self.remote = False
        elif header == ':LLO':
            self.remote = True
        elif header == ':UNIT:PRES':
            unit = arg.lower()
            if unit in UNITS_PA:
                self.units = unit
        elif header == ':SOUR:PRES:LEV:IMM:AMPL':
            self.setpoint = self.from_shown(number(arg))
        elif header == ':OUTP:STAT':
            self.output = number(arg) != 0
            if self.output:
                self.vent = 0
        elif header == ':SOUR:PRES:RANG':
            m = re.match(r'^(-?[\d.]+)\s?([a-z/0-9]+?)([ag])$', arg.lower())
            if m and m.group(2) in UNITS_PA:
                absolute = m.group(3) == 'a'
                span = float(m.group(1)) * UNITS_PA[m.group(2)] - (BARO_PA if absolute else 0.0)
                # Ranges are whole sensor spans; a request within 15 % of the span selects it.
                if abs(span - self.range_pa) < self.range_pa * 0.15:
                    self.absolute = absolute
                    self.range_units = m.group(2)
        elif header == ':SOUR:PRES:LEV:IMM:AMPL:VENT':
            if number(arg) == 1:
                self.output = False
                self.vent = 1
        elif header == ':SOUR:PRES:SLEW:OVER:STAT':
            self.overshoot = 1 if number(arg) else 0
        elif header == ':SOUR:PRES:SLEW:MODE':
            self.slew_max = arg.upper().startswith('MAX')
        elif header == ':SOUR:PRES:SLEW':
            self.slew_rate = number(arg)
        elif header == ':CAL:PRES:ZERO:AUTO':
            if number(arg) == 1:
                self.zeroing_until = time.monotonic() + 0.3


def clear_parity(fd):
    """A pty keeps PARODD without PARENB after an odd-parity open; clear both so it opens again."""
    try:
        attrs = termios.tcgetattr(fd)
        if attrs[2] & (termios.PARENB | termios.PARODD):
            attrs[2] &= ~(termios.PARENB | termios.PARODD)
            termios.tcsetattr(fd, termios.TCSANOW, attrs)
    except termios.error:
        pass


def serve(args):
    dev = Controller(args)
    slave = None
    buf = b''
    while True:
        if slave is None and os.path.exists(args.link):
            # Held open so the pty is not hung up when the program closes the port.
            slave = os.open(args.link, os.O_RDWR | os.O_NOCTTY | os.O_NONBLOCK)
        ready, _, _ = select.select([0], [], [], 0.1)
        if not ready:
            dev.step()
            if slave is not None:
                clear_parity(slave)
            continue
        chunk = os.read(0, 256)
        if not chunk:
            return
        buf += chunk
        while b'\n' in buf:
            raw, buf = buf.split(b'\n', 1)
            line = raw.decode('latin-1').strip('\r ')
            if not line:
                continue
            reply = dev.handle(line)
            if args.verbose:
                sys.stderr.write('%r -> %r\n' % (line, reply))
            if reply is not None:
                os.write(1, (reply + '\r\n').encode('latin-1'))


def main():
    p = argparse.ArgumentParser(description=__doc__.split('\n')[0])
    p.add_argument('--link', default='/tmp/pace5000', help='path of the pty the program opens')
    p.add_argument('--serial', default='5K000123', help='serial number in the *IDN? reply')
    p.add_argument('--range-bar', type=float, default=7.0, help='gauge span of the sensor, bar')
    p.add_argument('--verbose', action='store_true')
    p.add_argument('--stdio', action='store_true', help='(internal) serve on stdin/stdout under socat')
    args = p.parse_args()
    if args.stdio:
        serve(args)
        return
    me = os.path.abspath(__file__)
    child = '%s %s --stdio --link %s --serial %s --range-bar %s%s' % (
        sys.executable, me, args.link, args.serial, args.range_bar, ' --verbose' if args.verbose else '')
    os.execvp('socat', ['socat', 'PTY,link=%s,rawer' % args.link, 'EXEC:%s' % child])


if __name__ == '__main__':
    main()
