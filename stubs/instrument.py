#!/usr/bin/env python3
"""Stand-in for the rebar scanner on its USB serial line (a CH340 adapter).

Listens on 127.0.0.1 on a free port and lists itself as "USB-SERIAL CH340 (127.0.0.1:PORT)" in
$WMI_STUB_DIR/Win32_PnPEntity.txt, where the WMI stand-in (stubs/Management.cs) finds it and the
serial port stand-in (stubs/SerialPort.cs) connects to it. It prints each command it receives, the
"time" command as the date and time it carries, and answers "data" with the bytes of the file
named on its command line. On exit it takes its line out of the listing again.

    WMI_STUB_DIR=/tmp/wmi python3 stubs/instrument.py example/frames.bin
"""
import datetime
import os
import signal
import socket
import struct
import sys


def serve(connection, reply):
    buffer = b''
    while True:
        data = connection.recv(4096)
        if not data:
            return
        buffer += data
        while True:
            if buffer.startswith(b'time'):
                # "time", four bytes of seconds since 1970 (little-endian), CR LF.
                if len(buffer) < 10:
                    break
                seconds = struct.unpack('<I', buffer[4:8])[0]
                print('time', datetime.datetime.fromtimestamp(seconds), flush=True)
                buffer = buffer[10:]
            elif b'\r\n' in buffer:
                command, buffer = buffer.split(b'\r\n', 1)
                print(command.decode('ascii', 'replace'), flush=True)
                if command == b'data':
                    connection.sendall(reply)
            else:
                break


def main():
    with open(sys.argv[1], 'rb') as f:
        reply = f.read()
    server = socket.socket()
    server.bind(('127.0.0.1', 0))
    server.listen(1)
    entry = 'USB-SERIAL CH340 (127.0.0.1:%d)' % server.getsockname()[1]
    os.makedirs(os.environ['WMI_STUB_DIR'], exist_ok=True)
    listing = os.path.join(os.environ['WMI_STUB_DIR'], 'Win32_PnPEntity.txt')
    with open(listing, 'a') as f:
        f.write(entry + '\n')
    print(entry, flush=True)
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    try:
        while True:
            connection, _ = server.accept()
            with connection:
                serve(connection, reply)
    except KeyboardInterrupt:
        pass
    finally:
        with open(listing) as f:
            lines = [line for line in f if line.strip() != entry]
        with open(listing, 'w') as f:
            f.writelines(lines)


if __name__ == '__main__':
    main()
