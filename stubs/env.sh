# Wires in the stand-ins for what Windows provides and Mono lacks. Source it: `. stubs/env.sh`.
# Builds them when a source is newer than its output (into stubs/out/, git-ignored) and exports:
#   MONO_IOMAP=all; MONO_PATH (System.Management); LD_PRELOAD (kernel32) and LD_LIBRARY_PATH
#   (wininet, Shlwapi, mpr, shell32, user32, kernel32) for the native library; PATH (cmd.exe,
#   Shutdown.exe, wpeutil.exe, powercfg.exe); DPK_STATE (the stand-ins' state folder).
# dpk_prepare_folder DIR readies the program's folder (its working folder) for a start.
DPK_STUBS=$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)
DPK_OUT=$DPK_STUBS/out
mkdir -p "$DPK_OUT/bin" "$DPK_OUT/lib"

# _stale OUTPUT DIR: OUTPUT is missing or older than a source in DIR
_stale() { [ ! -e "$1" ] || [ -n "$(find "$2" \( -name '*.cs' -o -name '*.csproj' -o -name '*.c' \) -newer "$1")" ]; }
# _add VAR VALUE: puts VALUE first in the list VAR once
_add() { case ":${!1-}:" in *":$2:"*) ;; *) export "$1=$2${!1:+:${!1}}" ;; esac; }

if _stale "$DPK_OUT/lib/libwinapi.so" "$DPK_STUBS/native"; then
  gcc -O2 -shared -fPIC -o "$DPK_OUT/lib/libwinapi.so" "$DPK_STUBS/native/winapi.c"
  # the names Mono probes for each DLL: kernel32 (without .dll), wininet.dll, Shlwapi.dll, ...
  for n in kernel32 wininet Shlwapi mpr shell32 user32; do ln -sf libwinapi.so "$DPK_OUT/lib/lib$n.so"; done
fi
if _stale "$DPK_OUT/bin/cmd.exe" "$DPK_STUBS/WindowsCommands"; then
  dotnet build "$DPK_STUBS/WindowsCommands" -nologo -v q
  for n in cmd.exe Shutdown.exe wpeutil.exe powercfg.exe; do
    cp "$DPK_STUBS/WindowsCommands/bin/Debug/net48/cmd.exe" "$DPK_OUT/bin/$n" && chmod +x "$DPK_OUT/bin/$n"
  done
fi
_stale "$DPK_STUBS/System.Management/bin/Debug/net48/System.Management.dll" "$DPK_STUBS/System.Management" &&
  dotnet build "$DPK_STUBS/System.Management" -nologo -v q

export MONO_IOMAP=all
export DPK_STATE=${DPK_STATE:-$DPK_OUT/state}
mkdir -p "$DPK_STATE"
_add MONO_PATH "$DPK_STUBS/System.Management/bin/Debug/net48"
_add LD_PRELOAD "$DPK_OUT/lib/libwinapi.so"
_add LD_LIBRARY_PATH "$DPK_OUT/lib"
_add PATH "$DPK_OUT/bin"

# The firmware and vendor tools (stubs/FirmwareTools, built by the program's own build): `wmic`
# on PATH, and the firmware folder, with a board serial number at first.
_add PATH "$DPK_STUBS/FirmwareTools/bin"
export DPK_FIRMWARE=${DPK_FIRMWARE:-$DPK_OUT/firmware}
mkdir -p "$DPK_FIRMWARE"
[ -e "$DPK_FIRMWARE/serial" ] || echo SN0001 > "$DPK_FIRMWARE/serial"

# dpk_prepare_folder DIR: Utils.GetOSVersion looks for the literal file name
# "C:\Windows\System32\cmd.exe" in the working folder, and FileVersionInfo first checks its mapped
# form C:/Windows/System32/cmd.exe. Main.REPORT_LOG_FILE is created at the mapped path
# X:/windows/temp/report.log but looked up and deleted under its literal name
# "X:\windows\temp\report.log": the mapped path is a link to the literal one.
dpk_prepare_folder() {
  (cd "$1" && cp "$DPK_OUT/bin/cmd.exe" 'C:\Windows\System32\cmd.exe' &&
    mkdir -p C:/Windows/System32 X:/windows/temp &&
    ln -sfn '../../../C:\Windows\System32\cmd.exe' C:/Windows/System32/cmd.exe &&
    ln -sfn '../../../X:\windows\temp\report.log' X:/windows/temp/report.log)
}
