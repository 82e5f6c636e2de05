/* Stand-in for the user32.dll entry points the project calls (libuser32.so). Windows here belong
 * to Mono's own Windows Forms, which this library cannot reach: messages sent or posted to them go
 * nowhere, and each call gives the value a caller sees when nothing went wrong. */
#include <stdint.h>

static void *focus;

short GetKeyState(int key) { return 0; } /* no key is held down */
void *SetFocus(void *hwnd) { void *previous = focus; focus = hwnd; return previous; }
intptr_t SendMessage(void *hwnd, int msg, intptr_t wparam, intptr_t lparam) { return 0; }
intptr_t PostMessage(void *hwnd, int msg, intptr_t wparam, intptr_t lparam) { return 1; }
void *GetDC(void *hwnd) { return (char *)hwnd + 1; } /* a screen DC (hwnd 0) is 1 */
int ReleaseDC(void *hwnd, void *hdc) { return 1; }
