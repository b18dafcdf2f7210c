#!/bin/bash
# Starts the game: brings up stubs/Server (time server and asset-bundle CDN stand-in) on this
# machine, runs the player with the host mapping pointing at it, and stops the server afterwards.
cd "$(dirname "$0")"
export SERVER_PORT=${SERVER_PORT:-8765}
export GAME_HOST_MAP=${GAME_HOST_MAP:-cdn.example=127.0.0.1:$SERVER_PORT,time-service.example=127.0.0.1:$SERVER_PORT}
export GAME_DATA_DIR=${GAME_DATA_DIR:-$PWD/.gamedata}
dotnet build stubs/Server/Server.csproj -nologo -v q >/dev/null || exit 1
dotnet build player/Player.csproj -nologo -v q >/dev/null || exit 1
if [ "$NO_SERVER" != 1 ]; then
	mkdir -p "$GAME_DATA_DIR"; dotnet stubs/Server/bin/Debug/net10.0/Server.dll >"$GAME_DATA_DIR/server.log" 2>&1 &
	server=$!
	trap 'kill $server 2>/dev/null' EXIT
fi
dotnet player/bin/Debug/net10.0/Player.dll
