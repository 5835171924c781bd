/* Stand-in for the Windows Kernel32 performance counter calls that StopwatchManager makes:
   QueryPerformanceCounter and QueryPerformanceFrequency over the monotonic clock, counted in
   nanoseconds. Built into libKernel32.dll.so by stubs/Kernel32/Kernel32.csproj. */
#include <stdint.h>
#include <time.h>

int QueryPerformanceCounter(uint64_t *count)
{
	struct timespec t;
	if (clock_gettime(CLOCK_MONOTONIC, &t) != 0) return 0;
	*count = (uint64_t)t.tv_sec * 1000000000ull + (uint64_t)t.tv_nsec;
	return 1;
}

int QueryPerformanceFrequency(uint64_t *frequency)
{
	*frequency = 1000000000ull;
	return 1;
}
