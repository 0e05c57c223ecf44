#!/usr/bin/env python3
"""Stand-in for the 520 pressure calibrator (parts 022/023) as a USB HID device on this machine.

No HID device exists here, so the UsbHidLib stand-in (stubs/UsbHidLib) reaches this program over
a loopback TCP socket: the program publishes a node file <dir>/sim520-<id>.hid (port=, product=,
serial=) and answers the feature reports the driver's LocalHidTransport sends: a header report
(id 2, u32 length) and fragments (id 3, u24 index, 60 bytes) each way. A request
[code u16][len u16][payload] gets [code u16][len i16][status u16][payload], all little-endian.

Everything comes from the calibrator's own state: information block, pressure modules with
ranges, memory pages, zero offset and range index; current (IMeas) and voltage (UMeas) inputs;
current generator (IGen); presets (512 B) and check archives (1024 B) in memory; monitoring
records; power, clock, sound, brightness, contrast, language, EEPROM pages, ADC scale, RTC
calibration; a 240x320 one-bit screen drawn from the state, touched with SetXY; HART generator
state and HART frames passed to a HART slave on a pty (stubs/HartSimulator/hart_sim.py, --hart).
Access: Unlock with the user or admin code gives level 1 or 2, any other code level 0; reading
presets, archives, EEPROM and the remote screen needs level 1, writing calibration data level 2.

Start:
    python3 stubs/Sim520/sim520.py [--dir /tmp/usbhid] [--id 0001] [--hart /tmp/hart-modem]
The inputs follow <dir>/sim520-<id>.input if it exists, lines like "pressure=75.5" (kPa, internal
module), "pressure2=..." (external module), "current=12.0" (mA), "voltage=2.5" (V).
"""
import argparse
import os
import select
import signal
import socket
import socketserver
import struct
import sys
import threading
import time
import tty
import uuid
import zlib

MODEL = 'Selroren-520'

# Status codes of a reply.
OK, UNSUPPORTED, BLOCKED, BAD_ARG, BAD_COUNT = 0, 1, 2, 3, 5
GUEST, USER, ADMIN = 0, 1, 2


def u16(v):
    return struct.pack('<H', v & 0xFFFF)


def u32(v):
    return struct.pack('<I', v & 0xFFFFFFFF)


def i32(v):
    return struct.pack('<i', int(v))


def f32(v):
    return struct.pack('<f', v)


