# A device on the test's other network namespace: answers the find request 00 00 00 F6 with a 30-byte reply carrying its MAC.
import socket, sys
s = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
s.bind(("", int(sys.argv[1])))
s.settimeout(10)
data, sender = s.recvfrom(64)
if data == b"\x00\x00\x00\xf6":
    s.sendto(b"\x00\x00\x00\xf7" + bytes(20) + bytes.fromhex(sys.argv[2].replace("-", "")), sender)
