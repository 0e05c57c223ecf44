#!/usr/bin/env python3
"""Stand-in for the reference pressure module 518 (part 021 Devices.m518module) on a pseudo-terminal.

It answers the driver's binary requests (19200 baud, 8 data bits, odd parity on a real line)
from its own state: request 02|addr|cmd|n|data|xor, reply 06|addr|cmd|L|devStatus|cmdStatus|payload|xor.
Everything the host reads or writes lives in the memory pages (0-4 ranges, 5 custom info, 6 user
ranges, 7 module info, 32 capacitive sensor info); the reading is computed from them:
    raw   = applied pressure (drifting at the leak rate) * (1 + sens_err) + zero_err, in range units
    value = (raw - Zero[range]) * Scale[range]
so SetOffset/SetScale (zero and calibrate against a reference) write Zero/Scale of the current
range, and what the host writes with SetMemory (restore, gains, user ranges) takes effect at once.
ADC codes follow the raw pressure, the temperature and the gains; the accelerometer follows the
tilt. The module answers only at its own address.

Start (the script re-runs itself under socat):
    python3 stubs/SerialSimulators/m518_sim.py --link /dev/ttyUSB518
then set the module's port to /dev/ttyUSB518 (the program lists /dev/ttyUSB*; making the link in
/dev needs root) and run Mono with LD_PRELOAD=stubs/PtyShim/libptyshim.so.
While it runs, lines written to the control file (--control) change the test bench:
    pressure 50      applied pressure, kPa        leak 0.2     pressure drop, kPa per minute
    temperature 25   degrees C                    tilt 10 0    tilt about X and Y, degrees
"""
import argparse
import datetime
import math
import os
import select
import struct
import sys
import termios
import time

# Module unit codes (Selroren518Module.Units518ToHart): pascals per unit.
UNIT_PA = {0: 100.0, 1: 1.0, 2: 9.80638, 3: 133.322, 4: 133.322, 5: 248.84, 6: 1000.0, 7: 248.84,
           8: 98066.5, 9: 249.089}

CMD_GET_PV, CMD_GET_RANGE_INFO, CMD_GET_ADC, CMD_GET_ADXL = 0x01, 0x0E, 0x21, 0x22
CMD_SET_RANGE_INDEX, CMD_RESTART, CMD_SET_OFFSET, CMD_SET_SCALE = 0x23, 0x2A, 0x2B, 0x2C
CMD_GET_MEMORY, CMD_SET_MEMORY, CMD_GET_CHECKSUM = 0x8C, 0x8D, 0x8E

ST_SUCCESS, ST_INVALID_ARGUMENT, ST_INVALID_ARGUMENT_COUNT = 0, 3, 5
DEV_NEW_PV, DEV_NEW_T, DEV_NEW_P, DEV_P_INVALID, DEV_T_CODE_ERR, DEV_P_CODE_ERR = 1, 2, 4, 8, 0x10, 0x20


