# Stand-in for the Windows API calls of ELBELOR (shell32, mpr): builds libWin32Api.so and puts it
# next to every ELBELOR.dll in a bin folder, where Mono's dllmap (ELBELOR.dll.config) finds it.
# Sourced by build-and-test.sh; run `. stubs/Win32Api/setup.sh` by hand before the example.
win32api_dir=stubs/Win32Api
gcc -shared -fPIC -O2 -Wall -o "$win32api_dir/libWin32Api.so" "$win32api_dir/win32api.c"
find . -path '*/bin/*' -name ELBELOR.dll -not -path './.git/*' | while read -r elbelor; do
    cp "$win32api_dir/libWin32Api.so" "$(dirname "$elbelor")/"
done
# ELBELOR's component creates WinForms objects: give the tests a display (Xvfb) when there is none.
if [ -z "${DISPLAY:-}" ]; then
    win32api_xvfb=$(mktemp)
    Xvfb -displayfd 3 -nolisten tcp -screen 0 1024x768x24 3>"$win32api_xvfb" >/dev/null 2>&1 &
    STOP_COMMANDS+=("kill $!")
    for _ in $(seq 100); do if [ -s "$win32api_xvfb" ]; then break; fi; sleep 0.1; done
    export DISPLAY=":$(cat "$win32api_xvfb")"
    rm -f "$win32api_xvfb"
fi
