# Stand-in for the accounting's e-banking COM server: compiled with Mono's mcs against
# WinLohnBrowser.exe (Roslyn does not let a class implement the exe's embedded interop interface)
# and put next to WinLohnBrowser.exe and its tests, where Interaction.CreateObject finds it by ProgId.
mcs -nologo -target:library -out:stubs/FibuSDK/FibuSDK.dll -r:014_WinLohnBrowser/bin/Debug/WinLohnBrowser.exe stubs/FibuSDK/EBankingServer.cs
for d in 014_WinLohnBrowser/bin/Debug tests/WinLohnBrowser.Tests/bin/Debug; do
    if [ -d "$d" ]; then cp stubs/FibuSDK/FibuSDK.dll "$d/"; fi
done
