#!/bin/sh
# Builds libsolrarix-winapi.so, the Linux stand-in for the gdi32/user32 calls of AddUnitToLessonPlan
# (see winapi.c), into the folder given (default: this folder). SolraRix.exe.config maps gdi32.dll
# and user32.dll to it, and Mono finds it beside SolraRix.exe. Needs gcc.
set -e
here=$(cd "$(dirname "$0")" && pwd)
out=${1:-$here}
mkdir -p "$out"
${CC:-gcc} -shared -fPIC -O2 -Wall -Wextra -o "$out/libsolrarix-winapi.so" "$here/winapi.c"
