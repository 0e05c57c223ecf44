#!/usr/bin/env python3
"""Stand-in for the test-signal board "Signals Board" (part 033 Devices.SignalsBoard) on a pseudo-terminal.

UART 57600 8-O-1 (a pty ignores the line settings). Requests are
    0C addr cmd:u16 len:u16 data xor(all previous)
and replies
    8C addr cmd:u16 L:u16 status payload xor(all previous) 00
where L counts the status byte and the payload; the closing 00 is what the driver's reply parser
(DriverUartAnswer) reads as its check byte. Everything is answered from the board's own state:
model, serial number, chip id, dates, checksums, access level (unlock keys), the current and voltage
generators and the measuring modes. Status: 0 ok, 1 unsupported, 2 blocked, 3 bad argument,
5 bad argument count.

Start (the script re-runs itself under socat):
    python3 stubs/SerialSimulators/signals_board_sim.py --link /tmp/signals-board
then set the board's PortName to /tmp/signals-board (LD_PRELOAD=stubs/PtyShim/libptyshim.so for Mono).
Access codes (as typed in the code dialog): --user-key 1111-2222-3333-4444, --admin-key AAAA-BBBB-CCCC-DDDD.
"""
import argparse
import datetime
import hashlib
import os
import select
import struct
import sys
import termios
import time

OK, UNSUPPORTED, BLOCKED, BAD_ARG, BAD_COUNT = 0, 1, 2, 3, 5
NONE, UMEAS, IMEAS, UGEN, IGEN = 0, 1, 2, 3, 4
GUEST, USER, ADMIN = 0, 1, 2

U_MAX, I_MAX = 10.0, 25.0          # generator spans, V and mA (the DAC codes are 16 bit)


def key_value(text):
    return int(text.replace('-', ''), 16)


