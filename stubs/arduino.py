#!/usr/bin/env python3
"""Stand-in for the Arduino and its muscle (EMG) sensor.

Opens a pseudo-terminal, links COM6 in the current folder to it, and sends the current voltage as
a text line ("1.50") about every 10 ms. Each line typed on standard input (0.3 at rest, 1.5 flexed)
becomes the current voltage; the first argument, if given, is the voltage at start. Only the newest
reading is left unread on the port. The link is removed when standard input ends or on a signal.

Usage (in the folder the game runs from): python3 stubs/arduino.py [VOLTAGE]
"""
import os
import pty
import signal
import sys
import termios
import threading
import time
import tty

LINK = "COM6"
voltage = float(sys.argv[1]) if len(sys.argv) > 1 else 0.0


def send(master, slave):
    while True:
        # Readings the game has not taken yet are dropped, so it always reads what the muscle does now.
        termios.tcflush(slave, termios.TCIFLUSH)
        os.write(master, b"%.2f\n" % voltage)
        time.sleep(0.01)


def main():
    global voltage
    master, slave = pty.openpty()
    tty.setraw(slave)
    if os.path.lexists(LINK):
        os.remove(LINK)
    os.symlink(os.ttyname(slave), LINK)
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    threading.Thread(target=send, args=(master, slave), daemon=True).start()
    print(f"{LINK} -> {os.ttyname(slave)}, sending {voltage:.2f} V", flush=True)
    try:
        for line in sys.stdin:
            try:
                voltage = float(line)
                print(f"sending {voltage:.2f} V", flush=True)
            except ValueError:
                print("type a voltage, such as 0.3 or 1.5", flush=True)
    except KeyboardInterrupt:
        pass
    finally:
        os.remove(LINK)


if __name__ == "__main__":
    main()
