#!/usr/bin/env python3
"""Stand-in for a HART pressure transmitter behind an RS-232 HART modem (part 012 HartModem,
library 043 Hart). It answers HART 5 frames on a pseudo-terminal made by socat; the modem
side is 1200 baud 8-O-1 (a pty ignores the line settings) and does not echo.

Start (the script re-runs itself under socat):
    python3 stubs/HartSimulator/hart_sim.py --link /tmp/hart-modem
then point the modem's port at /tmp/hart-modem (LD_PRELOAD=stubs/PtyShim/libptyshim.so for Mono).
The pressure follows the number (kPa) written to <link>.pressure, e.g.
    echo 75.5 > /tmp/hart-modem.pressure

Commands answered from the device's own state: 0, 1, 2, 6, 12, 13, 14, 15, 16, 17, 18, 35, 38,
40, 42, 44; any other command gets response code 64 (not implemented). A request with a bad
checksum gets the communication error status 0x88.
"""
import argparse
import datetime
import os
import select
import struct
import sys
import termios
import time

# Pressure units of the HART units table: code -> pascals per unit.
UNITS_PA = {
    1: 248.84, 2: 3386.39, 3: 2986.08, 4: 9.7896, 5: 133.322, 6: 6894.757, 7: 100000.0,
    8: 100.0, 9: 98.0665, 10: 98066.5, 11: 1.0, 12: 1000.0, 13: 133.322, 14: 101325.0,
    145: 248.84, 237: 1000000.0, 238: 249.0889, 239: 9.80665,
}

# Device status bits (second status byte).
ST_CONFIG_CHANGED = 0x40
ST_COLD_START = 0x20
ST_FIXED_CURRENT = 0x08
ST_SATURATED = 0x04
ST_PV_OUT_OF_LIMITS = 0x01