def bcd6(t):
    """DateTime517: seconds, minutes, hours, day, month, year-2000, each packed BCD."""
    vals = (t.tm_sec, t.tm_min, t.tm_hour, t.tm_mday, t.tm_mon, t.tm_year % 100)
    return bytes(((v // 10) << 4) | (v % 10) for v in vals)


def text(value, size, encoding='utf-8'):
    return value.encode(encoding)[:size].ljust(size, b'\0')


def local_seconds(t=None):
    """Seconds from 1970-01-01 of local time (the driver reads them as local time)."""
    t = time.time() if t is None else t
    lt = time.localtime(t)
    return int(t + lt.tm_gmtoff)


class Module:
    """A pressure module: memory pages 0..4 ranges (164 B), 5 custom info (68 B), 6 ranges list
    (192 B), 7 basic info (60 B); the pressure it sees, its zero offset and scale."""

    def __init__(self, short_addr, serial, ranges_kpa, pressure):
        self.short_addr = short_addr
        self.pressure = pressure
        self.offset = 0.0
        self.scale = 1.0
        now = time.localtime()
        self.pages = {}
        for i in range(5):
            r = bytearray(b'\xff' * 164)
            if i < len(ranges_kpa):
                lrv, urv = ranges_kpa[i]
                r[0:120] = b''.join(f32(1.0 if k == 1 else 0.0) for k in range(30))
                r[120:124] = f32(0.0)            # zero
                r[124:128] = f32(1.0)            # scale
                r[128:132] = f32(urv)
                r[132] = 1                       # pressure channel gain
                r[133] = 0                       # units: kPa (Units520 code 0)
                r[134:140] = bcd6(now)
                r[140:144] = f32(lrv)
                r[144:148] = f32(1.0)            # scale reserve
            self.pages[i] = r
        custom = bytearray(b'\xff' * 68)
        custom[0:32] = b''.join(f32(0.0) for _ in range(8))
        custom[32:48] = f32(-1.0) + f32(1.0) + f32(-0.5) + f32(0.5)
        custom[48:52] = i32(0x0203)
        custom[52:68] = time.strftime('%Y-%m-%d', now).encode().ljust(16, b' ')
        self.pages[5] = custom
        points = bytearray()
        for k in range(32):
            if k < len(ranges_kpa):
                points += f32(ranges_kpa[k][1]) + bytes((1, 0))
            else:
                points += b'\xff' * 6
        self.pages[6] = points
        info = bytearray(b'\xff' * 60)
        info[0:10] = text(serial, 10, 'cp1251')
        info[10] = 1                             # device type
        info[11] = 1                             # hardware revision
        info[12:22] = text('M518', 10, 'cp1251')
        info[22] = 0                             # gauge
        info[23:29] = bcd6(now)
        info[29] = 2                             # temperature channel gain
        info[30:34] = f32(ranges_kpa[-1][1])
        info[34] = 0                             # kPa
        info[35:39] = f32(ranges_kpa[-1][1] * 1.4)
        info[39:43] = i32(0)
        info[43:49] = bcd6(now)
        info[49:53] = f32(0.05)
        info[53] = len(ranges_kpa)
        info[54] = len(ranges_kpa) - 1
        info[55:59] = f32(ranges_kpa[0][0])
        info[59] = short_addr
        self.pages[7] = info

    @staticmethod
    def size(page):
        return {5: 68, 6: 192, 7: 60}.get(page, 164)

    def range_count(self):
        return self.pages[7][53]

    def current_range(self):
        return self.pages[7][54]

    def range_bounds(self, index):
        r = self.pages[index]
        return struct.unpack('<f', r[140:144])[0], struct.unpack('<f', r[128:132])[0]

    def value(self):
        return (self.pressure - self.offset) * self.scale

    def info_block(self):
        """The 440-byte answer of GetModuleInfo."""
        data = bytearray()
        for i in range(5):
            data += self.pages[i][120:148]
        data += self.pages[5][48:68]
        data += self.pages[6]
        data += self.pages[7] + b'\xff' * 4
        data += u32(zlib.crc32(bytes(data)))
        data += b'\xff' * (440 - len(data))
        return bytes(data)


class Calibrator:
    def __init__(self, args):
        self.lock = threading.RLock()
        self.args = args
        self.input_file = None
        self.input_mtime = None
        self.chip_id = bytes(range(0x10, 0x20))
        self.serial = args.serial
        self.accuracy = 2
        self.modifications = 0x2
        self.calibration_date = local_seconds() - 30 * 86400
        self.firmware = bytes(range(256)) * 16
        self.soft_version = 105
        self.user_code = int(args.user_code.replace('-', ''), 16)
        self.admin_code = int(args.admin_code.replace('-', ''), 16)
        self.level = GUEST
        self.modules = [Module(0, '5180001', [(0, 40), (0, 63), (0, 100), (0, 160)], args.pressure)]
        if args.modules > 1:
            self.modules.append(Module(2, '5180002', [(0, 250), (0, 400), (0, 630), (0, 1000)], 0.0))
        self.current_in = 12.0
        self.voltage_in = 2.5
        self.imeas_offset = 0.0
        self.imeas_coeffs = self.default_coeffs()
        self.umeas_offset = {0: 0.0, 1: 0.0, 2: 0.0}
        self.umeas_coeffs = {1: self.default_coeffs(), 2: self.default_coeffs()}
        self.gen_on = False
        self.gen_target = 0.0
        self.gen_output = 0.0
        self.gen_dac = (0, 0)
        self.gen_coeffs = (1000, 60000, 1.0, 20.0, 1.0, 20.0)
        self.presets = [None] * 32
        self.archives = [None] * 16
        self.archives[0] = self.make_check_record()
        self.monitoring = self.make_monitoring()
        self.hart_state = 0
        self.clock_offset = 0.0
        self.ticks_offset = 0
        self.sound = True
        self.bright = 70
        self.contrast = 50
        self.language = 0
        self.eeprom = {}
        self.adc_scale = [0, 0x400000, 0, 0x400000, 120, 0x3F0000, 80, 0x3E0000, 90, 0x3D0000]
        self.rtc = (32767, 0x40)
        self.control_ticks = 0
        self.power = {'supply': 1, 'accumulator': 1, 'usb': 2}
        self.trans_source = False
        self.shutdown = (60, 30, 3600, 1800)
        self.ubat = (1000, 4000, 3.0, 4.2)
        self.touch = None
        self.button = False

    @staticmethod
    def default_coeffs():
        """404 bytes: 3 temperature ranges x 11 points of value, primary code, secondary code;
        shift and scale."""
        values = b''.join(f32(2.0 * k) for _ in range(3) for k in range(11))
        primary = b''.join(u32(k * 400000) for _ in range(3) for k in range(11))
        secondary = b''.join(u32(k * 400000 + 100) for _ in range(3) for k in range(11))
        return bytearray(values + primary + secondary + f32(0.0) + f32(1.0))

    def make_check_record(self):
        """One check archive page (1024 B): passport 512 B, conditions 256 B, points 256 B: a
        0..160 kPa transducer with a 4..20 mA output checked at five points yesterday."""
        when = local_seconds() - 86400
        points = [0.0, 40.0, 80.0, 120.0, 160.0]
        info = bytearray(512)
        info[0:56] = (u32(0) + f32(160.0) + f32(0.0) + u32(0) + i32(len(points)) + f32(0.0) + f32(0.25)
                      + i32(24) + u32(0) + f32(20.0) + f32(4.0) + u32(10) + f32(250.0) + f32(24.0))
        info[56:120] = text('ДД-150', 64)
        info[120:184] = text('A-42', 64)
        info[184:248] = text('INV-9', 64)
        info[248:264] = uuid.UUID('5d0c5f3e-2222-4a4b-9c9d-0123456789ab').bytes_le
        info[264:328] = text('Цех 1', 64)
        info[328:392] = text('воздух', 64)
        info[392:396] = i32(len(points))
        for k, v in enumerate(points):
            info[396 + 4 * k:400 + 4 * k] = f32(v)
        info[436:440] = u32(zlib.crc32(bytes(info[:436])))
        cond = bytearray(256)
        cond[0:24] = u32(when) + f32(21.5) + f32(45.0) + f32(101.3) + u32(0) + u32(0)
        cond[24:88] = text('Лаборатория', 64)
        cond[88:92] = u32(zlib.crc32(bytes(cond[:88])))
        data = bytearray(256)
        for k, v in enumerate(points):
            measured = v + 0.1 * (k - 2)
            current = 4.0 + 16.0 * measured / 160.0
            data[28 * k:28 * k + 28] = (f32(v) + f32(measured) + f32(v) + f32(current) + u32(when + 60 * k)
                                        + f32(100.0 * (measured - v) / 160.0) + f32(0.01))
        data[252:256] = u32(zlib.crc32(bytes(data[:252])))
        return bytes(info + cond + data)

    def make_monitoring(self):
        """64 records of 17 lines; two sessions written an hour ago."""
        total, records = 64, {}
        start = local_seconds() - 3600
        index = 0
        for session, (name1, name2, count) in enumerate((('P1', 'I', 3), ('P1', 'U', 2)), 1):
            for r in range(count):
                rec = bytearray(b'\xff' * 256)
                rec[0:4] = u32(session | (0x80000000 if index % 2 else 0))
                rec[4:14] = text(name1, 10)
                rec[14:24] = text(name2, 10)
                rec[24:48] = f32(0) + f32(160) + u32(0) + f32(0) + f32(20) + u32(10 if name2 == 'I' else 11)
                for line in range(17):
                    t = start + (index * 17 + line) * 10
                    v1 = 50.0 + line + r * 17
                    v2 = 4.0 + 16.0 * v1 / 160.0
                    rec[48 + line * 12:60 + line * 12] = f32(v1) + f32(v2) + u32(t)
                rec[252:256] = u32(zlib.crc32(bytes(rec[:252])))
                records[index] = rec
                index += 1
        return {'total': total, 'records': records, 'end': index, 'max': index}

    # --- inputs ------------------------------------------------------------------------------
    def read_inputs(self):
        if not self.input_file:
            return
        try:
            mtime = os.stat(self.input_file).st_mtime
        except OSError:
            return
        if mtime == self.input_mtime:
            return
        self.input_mtime = mtime
        with open(self.input_file) as f:
            for line in f:
                key, _, value = line.partition('=')
                try:
                    value = float(value)
                except ValueError:
                    continue
                key = key.strip()
                if key == 'pressure':
                    self.modules[0].pressure = value
                elif key == 'pressure2' and len(self.modules) > 1:
                    self.modules[1].pressure = value
                elif key == 'current':
                    self.current_in = value
                elif key == 'voltage':
                    self.voltage_in = value

    def module(self, addr):
        for m in self.modules:
            if m.short_addr == addr:
                return m
        return None

    def measured_current(self):
        # The generator output is looped back to the current input while it runs.
        return (self.gen_output if self.gen_on else self.current_in) - self.imeas_offset

    # --- screen ------------------------------------------------------------------------------
    FONT = {'0': '111101101101111', '1': '010110010010111', '2': '111001111100111',
            '3': '111001111001111', '4': '101101111001001', '5': '111100111001111',
            '6': '111100111101111', '7': '111001001001001', '8': '111101111101111',
            '9': '111101111001111', '.': '000000000000010', '-': '000000111000000',
            ' ': '000000000000000'}

    def screenshot(self):
        """240 columns (x) of 40 bytes; bit y (0..319) most significant first."""
        buf = bytearray(9600)

        def dot(x, y):
            if 0 <= x < 240 and 0 <= y < 320:
                buf[x * 40 + (y >> 3)] |= 0x80 >> (y & 7)

        for x in range(240):
            dot(x, 0)
            dot(x, 319)
        for y in range(320):
            dot(0, y)
            dot(239, y)
        m = self.modules[0]
        lrv, urv = m.range_bounds(m.current_range())
        digits = '%7.2f' % m.value()
        for n, ch in enumerate(digits):
            glyph = self.FONT.get(ch, self.FONT[' '])
            for k, bit in enumerate(glyph):
                if bit == '1':
                    for dx in range(6):
                        for dy in range(6):
                            dot(12 + n * 30 + (k % 3) * 6 + dx, 40 + (k // 3) * 6 + dy)
        fill = 0 if urv == lrv else max(0, min(1, (m.value() - lrv) / (urv - lrv)))
        for x in range(20, 220):
            dot(x, 120)
            dot(x, 150)
            if x < 20 + int(200 * fill):
                for y in range(121, 150):
                    dot(x, y)
        # a button in the lower part, drawn filled while it is "on" (toggled by a touch)
        for x in range(60, 180):
            for y in range(260, 300):
                if self.button or x in (60, 179) or y in (260, 299):
                    dot(x, y)
        if self.touch:
            tx, ty = self.touch
            for d in range(-5, 6):
                dot(tx + d, ty)
                dot(tx, ty + d)
        return bytes(buf)

    # --- HART pass-through -------------------------------------------------------------------
    def hart_exchange(self, frame):
        if not self.args.hart or not os.path.exists(self.args.hart):
            return b''
        fd = os.open(self.args.hart, os.O_RDWR | os.O_NOCTTY | os.O_NONBLOCK)
        try:
            tty.setraw(fd)
            while select.select([fd], [], [], 0)[0]:
                os.read(fd, 256)
            os.write(fd, frame)
            reply = bytearray()
            deadline = time.monotonic() + 0.5
            while True:
                wait = 0.1 if reply else max(0.0, deadline - time.monotonic())
                if not select.select([fd], [], [], wait)[0]:
                    break
                reply += os.read(fd, 256)
            return bytes(reply)
        finally:
            os.close(fd)

    # --- commands ----------------------------------------------------------------------------
    def handle(self, packet):
        if len(packet) < 4:
            return None
        code, length = struct.unpack('<HH', packet[:4])
        data = packet[4:4 + length]
        with self.lock:
            self.read_inputs()
            try:
                status, payload = self.command(code, data)
            except (IndexError, struct.error, KeyError, ValueError):
                status, payload = BAD_COUNT, b''
        if self.args.verbose:
            sys.stderr.write('sim520: %04X (%d B) -> status %d, %d B\n' % (code, len(data), status, len(payload)))
        return u16(code) + struct.pack('<h', len(payload)) + u16(status) + payload

    def need(self, level):
        return self.level >= level

    def command(self, code, d):
        group = code >> 8
        if group == 0x01:
            return self.cmd_info(code, d)
        if group == 0x02:
            return self.cmd_modules(code, d)
        if group == 0x03:
            return self.cmd_pages(code, d, self.presets, 512)
        if group == 0x04:
            if code >= 0x0421:
                return self.cmd_monitoring(code, d)
            return self.cmd_pages(code, d, self.archives, 1024)
        if group == 0x06:
            return self.cmd_hart(code, d)
        if group == 0x07:
            return self.cmd_imeas(code, d)
        if group == 0x08:
            return self.cmd_umeas(code, d)
        if group == 0x09:
            return self.cmd_igen(code, d)
        if group == 0x0B:
            return self.cmd_power(code, d)
        if group == 0x0C:
            return self.cmd_service(code, d)
        if group == 0x0D:
            return self.cmd_remote(code, d)
        return UNSUPPORTED, b''

    def cmd_info(self, code, d):
        if code == 0x0101:
            return OK, self.chip_id
        if code == 0x0102:
            key = struct.unpack('<Q', d[:8])[0]
            self.level = ADMIN if key == self.admin_code else USER if key == self.user_code else GUEST
            return OK, bytes((self.level,))
        if code == 0x0103:
            self.level = GUEST
            return OK, b''
        if code == 0x0104:
            return OK, MODEL.encode()
        if code == 0x0105:
            return OK, b'2015-03-12T10:20:30.000000'
        if code == 0x0106:
            crc = zlib.crc32(self.firmware)
            return OK, u32(crc) + u32(crc)
        if code == 0x0107:
            return OK, i32(self.soft_version)
        if code == 0x0108:
            return OK, text(self.serial, 64)
        if code in (0x0109, 0x0121, 0x0123, 0x0125) and not self.need(ADMIN):
            return BLOCKED, b''
        if code == 0x0109:
            if len(d) < 64:
                return BAD_COUNT, b''
            self.serial = d[:64].split(b'\0')[0].decode('utf-8', 'replace').strip()
            return OK, b''
        if code == 0x0120:
            return OK, bytes((self.accuracy,))
        if code == 0x0121:
            self.accuracy = d[0]
            return OK, b''
        if code == 0x0122:
            return OK, u32(self.modifications)
        if code == 0x0123:
            self.modifications = struct.unpack('<I', d[:4])[0]
            return OK, b''
        if code == 0x0124:
            return OK, u32(self.calibration_date)
        if code == 0x0125:
            self.calibration_date = struct.unpack('<I', d[:4])[0]
            return OK, b''
        return UNSUPPORTED, b''

    def cmd_modules(self, code, d):
        if code == 0x0201:
            return OK, bytes((len(self.modules),))
        if code == 0x0202:
            if d[0] >= len(self.modules):
                return BAD_ARG, b''
            return OK, self.modules[d[0]].info_block()
        m = self.module(d[0])
        if m is None:
            return BAD_ARG, b''
        if code == 0x0203:
            units = m.pages[m.current_range()][133]
            return OK, f32(m.value()) + bytes((units,))
        if code == 0x0204:
            p_gain = 1 if d[1] == 0xFF else d[1]
            t_gain = 2 if d[2] == 0xFF else d[2]
            lrv, urv = m.range_bounds(m.current_range())
            p_code = int(m.value() / max(urv, 1e-6) * 0x3FFFFF * p_gain / 1)
            return OK, i32(p_code) + i32(0x200000 + 25 * 1000 * t_gain) + bytes((p_gain, t_gain))
        if code == 0x0205:
            return OK, f32(0.01) + f32(-0.02) + f32(0.99) + f32(0.0)
        if code == 0x0206:
            index = m.current_range()
            lrv, urv = m.range_bounds(index)
            return OK, bytes((index,)) + f32(lrv) + f32(urv) + bytes((m.pages[index][133],))
        if code == 0x0207:
            if len(d) == 2:
                index = d[1]
            elif len(d) == 9:
                lrv, urv = struct.unpack('<ff', d[1:9])
                lrv, urv = lrv * 100.0, urv * 100.0          # bar -> kPa
                fits = [i for i in range(m.range_count()) if m.range_bounds(i)[1] >= urv - 1e-6
                        and m.range_bounds(i)[0] <= lrv + 1e-6]
                if not fits:
                    return BAD_ARG, b''
                index = fits[0]
            else:
                return BAD_COUNT, b''
            if index >= m.range_count():
                return BAD_ARG, b''
            m.pages[7][54] = index
            return OK, b''
        if code == 0x0208:
            m.offset, m.scale = 0.0, 1.0
            return OK, b''
        if code == 0x0209:
            m.offset = m.pressure - struct.unpack('<f', d[1:5])[0]
            return OK, b''
        if code == 0x020A:
            if not self.need(ADMIN):
                return BLOCKED, b''
            m.scale = struct.unpack('<f', d[1:5])[0]
            return OK, b''
        if code == 0x020B:
            page, shift, size = d[1], d[2], d[3] + 1
            if page not in m.pages:
                return BAD_ARG, b''
            return OK, bytes(m.pages[page][shift:shift + size])
        if code == 0x020C:
            if not self.need(ADMIN):
                return BLOCKED, b''
            page, shift, block = d[1], d[2], d[4:]
            if page not in m.pages or shift + len(block) > Module.size(page):
                return BAD_ARG, b''
            m.pages[page][shift:shift + len(block)] = block
            return OK, b''
        return UNSUPPORTED, b''

    def cmd_pages(self, code, d, pages, size):
        """Presets (0x03xx, 512 B) and check archives (0x04xx, 1024 B)."""
        if not self.need(USER):
            return BLOCKED, b''
        op = code & 0xFF
        if op == 1:
            used = sum(1 for p in pages if p is not None)
            bitmap = bytearray((len(pages) + 7) // 8)
            for i, p in enumerate(pages):
                if p is not None:
                    bitmap[i >> 3] |= 1 << (i & 7)
            return OK, u16(used) + u16(len(pages) - used) + bytes(bitmap)
        if op == 6:
            for i in range(len(pages)):
                pages[i] = None
            return OK, b''
        page = struct.unpack('<H', d[:2])[0]
        if page >= len(pages):
            return BAD_ARG, b''
        if op == 2:
            p = pages[page]
            if p is None:
                return OK, bytes((0xFF,)) + f32(0) + f32(0) + bytes((0,))
            return OK, bytes((p[0],)) + p[4:8] + p[8:12] + bytes((p[12],))
        if op == 3:
            return OK, bytes(pages[page] or b'\xff' * size)
        if op == 4:
            if len(d) != 2 + size:
                return BAD_COUNT, b''
            pages[page] = bytes(d[2:])
            return OK, b''
        if op == 5:
            pages[page] = None
            return OK, b''
        return UNSUPPORTED, b''

    def cmd_monitoring(self, code, d):
        if not self.need(USER):
            return BLOCKED, b''
        mon = self.monitoring
        if code == 0x0421:
            return OK, u32(mon['end']) + u32(mon['max'])
        if code == 0x0422:
            page = struct.unpack('<I', d[:4])[0]
            if page >= mon['total']:
                return BAD_ARG, b''
            return OK, bytes(mon['records'].get(page, b'\xff' * 256))
        if code == 0x0423:
            return OK, u32(mon['total']) + u32(17)
        return UNSUPPORTED, b''

    def cmd_hart(self, code, d):
        if code == 0x0601:
            return OK, bytes((self.hart_state,))
        if code == 0x0602:
            if d[0] > 2:
                return BAD_ARG, b''
            self.hart_state = d[0]
            return OK, b''
        if code == 0x0603:
            if not self.need(USER):
                return BLOCKED, b''
            return OK, self.hart_exchange(bytes(d))
        return UNSUPPORTED, b''

    def cmd_imeas(self, code, d):
        if code == 0x0701:
            value = self.measured_current()
            return OK, f32(value) + bytes((1 if value > 22.0 else 0,))
        if code == 0x0702:
            self.imeas_offset = (self.gen_output if self.gen_on else self.current_in) - struct.unpack('<f', d[:4])[0]
            return OK, b''
        if code == 0x0703:
            return OK, u32(int(self.measured_current() * 200000)) + u32(0x200000 + 25000)
        if code == 0x0706:
            return OK, bytes(self.imeas_coeffs)
        if not self.need(ADMIN):
            return BLOCKED, b''
        if code == 0x0704:
            self.imeas_coeffs[396:400] = d[:4]
            return OK, b''
        if code == 0x0705:
            self.imeas_coeffs[400:404] = d[:4]
            return OK, b''
        if code == 0x0707:
            if len(d) != 404:
                return BAD_COUNT, b''
            self.imeas_coeffs = bytearray(d)
            return OK, b''
        return UNSUPPORTED, b''

    def cmd_umeas(self, code, d):
        rng = d[0]
        if rng > 2:
            return BAD_ARG, b''
        value = self.voltage_in - self.umeas_offset[rng]
        if code == 0x0801:
            limit = 5.5 if rng == 1 or (rng == 0 and self.voltage_in <= 5.0) else 55.0
            return OK, f32(value) + bytes((1 if value > limit else 0,))
        if code == 0x0802:
            self.umeas_offset[rng] = self.voltage_in - struct.unpack('<f', d[1:5])[0]
            return OK, b''
        if code == 0x0803:
            full = 5.0 if rng == 1 else 50.0
            return OK, u32(int(value / full * 0x3FFFFF)) + u32(0x200000 + 25000)
        coeffs = self.umeas_coeffs.get(rng or 1)
        if code == 0x0806:
            return OK, bytes(coeffs)
        if not self.need(ADMIN):
            return BLOCKED, b''
        if code == 0x0804:
            coeffs[396:400] = d[1:5]
            return OK, b''
        if code == 0x0805:
            coeffs[400:404] = d[1:5]
            return OK, b''
        if code == 0x0807:
            if len(d) != 405:
                return BAD_COUNT, b''
            self.umeas_coeffs[rng or 1] = bytearray(d[1:])
            return OK, b''
        return UNSUPPORTED, b''

    def cmd_igen(self, code, d):
        if code == 0x0901:
            value = struct.unpack('<f', d[:4])[0]
            if not 0.0 <= value <= 22.0:
                return BAD_ARG, b''
            self.gen_on, self.gen_target = True, value
            return OK, b''
        if code == 0x0902:
            return OK, f32(self.gen_output if self.gen_on else 0.0)
        if code == 0x0903:
            if self.gen_on:
                # one step of the output regulation towards the set value
                self.gen_output += (self.gen_target - self.gen_output) * 0.5
            return OK, f32(self.gen_output if self.gen_on else 0.0)
        if code == 0x0904:
            self.gen_on, self.gen_output = False, 0.0
            return OK, b''
        if code == 0x0905:
            return OK, u32(self.gen_dac[0]) + u32(self.gen_dac[1])
        if code == 0x0907:
            c = self.gen_coeffs
            return OK, u32(c[0]) + u32(c[1]) + f32(c[2]) + f32(c[3]) + f32(c[4]) + f32(c[5])
        if not self.need(ADMIN):
            return BLOCKED, b''
        if code == 0x0906:
            primary, secondary = struct.unpack('<II', d[:8])
            self.gen_dac = (primary, secondary)
            c1, c2, v1, v2 = self.gen_coeffs[:4]
            self.gen_on = True
            self.gen_output = self.gen_target = v1 + (primary - c1) * (v2 - v1) / float(c2 - c1)
            return OK, b''
        if code == 0x0908:
            self.gen_coeffs = struct.unpack('<IIffff', d[:24])
            return OK, b''
        return UNSUPPORTED, b''

    def cmd_power(self, code, d):
        if code == 0x0B01:
            p = self.power
            return OK, bytes((p['supply'], p['accumulator'], p['usb']))
        if code == 0x0B03:
            percent = 80
            state = 1 if self.power['supply'] else 0
            return OK, u16(3600) + f32(4.02) + bytes((percent,)) + u16(240) + bytes((state,))
        if code == 0x0B04:
            return OK, bytes((1 if self.trans_source else 0,))
        if code == 0x0B05:
            self.trans_source = d[0] != 0
            return OK, b''
        if code == 0x0B06:
            return OK, b''.join(u32(v) for v in self.shutdown)
        if code == 0x0B07:
            self.shutdown = struct.unpack('<IIII', d[:16])
            return OK, b''
        if code == 0x0B08:
            u = self.ubat
            return OK, u32(u[0]) + u32(u[1]) + f32(u[2]) + f32(u[3]) + f32(u[2]) + f32(u[3])
        if code == 0x0B09:
            if not self.need(ADMIN):
                return BLOCKED, b''
            c0, c1, v0, v1 = struct.unpack('<IIff', d[:16])
            self.ubat = (c0, c1, v0, v1)
            return OK, b''
        return UNSUPPORTED, b''

    def device_time(self):
        return time.time() + self.clock_offset

    def cmd_service(self, code, d):
        if code == 0x0C01:
            t = time.localtime(self.device_time())
            return OK, bytes((t.tm_sec, t.tm_min, t.tm_hour, t.tm_mday, t.tm_mon)) + u16(t.tm_year)
        if code == 0x0C02:
            sec, mi, hour, day, month = d[:5]
            year = struct.unpack('<H', d[5:7])[0]
            wanted = time.mktime((year, month, day, hour, mi, sec, 0, 0, -1))
            self.clock_offset = wanted - time.time()
            return OK, b''
        if code == 0x0C03:
            return OK, u32(int(self.device_time()) + self.ticks_offset)
        if code == 0x0C04:
            self.ticks_offset = struct.unpack('<I', d[:4])[0] - int(self.device_time())
            return OK, b''
        simple = {0x0C05: 'sound', 0x0C07: 'bright', 0x0C09: 'contrast', 0x0C0B: 'language'}
        if code in simple:
            return OK, bytes((int(getattr(self, simple[code])),))
        if code - 1 in simple:
            name = simple[code - 1]
            value = d[0]
            if name == 'sound':
                value = value != 0
            elif name == 'language' and value > 1:
                return BAD_ARG, b''
            elif name in ('bright', 'contrast') and value > 100:
                return BAD_ARG, b''
            setattr(self, name, value)
            return OK, b''
        if code in (0x0C0D, 0x0C0E):
            if not self.need(USER):
                return BLOCKED, b''
            page = struct.unpack('<H', d[:2])[0]
            if page >= 4096:
                return BAD_ARG, b''
            if code == 0x0C0D:
                return OK, bytes(self.eeprom.get(page, self.eeprom_default(page)))
            if not self.need(ADMIN):
                return BLOCKED, b''
            if len(d) != 258:
                return BAD_COUNT, b''
            self.eeprom[page] = bytes(d[2:])
            return OK, b''
        if code == 0x0C0F:
            return OK, b''.join(i32(v) for v in self.adc_scale)
        if code == 0x0C10:
            now = int(self.device_time())
            self.control_ticks += 1
            return OK, u16(self.rtc[0]) + bytes((self.rtc[1], 0)) + u32(now - 1) + u32(now) + u32(self.control_ticks)
        if code == 0x0C11:
            if not self.need(ADMIN):
                return BLOCKED, b''
            prescaler, calibration = struct.unpack('<HH', d[:4])
            self.rtc = (prescaler, calibration & 0xFF)
            return OK, b''
        return UNSUPPORTED, b''

    def eeprom_default(self, page):
        if page == 0:
            return text(MODEL, 32) + text(self.serial, 64) + self.chip_id + b'\xff' * 144
        return b'\xff' * 256

    def cmd_remote(self, code, d):
        if not self.need(USER):
            return BLOCKED, b''
        if code == 0x0D01:
            return OK, self.screenshot()
        if code == 0x0D02:
            x, y = struct.unpack('<HH', d[:4])
            pressed = d[4] != 0
            if pressed:
                self.touch = (x, y)
            elif self.touch and 60 <= self.touch[0] < 180 and 260 <= self.touch[1] < 300:
                self.button = not self.button
            return OK, b''
        return UNSUPPORTED, b''


class Link:
    """Transfer state of one open handle: the request being written and the reply being read."""

    def __init__(self):
        self.incoming = bytearray()
        self.expected = 0
        self.reply = None
        self.cursor = 0


class Handler(socketserver.BaseRequestHandler):
    def handle(self):
        dev = self.server.calibrator
        link = Link()
        sock = self.request
        sock.setsockopt(socket.IPPROTO_TCP, socket.TCP_NODELAY, 1)
        while True:
            packet = b''
            while len(packet) < 65:
                chunk = sock.recv(65 - len(packet))
                if not chunk:
                    return
                packet += chunk
            op, report = packet[0:1], bytearray(packet[1:])
            if op == b'S':
                ok = self.set_feature(dev, link, report)
                sock.sendall(bytes((1 if ok else 0,)))
            else:
                answer = self.get_feature(link, report)
                sock.sendall(b'\x01' + answer if answer is not None else b'\x00')

    @staticmethod
    def set_feature(dev, link, report):
        if report[0] == 0x02:
            length = struct.unpack('<I', report[1:5])[0]
            link.incoming = bytearray(length)
            link.expected = (length + 59) // 60
            link.reply = None
            return True
        if report[0] == 0x03:
            index = report[1] | (report[2] << 8) | (report[3] << 16)
            if index >= link.expected:
                return False
            chunk = report[4:64]
            start = index * 60
            end = min(len(link.incoming), start + 60)
            link.incoming[start:end] = chunk[:end - start]
            if index == link.expected - 1:
                link.reply = dev.handle(bytes(link.incoming))
                link.cursor = 0
            return True
        return False

    @staticmethod
    def get_feature(link, report):
        if link.reply is None:
            return None
        if report[0] == 0x02:
            # the header may be read again before the fragments: it starts them over
            link.cursor = 0
            return b'\x02' + u32(len(link.reply)) + bytes(59)
        if report[0] == 0x03:
            count = (len(link.reply) + 59) // 60
            index = link.cursor
            out = b'\x03' + bytes((index & 0xFF, (index >> 8) & 0xFF, index >> 16)) + \
                link.reply[index * 60:index * 60 + 60].ljust(60, b'\0')
            link.cursor += 1
            if link.cursor >= count:
                link.reply = None
            return out
        return None


class Server(socketserver.ThreadingTCPServer):
    daemon_threads = True
    allow_reuse_address = True


def main():
    p = argparse.ArgumentParser(description=__doc__.split('\n')[0])
    p.add_argument('--dir', default=os.environ.get('USBHID_DIR') or '/tmp/usbhid', help='folder of HID device nodes')
    p.add_argument('--id', default='0001', help='USB serial string (the plug-in\'s DeviceId)')
    p.add_argument('--serial', default='520-00017', help='serial number the calibrator reports')
    p.add_argument('--modules', type=int, default=2, choices=(1, 2), help='pressure modules (internal, external)')
    p.add_argument('--pressure', type=float, default=50.0, help='pressure at the internal module, kPa')
    p.add_argument('--user-code', default='1111-2222-3333-4444', help='access code of level "user"')
    p.add_argument('--admin-code', default='AAAA-BBBB-CCCC-DDDD', help='access code of level "admin"')
    p.add_argument('--hart', default='', help='pty of the HART slave (hart_sim.py --link)')
    p.add_argument('--verbose', action='store_true', help='log every command to stderr')
    args = p.parse_args()

    calibrator = Calibrator(args)
    server = Server(('127.0.0.1', 0), Handler)
    server.calibrator = calibrator
    os.makedirs(args.dir, exist_ok=True)
    node = os.path.join(args.dir, 'sim520-%s.hid' % args.id)
    calibrator.input_file = os.path.join(args.dir, 'sim520-%s.input' % args.id)
    with open(node + '.tmp', 'w') as f:
        f.write('port=%d\nproduct=%s\nserial=%s\n' % (server.server_address[1], MODEL, args.id))
    os.replace(node + '.tmp', node)

    def stop(*_):
        try:
            os.remove(node)
        except OSError:
            pass
        os._exit(0)

    signal.signal(signal.SIGTERM, stop)
    signal.signal(signal.SIGINT, stop)
    sys.stderr.write('sim520: %s on 127.0.0.1:%d\n' % (node, server.server_address[1]))
    try:
        server.serve_forever()
    finally:
        stop()


if __name__ == '__main__':
    main()
