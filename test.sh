#!/usr/bin/env bash
# Builds DumpSetup, runs it under Mono against a registry in a temporary folder and checks what it writes.
dotnet build src/DumpSetup -v q -nologo || exit 1
exe=$PWD/src/DumpSetup/bin/Debug/net48/DumpSetup.exe t=$(mktemp -d) passed=0 failed=0
trap 'rm -rf "$t"' EXIT
check() { # file, text it must hold
  if tr '\n' ' ' <"$1" | grep -qF -- "$2"; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $1 lacks $2"; fi
}
run() { # folder, DumpCount that LocalDumps holds before, if any
  w=$t/$1 key="$w/registry/LocalMachine/software/microsoft/windows/windows error reporting"
  dumps=$key/localdumps && mkdir -p "$key"
  [ -z "$2" ] || { mkdir "$dumps" && echo "<values><value name=\"DumpCount\" type=\"int\">$2</value></values>" >"$dumps/values.xml"; }
  (cd "$w" && echo | MONO_REGISTRY_PATH=$w/registry mono "$exe"; echo "exit $?") >"$t/$1.out"
}
run fresh
check "$t/fresh.out" "stored in $w/dumps."
check "$t/fresh.out" "exit 0"
check "$dumps/pol.exe/values.xml" 'name="DumpCount" type="int">4<'
check "$dumps/pol.exe/values.xml" 'name="DumpType" type="int">1<'
check "$dumps/pol.exe/values.xml" "name=\"DumpFolder\" type=\"string\">$w/dumps<"
check "$dumps/values.xml" 'name="DumpCount" type="int">0<'
run kept 7
check "$dumps/values.xml" 'name="DumpCount" type="int">7<'
echo "$passed passed, $failed failed"
[ "$failed" = 0 ]
