/*
 * Stand-in for Windows' USER32.DLL under Mono (mapped in Configuration's App.config).
 * No other window of the program is ever found, and focus is always granted.
 */
#include <stddef.h>

void *FindWindow(const void *lpClassName, const void *lpWindowName)
{
	return NULL;
}

int SetForegroundWindow(void *hWnd)
{
	return 1;
}