def pack_ascii(text, nbytes):
    """HART packed ASCII: 4 six-bit characters in 3 bytes, padded with spaces."""
    chars = (text.upper() + ' ' * (nbytes * 4 // 3))[:nbytes * 4 // 3]
    out = bytearray()
    for i in range(0, len(chars), 4):
        v = 0
        for c in chars[i:i + 4]:
            o = ord(c)
            v = (v << 6) | ((o if 0x20 <= o <= 0x5F else 0x3F) & 0x3F)
        out += bytes(((v >> 16) & 0xFF, (v >> 8) & 0xFF, v & 0xFF))
    return bytes(out)


def unpack_ascii(data):
    out = []
    for i in range(0, len(data) - 2, 3):
        v = (data[i] << 16) | (data[i + 1] << 8) | data[i + 2]
        for shift in (18, 12, 6, 0):
            c = (v >> shift) & 0x3F
            out.append(chr(c if c & 0x20 else c | 0x40))
    return ''.join(out)


def f32(value):
    return struct.pack('>f', value)


class Transmitter:
    def __init__(self, args):
        self.mfr = args.mfr
        self.dev_type = args.dev_type
        self.dev_id = args.dev_id
        self.poll_address = args.address
        self.pressure_pa = args.pressure * 1000.0
        self.units = 12
        self.urv_pa, self.lrv_pa = 100000.0, 0.0
        self.sensor_upper_pa, self.sensor_lower_pa, self.min_span_pa = 250000.0, -100000.0, 1000.0
        self.sensor_serial = 0x00A1B2
        self.damping = 0.5
        self.tag = 'PT-101'
        self.descriptor = 'HART SIMULATOR'
        self.date = datetime.date.today()
        self.message = 'PRESSURE TRANSMITTER ON A PTY'
        self.fixed_current = None
        self.status = ST_COLD_START

    # --- values -------------------------------------------------------------------------
    def to_units(self, pa, units=None):
        return pa / UNITS_PA[self.units if units is None else units]

    def percent(self):
        return (self.pressure_pa - self.lrv_pa) / (self.urv_pa - self.lrv_pa) * 100.0

    def loop_current(self):
        if self.fixed_current is not None:
            return self.fixed_current
        if self.poll_address != 0:
            return 4.0          # multidrop: the loop current is parked at 4 mA
        return min(max(4.0 + 16.0 * self.percent() / 100.0, 3.8), 20.5)

    def device_status(self):
        st = self.status
        if self.fixed_current is not None:
            st |= ST_FIXED_CURRENT
        elif self.poll_address == 0 and not 3.8 < 4.0 + 0.16 * self.percent() < 20.5:
            st |= ST_SATURATED
        if not self.sensor_lower_pa <= self.pressure_pa <= self.sensor_upper_pa:
            st |= ST_PV_OUT_OF_LIMITS
        return st

    def range_bytes(self, units):
        return bytes((units,)) + f32(self.to_units(self.urv_pa, units)) + f32(self.to_units(self.lrv_pa, units))

    def tag_bytes(self):
        d = self.date
        return pack_ascii(self.tag, 6) + pack_ascii(self.descriptor, 12) + bytes((d.day, d.month, d.year - 1900))

    # --- addressing ---------------------------------------------------------------------
    def addressed(self, start, addr):
        if start == 0x02:
            return (addr[0] & 0x3F) == self.poll_address
        return ((addr[0] & 0x3F) == (self.mfr & 0x3F) and addr[1] == self.dev_type
                and addr[2:5] == self.dev_id.to_bytes(3, 'big'))

    # --- commands -----------------------------------------------------------------------
    def command(self, cmd, data):
        """Returns (response code, reply data)."""
        if cmd == 0:
            return 0, bytes((254, self.mfr, self.dev_type, 5, 5, 1, 1, 1, 0)) + self.dev_id.to_bytes(3, 'big')
        if cmd == 1:
            return 0, bytes((self.units,)) + f32(self.to_units(self.pressure_pa))
        if cmd == 2:
            return 0, f32(self.loop_current()) + f32(self.percent())
        if cmd == 6:
            if len(data) < 1:
                return 5, b''
            if data[0] > 15:
                return 2, bytes((self.poll_address,))
            self.poll_address = data[0]
            self.status |= ST_CONFIG_CHANGED
            return 0, bytes((self.poll_address,))
        if cmd == 12:
            return 0, pack_ascii(self.message, 24)
        if cmd == 13:
            return 0, self.tag_bytes()
        if cmd == 14:
            return 0, (self.sensor_serial.to_bytes(3, 'big') + bytes((self.units,))
                       + f32(self.to_units(self.sensor_upper_pa)) + f32(self.to_units(self.sensor_lower_pa))
                       + f32(self.to_units(self.min_span_pa)))
        if cmd == 15:
            # alarm select, transfer function, range, damping, write protect, distributor
            return 0, bytes((0, 0)) + self.range_bytes(self.units) + f32(self.damping) + bytes((0, self.mfr))
        if cmd == 16:
            return 0, (self.dev_id & 0xFFFFFF).to_bytes(3, 'big')
        if cmd == 17:
            if len(data) < 24:
                return 5, b''
            self.message = unpack_ascii(data[:24])
            self.status |= ST_CONFIG_CHANGED
            return 0, pack_ascii(self.message, 24)
        if cmd == 18:
            if len(data) < 21:
                return 5, b''
            try:
                date = datetime.date(data[20] + 1900, data[19], data[18])
            except ValueError:
                return 9, self.tag_bytes()
            self.tag, self.descriptor, self.date = unpack_ascii(data[0:6]), unpack_ascii(data[6:18]), date
            self.status |= ST_CONFIG_CHANGED
            return 0, self.tag_bytes()
        if cmd == 35:
            if len(data) < 9:
                return 5, b''
            units = data[0]
            if units not in UNITS_PA:
                return 2, self.range_bytes(self.units)
            urv = struct.unpack('>f', data[1:5])[0] * UNITS_PA[units]
            lrv = struct.unpack('>f', data[5:9])[0] * UNITS_PA[units]
            code = 0
            if urv > self.sensor_upper_pa:
                code = 11
            elif lrv < self.sensor_lower_pa:
                code = 10
            elif abs(urv - lrv) < self.min_span_pa:
                code = 14
            if code == 0:
                self.urv_pa, self.lrv_pa = urv, lrv
                self.status |= ST_CONFIG_CHANGED
            return code, self.range_bytes(units)
        if cmd == 38:
            self.status &= ~ST_CONFIG_CHANGED
            return 0, b''
        if cmd == 40:
            if len(data) < 4:
                return 5, b''
            value = struct.unpack('>f', data[:4])[0]
            if value == 0:
                self.fixed_current = None
                return 0, f32(0.0)
            if value < 3.8:
                return 4, f32(self.fixed_current or 0.0)
            if value > 21.0:
                return 3, f32(self.fixed_current or 0.0)
            self.fixed_current = value
            return 0, f32(value)
        if cmd == 42:
            return 0, b''
        if cmd == 44:
            if len(data) < 1:
                return 5, b''
            if data[0] not in UNITS_PA:
                return 2, bytes((self.units,))
            self.units = data[0]
            self.status |= ST_CONFIG_CHANGED
            return 0, bytes((self.units,))
        return 64, b''

    def after_reply(self, cmd):
        # The cold start bit is reported once; command 42 restarts the device after its reply.
        self.status &= ~ST_COLD_START
        if cmd == 42:
            self.fixed_current = None
            self.status |= ST_COLD_START


def frame_length(buf):
    """Index of the start byte and the full length of the first frame, or None if incomplete."""
    i = 0
    while i < len(buf) and buf[i] == 0xFF:
        i += 1
    if i >= len(buf):
        return None
    start = buf[i]
    if start not in (0x02, 0x82):
        return i, i + 1     # not a master frame: drop up to this byte
    alen = 1 if start == 0x02 else 5
    if len(buf) < i + alen + 3:
        return None
    total = i + 1 + alen + 2 + buf[i + 1 + alen + 1] + 1
    return (i, total) if len(buf) >= total else None


def build_reply(start, addr, cmd, code, status, data):
    body = bytes((start | 0x04,)) + addr + bytes((cmd, len(data) + 2, code, status)) + data
    x = 0
    for b in body:
        x ^= b
    return b'\xff' * 5 + body + bytes((x,))


def clear_parity(fd):
    """Mono re-opens the pty with odd parity only if PARENB|PARODD are clear (B-types 3.2)."""
    try:
        attr = termios.tcgetattr(fd)
        if attr[2] & (termios.PARENB | termios.PARODD):
            attr[2] &= ~(termios.PARENB | termios.PARODD)
            termios.tcsetattr(fd, termios.TCSANOW, attr)
    except termios.error:
        pass


def serve(args):
    dev = Transmitter(args)
    slave = None
    control = args.link + '.pressure'
    control_mtime = None
    buf = bytearray()
    last_rx = 0.0
    while True:
        if slave is None and os.path.exists(args.link):
            # Held open so the pty is not hung up when the program closes the port.
            slave = os.open(args.link, os.O_RDWR | os.O_NOCTTY | os.O_NONBLOCK)
        ready, _, _ = select.select([0], [], [], 0.1)
        if not ready:
            if buf and time.monotonic() - last_rx > 0.3:
                buf.clear()
            if slave is not None:
                clear_parity(slave)
            try:
                mtime = os.stat(control).st_mtime
                if mtime != control_mtime:
                    control_mtime = mtime
                    with open(control) as f:
                        dev.pressure_pa = float(f.read().strip()) * 1000.0
            except (OSError, ValueError):
                pass
            continue
        chunk = os.read(0, 256)
        if not chunk:
            return
        buf += chunk
        last_rx = time.monotonic()
        while True:
            found = frame_length(buf)
            if found is None:
                break
            i, total = found
            frame = bytes(buf[i:total])
            del buf[:total]
            if len(frame) < 2:
                continue
            start = frame[0]
            alen = 1 if start == 0x02 else 5
            addr, cmd, count = frame[1:1 + alen], frame[1 + alen], frame[2 + alen]
            data = frame[3 + alen:3 + alen + count]
            if not dev.addressed(start, addr):
                continue
            x = 0
            for b in frame[:-1]:
                x ^= b
            if x != frame[-1]:
                reply = build_reply(start, addr, cmd, 0x88, dev.device_status(), b'')
            else:
                code, rdata = dev.command(cmd, data)
                reply = build_reply(start, addr, cmd, code, dev.device_status(), rdata)
                dev.after_reply(cmd)
            if args.verbose:
                sys.stderr.write('hart_sim: cmd %d -> %s\n' % (cmd, reply.hex()))
            os.write(1, reply)


def main():
    p = argparse.ArgumentParser(description=__doc__.split('\n')[0])
    p.add_argument('--link', default='/tmp/hart-modem', help='path of the pty the program opens')
    p.add_argument('--address', type=int, default=0, help='polling address 0..15')
    p.add_argument('--pressure', type=float, default=50.0, help='starting pressure, kPa')
    p.add_argument('--mfr', type=lambda s: int(s, 0), default=0x30, help='manufacturer code')
    p.add_argument('--dev-type', type=lambda s: int(s, 0), default=0x07, help='device type code')
    p.add_argument('--dev-id', type=lambda s: int(s, 0), default=0x001234, help='24-bit device id')
    p.add_argument('--verbose', action='store_true')
    p.add_argument('--stdio', action='store_true', help='(internal) serve on stdin/stdout under socat')
    args = p.parse_args()
    if args.stdio:
        serve(args)
        return
    me = os.path.abspath(__file__)
    child = '%s %s --stdio --link %s --address %d --pressure %s --mfr %d --dev-type %d --dev-id %d%s' % (
        sys.executable, me, args.link, args.address, args.pressure, args.mfr, args.dev_type, args.dev_id,
        ' --verbose' if args.verbose else '')
    os.execvp('socat', ['socat', 'PTY,link=%s,rawer' % args.link, 'EXEC:%s' % child])


if __name__ == '__main__':
    main()
