/* Stand-in for Windows' user32.dll on a non-Windows build: each call prints itself and its
   arguments to stderr and reports success, as there is no native window to act on. */
#include <stdint.h>
#include <stdio.h>

int ShowWindow(intptr_t hWnd, int nCmdShow)
{
    fprintf(stderr, "user32 stand-in: ShowWindow(0x%lx, %d)\n", (long)hWnd, nCmdShow);
    return 1;
}

int SetForegroundWindow(intptr_t hWnd)
{
    fprintf(stderr, "user32 stand-in: SetForegroundWindow(0x%lx)\n", (long)hWnd);
    return 1;
}
