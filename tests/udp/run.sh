#!/bin/sh
# Runs UDP discovery between two network namespaces made here (a veth pair): the broadcast in one,
# the responding device in the other, so that no datagram leaves the machine. Exits 77 where namespaces are refused.
# $1 Zenmelor.dll, $2 port, $3 MAC of the device
here=$(dirname "$0")
ip netns add pmc_udp_a 2>/dev/null || exit 77
ip netns add pmc_udp_b
trap 'ip netns del pmc_udp_a; ip netns del pmc_udp_b' EXIT
ip link add veth_pmc_a type veth peer name veth_pmc_b
ip link set veth_pmc_a netns pmc_udp_a
ip link set veth_pmc_b netns pmc_udp_b
ip -n pmc_udp_a addr add 10.77.0.1/24 dev veth_pmc_a
ip -n pmc_udp_b addr add 10.77.0.2/24 dev veth_pmc_b
for ns in a b; do ip -n pmc_udp_$ns link set veth_pmc_$ns up; ip -n pmc_udp_$ns link set lo up; done
ip netns exec pmc_udp_b python3 "$here/responder.py" "$2" "$3" &
sleep 0.5
ZENMELOR_DLL="$1" UDP_PORT="$2" ip netns exec pmc_udp_a csharp "$here/broadcast.csx"
wait