def date26(when):
    """ASCII "yyyy-MM-dd HH:mm:ss zzz", as the driver writes and reads dates (26 bytes)."""
    off = when.utcoffset() or datetime.timedelta(0)
    minutes = int(off.total_seconds() // 60)
    sign = '+' if minutes >= 0 else '-'
    return ('%s %s%02d:%02d' % (when.strftime('%Y-%m-%d %H:%M:%S'), sign, abs(minutes) // 60, abs(minutes) % 60)).encode('ascii')


class Board:
    def __init__(self, args):
        self.address = args.address
        self.serial = args.serial
        self.keys = {key_value(args.user_key): USER, key_value(args.admin_key): ADMIN}
        self.level = GUEST
        tz = datetime.timezone(datetime.timedelta(hours=3))
        self.programmed = datetime.datetime(2019, 3, 14, 9, 26, 53, tzinfo=tz)
        self.committed = datetime.datetime(2019, 3, 1, 17, 5, 0, tzinfo=tz)
        self.compiled = datetime.datetime(2019, 3, 2, 11, 40, 12, tzinfo=tz)
        self.calibrated = datetime.datetime(2020, 6, 1, 12, 0, 0, tzinfo=tz)
        self.accuracy = 2
        self.version = 0x00010203
        self.firmware = bytes((i * 37 + 11) & 0xFF for i in range(24576))
        self.checksum = sum(self.firmware) & 0xFFFFFFFF
        self.mode = NONE
        self.gen = {UGEN: [0.0, 0, False], IGEN: [0.0, 0, False]}   # value, code, enabled

    def chip_id(self):
        return hashlib.md5(b'signals-board-%d' % self.serial).digest()

    # --- generators ---------------------------------------------------------------------------
    def set_value(self, mode, value):
        span = U_MAX if mode == UGEN else I_MAX
        if not 0.0 <= value <= span:
            return BAD_ARG, b''
        self.mode = mode
        self.gen[mode] = [value, int(round(value / span * 0xFFFF)), True]
        return OK, b''

    def set_code(self, mode, code):
        span = U_MAX if mode == UGEN else I_MAX
        self.mode = mode
        self.gen[mode] = [code / 0xFFFF * span, code, True]
        return OK, b''

    def get_current(self, mode):
        value, code, enabled = self.gen[mode] if self.mode == mode else (0.0, 0, False)
        return OK, struct.pack('<fHB', value, code, 1 if enabled else 0)

    def off(self):
        self.mode = NONE
        for g in self.gen.values():
            g[2] = False
        return OK, b''

    # --- commands -----------------------------------------------------------------------------
    def handle(self, cmd, data):
        info_open = {
            0x0103: lambda: (OK, self.chip_id()),
            0x0104: lambda: (OK, b'Signals Board\0\0\0'),
            0x0105: lambda: (OK, date26(self.programmed)),
            0x0106: lambda: (OK, struct.pack('<II', self.checksum, self.checksum)),
            0x0107: lambda: (OK, struct.pack('<I', self.version)),
            0x0108: lambda: (OK, struct.pack('<I', self.serial)),
            0x010A: lambda: (OK, self.firmware_info()),
            0x0120: lambda: (OK, bytes((self.accuracy,))),
            0x0124: lambda: (OK, date26(self.calibrated)),
        }
        sizes = {0x0101: 8, 0x0109: 4, 0x0121: 1, 0x0125: 26, 0x0301: 1, 0x0401: 1,
                 0x0501: 4, 0x0502: 2, 0x0601: 4, 0x0602: 2}
        if cmd in sizes and len(data) != sizes[cmd]:
            return BAD_COUNT, b''
        if cmd not in sizes and cmd not in (0x0701,) and len(data) != 0:
            return BAD_COUNT, b''
        if cmd in info_open:
            return info_open[cmd]()
        if cmd == 0x0101:
            self.level = self.keys.get(struct.unpack('<Q', data)[0], GUEST)
            return OK, bytes((self.level,))
        if cmd == 0x0102:
            self.level = GUEST
            return OK, b''
        if cmd in (0x0109, 0x0121, 0x0125):
            if self.level < ADMIN:
                return BLOCKED, b''
            if cmd == 0x0109:
                self.serial = struct.unpack('<I', data)[0]
            elif cmd == 0x0121:
                self.accuracy = data[0]
            else:
                try:
                    text = data.decode('ascii')
                    self.calibrated = datetime.datetime.strptime(text[:19], '%Y-%m-%d %H:%M:%S').replace(
                        tzinfo=datetime.datetime.strptime(text[20:].replace(':', ''), '%z').tzinfo)
                except ValueError:
                    return BAD_ARG, b''
            return OK, b''
        if cmd == 0x0201:
            return OK, bytes((self.mode,))
        if cmd == 0x0202:
            return self.off()
        if cmd == 0x0701:
            return OK, struct.pack('<f', 87.5)
        block = cmd & 0xFF00
        if block in (0x0300, 0x0400, 0x0500, 0x0600):
            if self.level < USER:
                return BLOCKED, b''
            meas = UMEAS if block == 0x0300 else IMEAS
            gen = UGEN if block == 0x0500 else IGEN
            sub = cmd & 0xFF
            if block in (0x0300, 0x0400):
                if sub == 0x01:
                    if data[0]:
                        self.off()
                        self.mode = meas
                    elif self.mode == meas:
                        self.mode = NONE
                    return OK, bytes((1 if self.mode == meas else 0,))
                if sub == 0x02:
                    return OK, bytes((1 if self.mode == meas else 0,))
            else:
                if sub == 0x01:
                    return self.set_value(gen, struct.unpack('<f', data)[0])
                if sub == 0x02:
                    return self.set_code(gen, struct.unpack('<H', data)[0])
                if sub == 0x03:
                    return self.get_current(gen)
                if sub == 0x04:
                    return self.off()
        return UNSUPPORTED, b''

    def firmware_info(self):
        out = bytearray(152)
        struct.pack_into('<iI', out, 0, len(self.firmware), self.checksum)
        sha1 = hashlib.sha1(self.firmware).hexdigest().encode('ascii')
        out[12:12 + len(sha1)] = sha1
        out[53:79] = date26(self.committed)
        out[79:105] = date26(self.compiled)
        out[106:122] = self.chip_id()
        out[122:148] = date26(self.programmed)
        return bytes(out)

    def reply(self, cmd, status, payload):
        frame = bytearray((0x8C, self.address)) + struct.pack('<HH', cmd, 1 + len(payload)) + bytes((status,)) + payload
        x = 0
        for b in frame:
            x ^= b
        return bytes(frame) + bytes((x, 0x00))


def clear_parity(fd):
    """A pty keeps PARODD without PARENB after an odd-parity open; clear both so it opens again."""
    try:
        attrs = termios.tcgetattr(fd)
        if attrs[2] & (termios.PARENB | termios.PARODD):
            attrs[2] &= ~(termios.PARENB | termios.PARODD)
            termios.tcsetattr(fd, termios.TCSANOW, attrs)
    except termios.error:
        pass


def take_frame(buf):
    """Returns (frame, rest) for the first whole request in buf, (None, buf) if none is complete."""
    start = buf.find(b'\x0c')
    if start < 0:
        return None, b''
    buf = buf[start:]
    if len(buf) < 7:
        return None, buf
    size = struct.unpack('<H', buf[4:6])[0]
    if size > 512:
        return None, buf[1:]
    if len(buf) < 7 + size:
        return None, buf
    return buf[:7 + size], buf[7 + size:]


def serve(args):
    board = Board(args)
    slave = None
    buf = b''
    last_rx = 0.0
    while True:
        if slave is None and os.path.exists(args.link):
            # Held open so the pty is not hung up when the program closes the port.
            slave = os.open(args.link, os.O_RDWR | os.O_NOCTTY | os.O_NONBLOCK)
        ready, _, _ = select.select([0], [], [], 0.05)
        if not ready:
            if buf and time.monotonic() - last_rx > 0.3:
                buf = b''
            if slave is not None:
                clear_parity(slave)
            continue
        chunk = os.read(0, 512)
        if not chunk:
            return
        buf += chunk
        last_rx = time.monotonic()
        while True:
            frame, buf = take_frame(buf)
            if frame is None:
                break
            x = 0
            for b in frame[:-1]:
                x ^= b
            if x != frame[-1]:
                continue                                  # a corrupted request gets no reply
            addr, cmd = frame[1], struct.unpack('<H', frame[2:4])[0]
            if addr != board.address:
                continue                                  # another board's address on the line
            status, payload = board.handle(cmd, frame[6:-1])
            if args.verbose:
                sys.stderr.write('cmd %04X data %s -> status %d payload %d B\n' % (cmd, frame[6:-1].hex(), status, len(payload)))
            os.write(1, board.reply(cmd, status, payload))


def main():
    p = argparse.ArgumentParser(description=__doc__.split('\n')[0])
    p.add_argument('--link', default='/tmp/signals-board', help='path of the pty the program opens')
    p.add_argument('--address', type=int, default=0, help='board address 0..15')
    p.add_argument('--serial', type=int, default=1207, help='serial number')
    p.add_argument('--user-key', default='1111-2222-3333-4444', help='access code giving the User level')
    p.add_argument('--admin-key', default='AAAA-BBBB-CCCC-DDDD', help='access code giving the Admin level')
    p.add_argument('--verbose', action='store_true')
    p.add_argument('--stdio', action='store_true', help='(internal) serve on stdin/stdout under socat')
    args = p.parse_args()
    if args.stdio:
        serve(args)
        return
    me = os.path.abspath(__file__)
    child = '%s %s --stdio --link %s --address %d --serial %d --user-key %s --admin-key %s%s' % (
        sys.executable, me, args.link, args.address, args.serial, args.user_key, args.admin_key,
        ' --verbose' if args.verbose else '')
    os.execvp('socat', ['socat', 'PTY,link=%s,rawer' % args.link, 'EXEC:%s' % child])


if __name__ == '__main__':
    main()
