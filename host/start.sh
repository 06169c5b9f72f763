#!/usr/bin/env bash
# Starts the game server stand-in on 127.0.0.1:8100 and the host program with the game's server
# URLs pointed at it; the host reads the player's commands from standard input.
cd "$(dirname "$0")/.."
dotnet build host/Host.csproj -v q -nologo >&2 || exit 1
dotnet build stubs/GameServer/GameServer.csproj -v q -nologo >&2 || exit 1
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll 8100 > /tmp/gameserver.log 2>&1 &
server=$!
trap 'kill $server' EXIT
sleep 1
http_proxy=http://127.0.0.1:8100 dotnet host/bin/Debug/net10.0/Host.dll
