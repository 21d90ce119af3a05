# Points MiviVel at the stand-in server in stubs/ (127.0.0.1:18080) and starts it, with a display
# (Xvfb) when there is none. Sourced by test.sh and start.sh.
STUB_URL=http://127.0.0.1:18080
export MIVIVEL_KIS_REST_URL=$STUB_URL
export MIVIVEL_KIS_WS_URL=ws://127.0.0.1:18080/kisws
export MIVIVEL_MASTER_URL="$STUB_URL/common/master/{0}mst.cod.zip"
export MIVIVEL_TRADING_SERVICE_URL=$STUB_URL
export MIVIVEL_STOCK_SERVICE_URL=$STUB_URL
export MIVIVEL_RELAY_WS_URL=ws://127.0.0.1:18080/relay
export MIVIVEL_TELEGRAM_URL=$STUB_URL
export MONO_IOMAP=all

start_stubs() {
    dotnet build stubs/Stubs.csproj -v q -nologo
    if ! curl -s -o /dev/null "$STUB_URL/stub/state"; then
        dotnet stubs/bin/Debug/net10.0/Stubs.dll > /tmp/mivivel-stubs.log 2>&1 &
        STUB_PID=$!
        for i in $(seq 1 60); do curl -s -o /dev/null "$STUB_URL/stub/state" && break; sleep 0.5; done
    fi
    if [ -z "$DISPLAY" ]; then
        Xvfb :99 -screen 0 1600x1000x24 > /dev/null 2>&1 &
        XVFB_PID=$!
        export DISPLAY=:99
        sleep 1
    fi
    trap 'kill $STUB_PID $XVFB_PID 2>/dev/null || true' EXIT
}
