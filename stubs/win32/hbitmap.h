/* Stand-in for the GDI bitmap handles that the engine and gdi32 hand to Image.FromHbitmap.
 * Under Mono an HBITMAP is a libgdiplus bitmap (FromHbitmap clones it), so a blank one is made
 * here through libgdiplus, loaded at run time; GdipDisposeImage releases it. */
#include <dlfcn.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

static inline void *gdip_sym(const char *name)
{
	static void *lib;
	if (!lib)
		lib = dlopen("libgdiplus.so.0", RTLD_LAZY);
	return lib ? dlsym(lib, name) : NULL;
}

/* A w x h 32-bit ARGB bitmap whose every pixel is argb, as a handle; NULL when libgdiplus fails. */
static inline void *blank_hbitmap(int w, int h, uint32_t argb)
{
	int (*scan0)(int, int, int, int, void *, void **) = gdip_sym("GdipCreateBitmapFromScan0");
	int (*tohbm)(void *, void **, uint32_t) = gdip_sym("GdipCreateHBITMAPFromBitmap");
	int (*startup)(uintptr_t *, const void *, void *) = gdip_sym("GdiplusStartup");
	int (*dispose)(void *) = gdip_sym("GdipDisposeImage");
	struct { uint32_t version; void *callback; int nothread, noext; } in = { 1, NULL, 0, 0 };
	uintptr_t token;
	void *bmp = NULL, *hbm = NULL;
	uint32_t *px;
	int i, st;

	if (!scan0 || !tohbm || !startup || !dispose || w <= 0 || h <= 0)
		return NULL;
	px = malloc((size_t)w * h * 4);
	if (!px)
		return NULL;
	for (i = 0; i < w * h; i++)
		px[i] = argb;
	st = scan0(w, h, w * 4, 0x26200A /* PixelFormat32bppARGB */, px, &bmp);
	if (st == 18 /* GdiplusNotInitialized */ && startup(&token, &in, NULL) == 0)
		st = scan0(w, h, w * 4, 0x26200A, px, &bmp);
	if (st == 0) {
		tohbm(bmp, &hbm, 0); /* a deep copy, so the pixel buffer can go */
		dispose(bmp);
	}
	free(px);
	return hbm;
}

static inline void free_hbitmap(void *hbm)
{
	int (*dispose)(void *) = gdip_sym("GdipDisposeImage");
	if (hbm && dispose)
		dispose(hbm);
}
