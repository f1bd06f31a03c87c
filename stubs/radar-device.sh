#!/usr/bin/env bash
# 替身：代替接在串口上的雷达物位变送器。构建 stubs/RadarDevice（如需要），用 socat 建一对伪终端
# （两端都 raw,echo=0），程序那端链到 /dev/ttyUSB0（SerialPort 替身的 GetPortNames 列得出），另一端给替身程序；
# 退出（Ctrl-C）时收掉 socat 和链接。
#   stubs/radar-device.sh [--port /dev/ttyUSB1] [--guided] [--level 3.5] [--delay 50] [--quiet]
#   端口也可用环境变量 RADAR_PORT 指定（SerialPort 替身只列 /dev/ttyUSB*、/dev/ttyACM*）；其余选项原样交给替身程序。运行中在标准输入打 "level 4.2" 改物位。
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
port="${RADAR_PORT:-/dev/ttyUSB0}"
args=()
while [ $# -gt 0 ]; do
    case "$1" in
        --port) port="$2"; shift 2 ;;
        *) args+=("$1"); shift ;;
    esac
done

dll="$here/RadarDevice/bin/Release/net10.0/RadarDevice.dll"
if [ ! -f "$dll" ] || [ -n "$(find "$here/RadarDevice" -maxdepth 1 \( -name '*.cs' -o -name '*.csproj' \) -newer "$dll")" ]; then
    echo "building the stand-in ..." >&2
    out="$(dotnet build -c Release --nologo "$here/RadarDevice/RadarDevice.csproj" 2>&1)" || { echo "$out" >&2; exit 1; }
fi

if [ -L "$port" ] && [ ! -e "$port" ]; then rm -f "$port"; fi   # 上次没收干净的死链接
if [ -e "$port" ]; then
    echo "$port exists (a real device, or another stand-in running); choose another with --port or RADAR_PORT" >&2
    exit 1
fi
dir="$(mktemp -d /tmp/radar-device.XXXXXX)"
socat_pid="" dev_pid=""
cleanup() {
    for pid in $dev_pid $socat_pid; do kill "$pid" 2>/dev/null || true; done
    wait 2>/dev/null || true
    if [ -L "$port" ]; then rm -f "$port"; fi
    rm -rf "$dir"
}
trap cleanup EXIT
trap 'exit 130' INT TERM

socat "pty,raw,echo=0,link=$port" "pty,raw,echo=0,link=$dir/device" 2>"$dir/socat.log" &
socat_pid=$!
for _ in $(seq 50); do [ -e "$port" ] && [ -e "$dir/device" ] && break; sleep 0.1; done
if [ ! -e "$dir/device" ]; then cat "$dir/socat.log" >&2; exit 1; fi
echo "program's port: $port" >&2

# 放到后台再 wait，好让 kill 本脚本时陷阱立刻收尾；<&0 让替身仍读得到终端上打的 "level …"
dotnet "$dll" --port "$dir/device" ${args[@]+"${args[@]}"} <&0 &
dev_pid=$!
wait "$dev_pid"
