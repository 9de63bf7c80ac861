#!/usr/bin/env bash
# The start: starts the AddContact stand-in on 127.0.0.1, then the game (player/), which reads its
# commands from standard input. The stand-in stops when the game ends.
set -e
cd "$(dirname "$0")"
dotnet build -v q -nologo -clp:ErrorsOnly player >&2
dotnet build -v q -nologo -clp:ErrorsOnly stubs/AddContact >&2
export ADDCONTACT_PORT=${ADDCONTACT_PORT:-5080}
export TRAIL_SIGNUP_URL=${TRAIL_SIGNUP_URL:-http://127.0.0.1:$ADDCONTACT_PORT/fairies/AddContact.php}
log=$(mktemp)
dotnet run --no-build --project stubs/AddContact > >(tee "$log") &
server=$!
trap 'kill $server 2>/dev/null; rm -f "$log"' EXIT
until grep -q listening "$log"; do sleep 0.1; done
dotnet run --no-build --project player
