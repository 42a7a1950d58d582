#!/usr/bin/env bash
# Builds the solution, starts the game server stand-in on a free loopback port (from $PORT, else 5080 on),
# then runs the example with every web request sent to it (http_proxy); commands come from stdin.
# The server's request log goes to stderr; the server stops when the game ends.
set -e
cd "$(dirname "$0")"
BUILD=$(dotnet build TankGame.slnx -nologo -v q 2>&1) || { echo "$BUILD" >&2; exit 1; }

PORT=${PORT:-5080}
while (exec 3<>"/dev/tcp/127.0.0.1/$PORT") 2>/dev/null; do PORT=$((PORT + 1)); done
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll "$PORT" >&2 &
SERVER=$!
trap 'kill "$SERVER" 2>/dev/null || true' EXIT
trap 'exit 130' INT TERM
until (exec 3<>"/dev/tcp/127.0.0.1/$PORT") 2>/dev/null; do
	kill -0 "$SERVER" 2>/dev/null || { echo "game server did not start" >&2; exit 1; }
	sleep 0.2
done

http_proxy=http://127.0.0.1:$PORT dotnet run --project example --no-build
