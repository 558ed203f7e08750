#!/usr/bin/env python3
"""Stand-in for a Bluegiga BLED112 dongle with an echoing vitals monitor in range.

Opens a pseudo-terminal, links it as /dev/serial/by-id/usb-Bluegiga_Low_Energy_Dongle-if00 (where
ComPortInfo lists serial ports on Linux) and answers the BGAPI commands that BluegigaBLEConnector
sends, as ../shared/bgapi.md lays them out. The monitor advertises while it is not connected; each
frame written to its input (handle 50) comes back as a value on handle 46, padded to 20 bytes.
With the argument --two a second monitor, at another address, is in range. Mono's SerialPort needs
stubs/ptyioctl.c preloaded to open the pseudo-terminal. Runs until SIGTERM or SIGINT, then removes
the link.
"""
import os
import pty
import select
import signal
import struct
import sys
import time
import tty

LINK = "/dev/serial/by-id/usb-Bluegiga_Low_Energy_Dongle-if00"
# Bytes 2-12 of the monitor's advertising data: BluegigaBLEConnector's advertise bytes.
ADVERTISE = bytes.fromhex("4d69646d61726b2d56534d")
SYSTEM, CONNECTION, ATTCLIENT, GAP = 0, 3, 4, 6
TRANSMIT_HANDLE, RECEIVE_HANDLE = 50, 46


class Dongle:
    def __init__(self, master, monitors):
        self.master = master
        self.monitors = monitors          # address -> connection handle, or None while advertising
        self.discovering = False
        self.buffer = b""

    def send(self, event, cls, msg_id, payload=b""):
        header = bytes([(0x80 if event else 0) | (len(payload) >> 8), len(payload) & 0xFF, cls, msg_id])
        os.write(self.master, header + payload)

    def advertise(self):
        for address, handle in self.monitors.items():
            if handle is None:
                data = bytes([len(ADVERTISE) + 1, 0x09]) + ADVERTISE
                self.send(True, GAP, 0, struct.pack("<bB6sBBB", -50, 0, address, 0, 0xFF, len(data)) + data)

    def status(self, address, handle):
        self.send(True, CONNECTION, 0, struct.pack("<BB6sBHHHB", handle, 0x05, address, 0, 0x10, 0x64, 0, 0xFF))

    def command(self, cls, msg_id, p):
        live = {h: a for a, h in self.monitors.items() if h is not None}
        if (cls, msg_id) == (SYSTEM, 0):                    # reset: drop everything, boot again
            self.discovering = False
            self.monitors = dict.fromkeys(self.monitors)
            self.send(True, SYSTEM, 0, struct.pack("<5H2B", 1, 3, 2, 122, 3, 1, 1))
        elif (cls, msg_id) == (SYSTEM, 6):                  # get connections
            self.send(False, SYSTEM, 6, bytes([3]))
            for handle, address in live.items():
                self.status(address, handle)
        elif (cls, msg_id) in ((GAP, 7), (GAP, 2), (GAP, 4)):   # scan parameters, discover, end
            if msg_id != 7:
                self.discovering = msg_id == 2
            self.send(False, GAP, msg_id, struct.pack("<H", 0))
        elif (cls, msg_id) == (GAP, 3):                     # connect direct
            address = p[:6]
            if self.monitors.get(address, 0) is None:
                handle = next(h for h in range(8) if h not in live)
                self.monitors[address] = handle
                self.send(False, GAP, 3, struct.pack("<HB", 0, handle))
                self.status(address, handle)
            else:
                self.send(False, GAP, 3, struct.pack("<HB", 0x0181, 0))
        elif (cls, msg_id) == (ATTCLIENT, 5):               # attribute write
            handle, atthandle, length = struct.unpack("<BHB", p[:4])
            self.send(False, ATTCLIENT, 5, struct.pack("<BH", handle, 0 if handle in live else 0x0186))
            if handle in live:
                self.send(True, ATTCLIENT, 1, struct.pack("<BHH", handle, 0, atthandle))
                if atthandle == TRANSMIT_HANDLE:            # the monitor echoes each frame
                    frame = p[4:4 + length].ljust(20, b"\0")
                    self.send(True, ATTCLIENT, 5, struct.pack("<BHBB", handle, RECEIVE_HANDLE, 1, 20) + frame)
        elif (cls, msg_id) == (CONNECTION, 0):              # disconnect
            handle = p[0]
            self.send(False, CONNECTION, 0, struct.pack("<BH", handle, 0 if handle in live else 0x0186))
            if handle in live:
                self.monitors[live[handle]] = None
                self.send(True, CONNECTION, 4, struct.pack("<BH", handle, 0x0216))

    def receive(self, data):
        self.buffer += data
        while len(self.buffer) >= 4:
            length = ((self.buffer[0] & 0x07) << 8) | self.buffer[1]
            if len(self.buffer) < 4 + length:
                break
            packet, self.buffer = self.buffer[:4 + length], self.buffer[4 + length:]
            self.command(packet[2], packet[3], packet[4:])


def main():
    count = 2 if "--two" in sys.argv[1:] else 1
    monitors = {bytes([0x01 + i, 0x22, 0x33, 0x44, 0x80, 0x07]): None for i in range(count)}
    master, slave = pty.openpty()
    tty.setraw(slave)
    os.makedirs(os.path.dirname(LINK), exist_ok=True)
    if os.path.lexists(LINK):
        os.remove(LINK)
    os.symlink(os.ttyname(slave), LINK)
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    print("dongle on", os.ttyname(slave), "linked as", LINK, flush=True)
    dongle = Dongle(master, monitors)
    try:
        next_scan = time.monotonic()
        while True:
            ready, _, _ = select.select([master], [], [], max(0.0, next_scan - time.monotonic()))
            if ready:
                dongle.receive(os.read(master, 4096))
            if time.monotonic() >= next_scan:
                if dongle.discovering:
                    dongle.advertise()
                next_scan = time.monotonic() + 0.1
    except KeyboardInterrupt:
        pass
    finally:
        os.remove(LINK)


if __name__ == "__main__":
    main()
