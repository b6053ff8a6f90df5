#!/usr/bin/env bash
# 启动前台（收银）：缺的软件装上，库不存在时建库，编译，运行（没有显示时在 xvfb-run 下）
set -euo pipefail
cd "$(dirname "$0")"

bash .ci/install

bash sql/setup.sh
dotnet build pos/Pos.csproj -v q -nologo
if [ -z "${DISPLAY:-}" ]; then
    exec xvfb-run -a -s "-screen 0 1366x768x24" mono pos/bin/Debug/net48/TorteRiaPos.exe
fi
exec mono pos/bin/Debug/net48/TorteRiaPos.exe