def bcd(v):
    return ((v // 10) << 4) | (v % 10)


def date517(d):
    """6 BCD bytes: sec, min, hour, day, month, yy (DateTime517)."""
    return bytes(bcd(x) for x in (d.second, d.minute, d.hour, d.day, d.month, d.year % 100))


class Module:
    def __init__(self, args):
        self.address = args.address
        self.sens_err = args.sens_err
        self.zero_err = args.zero_err
        self.pressure = args.pressure          # applied, kPa
        self.leak = args.leak                  # kPa per minute
        self.since = time.monotonic()
        self.temperature = args.temperature
        self.tilt = (args.tilt_x, args.tilt_y)
        self.overloaded = False
        self.pages = {p: bytearray(b'\xff' * 256) for p in (0, 1, 2, 3, 4, 5, 6, 7, 32)}
        cal = datetime.datetime(2024, 5, 14, 10, 30, 0)
        ranges = [(0.0, 10.0, 7), (0.0, 25.0, 6), (0.0, 40.0, 6), (0.0, 100.0, 5), (0.0, 160.0, 4)]
        units = 6                              # kPa
        info = self.pages[7]
        info[0:10] = args.serial.encode('cp1251')[:10].ljust(10, b'\0')
        info[10] = args.device_type
        info[11] = 1                           # hardware revision
        info[12:22] = args.name.encode('cp1251')[:9].ljust(10, b'\0')
        info[22] = 0                           # gauge module
        info[23:29] = date517(cal)
        info[29] = 4                           # T channel gain
        info[30:34] = struct.pack('<f', ranges[-1][1])
        info[34] = units
        info[35:39] = struct.pack('<f', 240.0)  # max pressure
        info[39:43] = struct.pack('<i', 0)      # overload count
        info[43:49] = date517(cal)
        info[49:53] = struct.pack('<f', 0.025)  # error, %
        info[53] = len(ranges)
        info[54] = 0                           # current range
        info[55:59] = struct.pack('<f', ranges[0][0])
        info[59] = self.address
        for i, (lrv, urv, gain) in enumerate(ranges):
            page = self.pages[i]
            page[0:120] = bytes(120)           # k00..k29
            page[120:124] = struct.pack('<f', self.zero_err)   # factory zero
            page[124:128] = struct.pack('<f', 1.0 / (1.0 + self.sens_err))  # factory scale
            page[128:132] = struct.pack('<f', urv)
            page[132] = gain
            page[133] = units
            page[134:140] = date517(cal)
            page[140:144] = struct.pack('<f', lrv)
            page[144:148] = struct.pack('<f', 1.0 / (1.0 + self.sens_err))  # scale reserve
        custom = self.pages[5]
        custom[0:32] = bytes(32)               # angle coefficients
        custom[32:48] = struct.pack('<ffff', 400.0, 600.0, -1.0, 1.0)  # ZMin, ZMax, DeltaMin, DeltaMax
        custom[48:52] = struct.pack('<i', 0x0102)
        custom[52:68] = b'2024-03-01'.ljust(16, b'\0')
        user = self.pages[6]
        for i in range(32):
            value = ranges[i][1] if i < len(ranges) else (ranges[i - 16][0] if 16 <= i < 16 + len(ranges) else 0.0)
            user[i * 6:i * 6 + 6] = struct.pack('<fBB', value, 2, units)
        cg = self.pages[32]
        cg[2:5] = (int(args.serial) if args.serial.isdigit() else 518001).to_bytes(3, 'little')
        cg[17:29] = struct.pack('>fff', 160.0, 0.0, 10.0)
        cg[104] = 0
        cg[112:115] = bytes((14, 5, 124))      # calibration date d, m, yy-1900
        cg[115:119] = bytes((1, 1, 1, 1))
        cg[123:134] = args.serial.encode('ascii')[:11].ljust(11, b' ')
        cg[135:139] = struct.pack('<I', 4711)
        cg[142:145] = bytes((1, 1, 0))
        cg[145:148] = bytes((1, 3, 124))      # training date
        cg[148:151] = bytes((1, 1, 1))
        cg[192:198] = bytes((0, 15, 9, 2, 3, 124))
        cg[199:205] = b'CG3051'

    # --- state read from memory -------------------------------------------------------------
    def f32(self, page, offset):
        return struct.unpack_from('<f', self.pages[page], offset)[0]

    def current(self):
        r = self.pages[7][54]
        return r if r < self.pages[7][53] and r <= 4 else 0

    def applied_kpa(self):
        return self.pressure - self.leak * (time.monotonic() - self.since) / 60.0

    def raw(self, r):
        """Raw sensor pressure in the range's units."""
        kpa = self.applied_kpa() * (1.0 + self.sens_err) + self.zero_err
        return kpa * 1000.0 / UNIT_PA.get(self.pages[r][133], 1000.0)

    def value(self, r):
        zero, scale = self.f32(r, 120), self.f32(r, 124)
        if math.isnan(zero) or math.isinf(zero):
            zero = 0.0
        if math.isnan(scale) or math.isinf(scale):
            scale = 1.0
        return (self.raw(r) - zero) * scale

    def status(self):
        st = DEV_NEW_PV | DEV_NEW_T | DEV_NEW_P
        over = self.applied_kpa() > self.f32(7, 35)
        if over:
            st |= DEV_P_INVALID
            if not self.overloaded:            # a new overload is counted and dated
                info = self.pages[7]
                struct.pack_into('<i', info, 39, struct.unpack_from('<i', info, 39)[0] + 1)
                info[43:49] = date517(datetime.datetime.now())
        self.overloaded = over
        return st

    def codes(self):
        r = self.current()
        span = self.f32(7, 30) or 1.0
        kpa = self.applied_kpa() * (1.0 + self.sens_err) + self.zero_err
        p = 8388608 + int(kpa / span * 1000000 * 2 ** (self.pages[r][132] - 4))
        t = 8388608 + int((self.temperature - 20.0) * 5000 * 2 ** (self.pages[7][29] - 4))
        return max(0, min(16777215, p)), max(0, min(16777215, t))

    def adxl(self):
        sx, sy = (math.sin(math.radians(a)) for a in self.tilt)
        cz = math.sqrt(max(0.0, 1.0 - sx * sx - sy * sy))
        zmin, zmax = self.f32(5, 32), self.f32(5, 36)
        mid = (zmin + zmax) / 2.0
        x, y, z = 1000.0 * sx, 1000.0 * sy, mid - (zmax - mid) * cz
        k = [self.f32(5, i * 4) for i in range(8)]
        k = [0.0 if (math.isnan(c) or math.isinf(c)) else c for c in k]
        xa, ya = x / 1000.0, y / 1000.0
        terms = [1, xa, xa ** 2, xa ** 3, ya, ya * xa, ya * xa ** 2, ya * xa ** 3]
        return x, y, z, sum(c * t for c, t in zip(k, terms))

    # --- requests ---------------------------------------------------------------------------
    def handle(self, cmd, data):
        """Returns (command status, payload)."""
        if cmd == CMD_GET_PV:
            r = self.current()
            return ST_SUCCESS, bytes((self.pages[r][133],)) + struct.pack('>f', self.value(r))
        if cmd == CMD_GET_RANGE_INFO:
            if len(data) != 1:
                return ST_INVALID_ARGUMENT_COUNT, b''
            r = self.current() if data[0] == 0xFF else data[0]
            if r >= self.pages[7][53] or r > 4:
                return ST_INVALID_ARGUMENT, b''
            page = self.pages[r]
            return ST_SUCCESS, bytes((r, page[133])) + struct.pack('>ff', self.f32(r, 128), self.f32(r, 140))
        if cmd == CMD_GET_ADC:
            p, t = self.codes()
            return ST_SUCCESS, struct.pack('>ii', p, t)
        if cmd == CMD_GET_ADXL:
            return ST_SUCCESS, struct.pack('<ffff', *self.adxl())
        if cmd == CMD_SET_RANGE_INDEX:
            if len(data) != 1:
                return ST_INVALID_ARGUMENT_COUNT, b''
            if data[0] >= self.pages[7][53] or data[0] > 4:
                return ST_INVALID_ARGUMENT, b''
            self.pages[7][54] = data[0]
            return ST_SUCCESS, b''
        if cmd == CMD_RESTART:
            return ST_SUCCESS, b''
        if cmd in (CMD_SET_OFFSET, CMD_SET_SCALE):
            if len(data) != 4:
                return ST_INVALID_ARGUMENT_COUNT, b''
            ref = struct.unpack('>f', bytes(data))[0]
            r = self.current()
            raw, zero, scale = self.raw(r), self.f32(r, 120), self.f32(r, 124)
            if cmd == CMD_SET_OFFSET:
                if scale == 0 or math.isnan(scale):
                    return ST_INVALID_ARGUMENT, b''
                struct.pack_into('<f', self.pages[r], 120, raw - ref / scale)
            else:
                if abs(raw - zero) < 1e-9:
                    return ST_INVALID_ARGUMENT, b''
                struct.pack_into('<f', self.pages[r], 124, ref / (raw - zero))
            return ST_SUCCESS, b''
        if cmd == CMD_GET_MEMORY:
            if len(data) != 3:
                return ST_INVALID_ARGUMENT_COUNT, b''
            page, addr, size = data
            if page not in self.pages:
                return ST_INVALID_ARGUMENT, b''
            return ST_SUCCESS, bytes(self.pages[page][addr:addr + size]).ljust(size, b'\xff')
        if cmd == CMD_SET_MEMORY:
            if len(data) < 3 or len(data) != 3 + data[2]:
                return ST_INVALID_ARGUMENT_COUNT, b''
            page, addr, n = data[0], data[1], data[2]
            if page not in self.pages or addr + n > 256:
                return ST_INVALID_ARGUMENT, b''
            self.pages[page][addr:addr + n] = data[3:]
            return ST_SUCCESS, b''
        if cmd == CMD_GET_CHECKSUM:
            total = sum(sum(self.pages[p]) for p in range(8)) & 0xFFFFFFFF
            return ST_SUCCESS, struct.pack('<I', total)
        return ST_INVALID_ARGUMENT, b''

    def reply(self, cmd, data):
        st, payload = self.handle(cmd, data)
        dev = self.status() if cmd == CMD_GET_PV else (DEV_NEW_PV | DEV_NEW_T | DEV_NEW_P)
        if cmd == CMD_GET_ADC:
            p, t = self.codes()
            dev |= (DEV_P_CODE_ERR if not 10 <= p <= 16777206 else 0) | (DEV_T_CODE_ERR if not 10 <= t <= 16777206 else 0)
        frame = bytearray((0x06, self.address, cmd, len(payload) + 2, dev, st)) + payload
        x = 0
        for b in frame:
            x ^= b
        frame.append(x)
        return bytes(frame)

    def control(self, line):
        words = line.split()
        if not words:
            return
        if words[0] == 'pressure':
            self.pressure, self.since = float(words[1]), time.monotonic()
        elif words[0] == 'leak':
            self.pressure, self.since = self.applied_kpa(), time.monotonic()
            self.leak = float(words[1])
        elif words[0] == 'temperature':
            self.temperature = float(words[1])
        elif words[0] == 'tilt':
            self.tilt = (float(words[1]), float(words[2]))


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
    dev = Module(args)
    slave = None
    buf = bytearray()
    ctl_mtime = None
    while True:
        if slave is None and os.path.exists(args.link):
            slave = os.open(args.link, os.O_RDWR | os.O_NOCTTY | os.O_NONBLOCK)
        if args.control and os.path.exists(args.control):
            mtime = os.stat(args.control).st_mtime_ns
            if mtime != ctl_mtime:
                ctl_mtime = mtime
                with open(args.control) as f:
                    for line in f:
                        dev.control(line)
        ready, _, _ = select.select([0], [], [], 0.1)
        if not ready:
            if slave is not None:
                clear_parity(slave)
            continue
        chunk = os.read(0, 256)
        if not chunk:
            return
        buf += chunk
        while True:
            start = buf.find(b'\x02')
            if start < 0:
                buf.clear()
                break
            del buf[:start]
            if len(buf) < 5 or len(buf) < 5 + buf[3]:
                break
            n = buf[3]
            frame = bytes(buf[:5 + n])
            x = 0
            for b in frame[:-1]:
                x ^= b
            if x != frame[-1]:
                del buf[:1]
                continue
            del buf[:5 + n]
            if frame[1] != dev.address:
                continue
            out = dev.reply(frame[2], frame[4:4 + n])
            if args.verbose:
                sys.stderr.write('%s -> %s\n' % (frame.hex(), out.hex()))
            os.write(1, out)


def main():
    p = argparse.ArgumentParser(description=__doc__.split('\n')[0])
    p.add_argument('--link', default='/dev/ttyUSB518', help='path of the pty the program opens')
    p.add_argument('--control', default='', help='file whose lines change the bench while running')
    p.add_argument('--address', type=int, default=2, help='bus address 0..15')
    p.add_argument('--serial', default='518001', help='module serial number (memory page 7)')
    p.add_argument('--name', default='M518-160K', help='module name (memory page 7)')
    p.add_argument('--device-type', type=int, default=2, help='0..5, 2 = tensometric with accelerometer')
    p.add_argument('--pressure', type=float, default=0.0, help='applied pressure, kPa')
    p.add_argument('--leak', type=float, default=0.0, help='pressure drop, kPa per minute')
    p.add_argument('--temperature', type=float, default=21.5)
    p.add_argument('--tilt-x', type=float, default=0.0)
    p.add_argument('--tilt-y', type=float, default=0.0)
    p.add_argument('--sens-err', type=float, default=0.004, help='sensor span error before calibration')
    p.add_argument('--zero-err', type=float, default=0.05, help='sensor zero error before calibration, kPa')
    p.add_argument('--verbose', action='store_true')
    p.add_argument('--stdio', action='store_true', help='(internal) serve on stdin/stdout under socat')
    args = p.parse_args()
    if args.stdio:
        serve(args)
        return
    me = os.path.abspath(__file__)
    argv = [a for a in sys.argv[1:]]
    child = ' '.join([sys.executable, me, '--stdio'] + argv)
    os.execvp('socat', ['socat', 'PTY,link=%s,rawer' % args.link, 'EXEC:%s' % child])


if __name__ == '__main__':
    main()
