#!/usr/bin/env bash
cd "$(dirname "$0")"
dotnet build -nologo -v q && mcs -out:stubs/SoilMate.exe stubs/app.cs || exit 1
python3 -m http.server 8000 -b 127.0.0.1 -d stubs &>/dev/null & trap "kill $!" EXIT
sleep 1
pass=0 fail=0
r() {
  if [ $? = 0 ]
  then pass=$((pass+1)); echo "ok: $1"; else fail=$((fail+1)); echo "FAIL: $1"; echo "$out"; fi
  rm -r "$d"
}
u() {
  d=$(mktemp -d)
  cp bin/Debug/net48/smupdate.exe* "$d"
  [ "$1" ] && echo "$1" > "$d/SoilMate.exe"
  out=$(MONO_IOMAP=all mono "$d/smupdate.exe" 2>&1)
}
t() {
  u "$2"
  b=$(ls "$d" | grep -E '^[0-9a-f-]{36}_SoilMate\.exe$')
  [ "$(cat "$d/$b" 2>/dev/null)" = "$2" ] && cmp -s "$d/SoilMate.exe" stubs/SoilMate.exe && grep -q 'Application started.' <<<"$out"
  r "$1"
}
t 'backs up the old exe, then downloads and launches the new one' old
t 'with no exe to back up, downloads and launches the new one' ''
mv stubs/SoilMate.exe stubs/b.exe
! u old && ! ls "$d" | grep -q _ && [ "$(cat "$d/SoilMate.exe")" = old ]
r 'restores the old exe when the download fails'
mv stubs/b.exe stubs/SoilMate.exe
echo "$pass passed, $fail failed"
[ $fail = 0 ]
