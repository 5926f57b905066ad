export LD_LIBRARY_PATH := $(CURDIR)
export HALCONEXTENSIONS ?= libbeep.so:libbeepxl.so
export BEEP_DEVICE ?= $(CURDIR)/beep.pcm

lib%.so: src/beep.c
	cc -shared -fPIC -o $@ $<

test: libbeep.so libbeepxl.so
	dotnet test tests
	HALCONEXTENSIONS= dotnet run --project example -- 880 250 2>&1 | grep 'HOperatorException: HALCON error 2205'

run: libbeep.so libbeepxl.so
	dotnet run --project example -- $(ARGS)
