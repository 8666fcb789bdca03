# `make test` builds the stand-ins in stubs/, the library, the example and the tests, then runs the
# tests under Mono in Xvfb; `make run` starts the example against the stand-in provider.
export MONO_IOMAP = all
export LD_LIBRARY_PATH := $(CURDIR)/stubs/bin
export PATH := $(CURDIR)/stubs:$(PATH)

build:
	mkdir -p stubs/bin
	gcc -Wall -shared -fPIC -o stubs/bin/libkernel32.so stubs/kernel32.c -ldl
	gcc -Wall -shared -fPIC -o stubs/bin/libsccstub.so stubs/sccstub.c
	chmod +x stubs/explorer.exe
	dotnet build example/Example.csproj
	dotnet build tests/Tests.csproj

test: build
	xvfb-run -a mono $$(dotnet nuget locals global-packages --list | sed 's/^[^ ]* //')xunit.runner.console/2.9.3/tools/net48/xunit.console.exe tests/bin/Debug/net48/Tests.dll

run: build
	mono example/bin/Debug/net48/Example.exe $(CURDIR)/stubs/bin/libsccstub.so
