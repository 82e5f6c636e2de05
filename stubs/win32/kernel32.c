/* Stand-in for the kernel32.dll entry point the project calls (libkernel32.so). */
#define _GNU_SOURCE
#include <sys/syscall.h>
#include <unistd.h>

unsigned int GetCurrentThreadId(void) { return (unsigned int)syscall(SYS_gettid); }
