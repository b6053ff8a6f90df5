#!/usr/bin/env bash
# 启动后台：缺的软件装上，库不存在时建库，编译，运行（没有显示时在 xvfb-run 下）
set -euo pipefail
cd "$(dirname "$0")"

bash .ci/install

bash sql/setup.sh
dotnet build TorteRia.csproj -v q -nologo
if [ -z "${DISPLAY:-}" ]; then
    exec xvfb-run -a mono bin/Debug/net48/TorteRia.exe
fi
exec mono bin/Debug/net48/TorteRia.exe
