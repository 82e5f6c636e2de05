/* Stand-in for the gdi32.dll entry point the project calls and libgdiplus lacks (libgdi32.so):
 * CreateCompatibleBitmap gives a blank bitmap of the asked size that Image.FromHbitmap can read. */
#include "hbitmap.h"

void *CreateCompatibleBitmap(void *hdc, int width, int height) { return blank_hbitmap(width, height, 0xFF000000); }
