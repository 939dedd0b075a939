#!/bin/bash
# Test network of namespaces for the Search Tool: namespace stubnet-t (tools, bridge br0 10.213.7.1/24) and one
# namespace per logger stand-in (stubnet-11, -12, ...: eth0 10.213.7.11, .12, ... veth'd onto br0), made inside the
# namespaces only, so no broadcast reaches this machine's own interfaces. Also writes the stand-in for the Windows
# registry key of the tools' card (Mono's file registry, MONO_REGISTRY_PATH) so that br0 shows in the card list.
# Usage: [MODEL=...] net.sh up N | net.sh run CMD... | net.sh down      (root; files and stand-in logs in $NETNS_TMP, default /tmp/stubnet)
R=$(cd "$(dirname "$0")/../.." && pwd); T=${NETNS_TMP:-/tmp/stubnet}; NS=stubnet
case "$1" in
up)
  "$0" down; set -e; mkdir -p "$T"
  ip netns add $NS-t; ip -n $NS-t link set lo up
  ip -n $NS-t link add br0 type bridge; ip -n $NS-t addr add 10.213.7.1/24 dev br0; ip -n $NS-t link set br0 up
  for n in $(seq 11 $((10 + ${2:-2}))); do
    ip netns add $NS-$n; ip -n $NS-$n link set lo up
    ip -n $NS-t link add v$n type veth peer name eth0 netns $NS-$n address 00:0d:e0:00:00:$n
    ip -n $NS-t link set v$n master br0 up
    ip -n $NS-$n addr add 10.213.7.$n/24 dev eth0; ip -n $NS-$n link set eth0 up
    mkdir -p "$T/card$n"
    ip netns exec $NS-$n mono "$R/bin/DeviceStub.exe" "$T/card$n" 10.213.7.$n "${MODEL:-AR-4CH}" "Logger$n" 00:0D:E0:00:00:$n >"$T/stub$n.log" 2>&1 &
    echo $! >"$T/stub$n.pid"
  done
  K="$T/registry/LocalMachine/system/currentcontrolset/control/network/{4d36e972-e325-11ce-bfc1-08002be10318}/br0/connection"
  mkdir -p "$K"
  echo '<values><value name="PnpInstanceID" type="string">PCI\VEN_STUB</value><value name="MediaSubType" type="int">1</value></values>' >"$K/values.xml" ;;
run) shift; exec ip netns exec $NS-t env MONO_REGISTRY_PATH="$T/registry" "$@" ;;
down)
  for p in "$T"/stub*.pid; do [ -f "$p" ] && kill "$(cat "$p")" 2>/dev/null; done
  for n in $(ip netns list | grep -o "^$NS-[0-9t]*"); do ip netns delete "$n"; done
  rm -rf "$T" ;;
*) echo "usage: $0 up N | run CMD... | down" >&2; exit 2 ;;
esac
