# Stand-in for the c-tree engine: builds libCTreeISAM.so (next to WinLohnBrowser.exe and the tests)
# and writes the demo client folder with the demo generator. Sourced by build-and-test.sh.
ctree_dir=stubs/CTreeISAM
gcc -shared -fPIC -O2 -Wall -o "$ctree_dir/libCTreeISAM.so" "$ctree_dir/ctreeisam.c"
for d in 014_WinLohnBrowser/bin/Debug tests/WinLohnBrowser.Tests/bin/Debug "$ctree_dir/DemoClient/bin/Debug"; do
    if [ -d "$d" ]; then cp "$ctree_dir/libCTreeISAM.so" "$d/"; fi
done
export LD_LIBRARY_PATH="$PWD/$ctree_dir${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
mono "$ctree_dir/DemoClient/bin/Debug/CTreeDemoClient.exe" "$ctree_dir/demo"
# The tests open the payroll's WinForms window: give them a display (Xvfb) when there is none.
if [ -z "${DISPLAY:-}" ]; then
    xvfb_file=$(mktemp)
    Xvfb -displayfd 3 -nolisten tcp -screen 0 1024x768x24 3>"$xvfb_file" >/dev/null 2>&1 &
    xvfb_pid=$!
    STOP_COMMANDS+=("kill $xvfb_pid")
    for _ in $(seq 100); do if [ -s "$xvfb_file" ]; then break; fi; sleep 0.1; done
    export DISPLAY=":$(cat "$xvfb_file")"
    rm -f "$xvfb_file"
fi
