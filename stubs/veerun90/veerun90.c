/* Stand-in for the native engine veerun90.dll, built as libveerun90.so beside the programs, where
 * Mono finds it for DllImport("veerun90.dll").  It keeps a small program in memory, read from a
 * program file in the plain line format below; every getter answers from that program, every
 * setter changes it.  It draws nothing, opens no dialogs and never calls back into managed code:
 * calls whose only work is drawing, showing native windows, or handing data to a managed window by
 * calling it are listed at the end and do nothing.
 * The licence check (veeCheckLicensing) always refuses.
 *
 * PROGRAM FILE
 * Plain text, one record per line, words separated by blanks; empty lines and lines starting with
 * '#' are skipped, unknown records are skipped with a warning on stderr.  "Rest" is the rest of
 * the line, blanks included.  Object ids are whole numbers; the records that name an Id refer to
 * an object, user object or XY display given earlier in the same file.
 *
 *   main [Title...]                   Main becomes the current context (its title: Main).
 *   userfunction Name [private] [secured] [panel] [thread] [eventhandler]
 *                                     a user function of the current library (the program's own
 *                                     unless a 'library userfunctions' line came before); it
 *                                     becomes the current context.
 *   userobject Id Title...            a user object in the current context; it becomes the
 *                                     current context until its 'end'.
 *   end                               back to the context that holds the current user object.
 *   object Id Type Title...           an object of the current context; Type is one word
 *                                     (Formula, Call, AlphaNumeric, ...; an underscore stands for a
 *                                     blank: Get_Variable).  A Call object calls the user function
 *                                     its title names: running and stepping enter it.
 *   place Id X Y [Width Height]       where object Id lies in its window; unless given, objects
 *                                     are laid out five in a row, 100 by 50.
 *   color Id Index                    object Id's background colour (a standard colour, below);
 *                                     unless given, the colour coding of its type, else Light Gray.
 *   flags Id word...                  private, secured, panel, thread or eventhandler on object Id.
 *   text Id Line...                   adds a line to object Id's text (formula, transactions).
 *   terminal Id|. in|out Name [Value...]
 *                                     a terminal of object Id, or with '.' of the current context.
 *   description Text...               the current context's description.
 *   local Name Type [Value...]        a variable declared in the current context.
 *   global Name Type [Value...]       a declared global variable.
 *   setglobal Name Type [Value...]    a global that the program sets without declaring it.
 *   library userfunctions|compiled|remote Name File...
 *                                     an imported library; the 'userfunction', 'function' and
 *                                     'libvar' records after it belong to it.
 *   library local                     back to the program's own user functions.
 *   function Name [Params...]         a function of the current compiled or remote library, the
 *                                     parameters as written between its brackets ("a, b").
 *   libvar Name Type [Value...]       a variable declared in the current imported library.
 *   breakpoint Id [off]               a breakpoint on object Id, active unless 'off'.
 *   condition Id Expression...        break only when it holds: Name, or Name op Value with op
 *                                     one of == != < > <= >=; a name is a terminal of the object,
 *                                     a local of its contexts, a library variable or a global.
 *   hitcount Id Kind Count            Kind 0 always, 1 equal to, 2 multiple of, 3 at least Count.
 *   message Id Text...                printed on stdout when the breakpoint is hit.
 *   continue Id                       goes on running after printing the message.
 *   watch Name...                     an entry of the watch window.
 *   xydisplay Id Scales polar|cartesian        object Id is an XY display.
 *   trace Id Name [Scale Color LineType PointType]   a trace of XY display Id.
 *   reference Name Clsid File...      an ActiveX automation reference of the program.
 *   assembly File...                  a .NET assembly the program references.
 *   instrument Name Address...        an instrument of the program's own (embedded) I/O
 *                                     configuration, with its VISA address
 *                                     (GPIB0::7::INSTR, TCPIP0::192.168.1.5::inst0::INSTR).
 *   compat N                          execution mode number (slnGetCompatMode), 6 unless given.
 *   geometry Width Height             client size of the run-only window.
 *
 * Example: stubs/veerun90/example.prog.  workspaceMerge adds a file's Main objects to the active
 * context and its user functions, globals and libraries to the program; workspaceMergeLibrary
 * takes only its user functions.  The "createObject:" message (ocmsg...) takes records in the
 * same format (Id 0 means the next free id) and adds them to the receiving context.  The "save:"
 * and "saveAs:" messages write the program back in this format.
 *
 * MENU MESSAGES (ocmsg...)
 * A selector's receiver is the active window's view when the selector is understood and has
 * something to act on (a selection, something to undo or redo, a clipboard), and the program is
 * not running or paused for the ones that change it; otherwise there is none (NULL).
 *   new: open: File  merge: File  getDevicesFrom: File  save:  saveAs: File  (without a file the
 *       file dialog picks none)   undo: redo: (the changes made through these messages, object
 *       creation and the Properties window, 16 deep)   cut: copy: paste: (the selected objects of
 *       the active window)   addToPanel:  toggleBreakpoint:  alignLeft: alignRight: alignTop:
 *       alignBottom: (to the outermost) alignHorizontalCenter: alignVerticalCenter: (to the first)
 *       pause:  home: (scrolls to the origin)  find: (the search starts in the active window)
 *       showExecutionFlow: showDataFlow: (toggled)  activateWindow: Name (the window's full name)
 *       createObject: Records  createObjectByName: Type  createEvo: Class Assembly (an "Evo" object
 *       holding both as its text)  createProcess: Command (starts that program)  exit: (stops the
 *       program; the application closes its window)  printScreen: help: about: (only draw).
 *   Checks (...ReturningBool): notRunning, running, mergeAllowed (not running and a window is
 *       open), neverVisible (false).
 *
 * PROPERTIES (prop...)
 * The record VeeProperty.cs declares: { intptr_t handle; int type; int filterBits; } where the
 * handle is 0x07000000 plus the row below plus 1, the type is a VeePropertyType number and the
 * filter bits tell the views it is shown in (1 detail, 2 panel; the carrier call hands out 2 in
 * panel view, else 1).  Rows: Title, Type, Id, Description, Text, Private, Location, Size, Show On
 * Panel, Background Color, Breakpoint, Hit Count (Always, Equal To, Multiple Of, At Least), Hit
 * Count Value, Traces (an XY display's: the display, and its type as the help link); each is
 * browsable for the kinds of node it belongs to and read-only while the program runs or is
 * paused, inside a secured context or an imported library (Type and Id always).
 *
 * INSTRUMENT MANAGER
 * The tree item data of an instrument is its handle; selecting it (focus 3) makes it the one whose
 * address instrumentManager_GetSelectDeviceAddress gives, that DeleteInstrument deletes and that
 * CreateDevice (3 Direct I/O, 4 VXIplug&play, 5 Panel Driver, 6 IVI-COM, 7 Component Driver,
 * 8 NI-DAQ) makes an object for in the active window; Add makes "newInstrument"; reloading takes
 * the program file's instrument records again.
 *
 * .NET EVENTS
 * The handler of event E of object O is the user function flagged eventhandler named Title_E
 * (O's title); calling it puts the event's arguments (VARIANTs) on its input terminals in order,
 * runs it to its end and returns its first output terminal as a number, True/False or string.
 *
 * HANDLES
 * Handles are small numbers, not addresses, so they survive a round trip through int: 0x01000000
 * plus the node index for objects, contexts, libraries, functions and traces, 0x02000000 plus it
 * for the same node's carrier (window), 0x03000000 plus it for a context's client view, and
 * 0x04000000 + kind << 20 + argument for collections, which are worked out when read and need no
 * freeing.  Node, carrier and view handles are accepted alike wherever an object is expected.
 *
 * NUMBERS SHARED WITH THE MANAGED SIDE
 *   library kinds (rootCtxGetLibrariesOfType) and device kinds (appCreateDevice), VeeConstants:
 *     def_USER_FUNC_LOCAL 1, def_USER_FUNC_EXTERNAL 2, def_USER_FUNC_RPC 3, def_USER_FUNC_DLL 4,
 *     def_FUNC_BUILT_IN 5, def_GET_VARIABLE 6, def_SET_VARIABLE 7, def_OPERATOR 8,
 *     def_IF_THEN_ELSE 9.
 *   watch windows (windowType): 0 watch entries, 1 globals, 2 locals, 3 terminals.
 *   flavor (veerunApplyFlavor): 2 is the run-only player, which has no debugging.
 *   server mode (callserverGetServerMode): 0 none, 1 -automation, 2 -callserver.
 *   standard colours (prop..., xyTrace...), first index 0: 0 Black, 1 White, 2 Red, 3 Green, 4 Blue,
 *     5 Yellow, 6 Cyan, 7 Magenta, 8 Gray, 9 Light Gray, 10 Dark Gray, 11 Orange, 12 Brown,
 *     13 Pink, 14 Purple, 15 Navy.
 *   execution mode (compat): ActiveX is enabled from 2 (VEE 5), .NET from 3 (VEE 6 and 7).
 *
 * RUNNING
 * dbgRun starts at Main's first object; workspaceOnIdle then runs one object per call, entering
 * user objects and the user functions that Call objects name, and pauses before an object whose
 * breakpoint is hit (breakpoints enabled, breakpoint active, hit count and condition met).  Step
 * into/over/out move one object at a time while paused (starting paused when stopped).  Errors
 * reported during a run leave the errored state, and veerunShutdown then returns 1, else 0.
 * Command line (veerunInitialize): the first word that is no switch is the program file; -r runs
 * it at start and ends when it stops, -secure, -loadandrun, -automation and -callserver set the
 * matching modes.  Backslashes in file names are taken as slashes.
 *
 * WEB SERVER
 * httpStartServer(port) serves the "www" folder beside this library on 127.0.0.1 only (http.c);
 * port 0 takes a free port, which httpGetPortNumber then gives.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <dlfcn.h>
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>
#include <spawn.h>
#include <wordexp.h>
#include "../win32/hbitmap.h"

typedef int BOOL; /* a managed bool is marshalled as a 4-byte BOOL */
typedef void *H;

enum { K_NONE, K_MAIN, K_UF, K_UO, K_OBJ, K_LIB, K_FUNC, K_TRACE, K_TLIB, K_INSTR, K_ASM };
enum { LK_LOCAL = 1, LK_EXTERNAL, LK_RPC, LK_DLL, DEV_BUILT_IN, DEV_GET, DEV_SET, DEV_OPERATOR, DEV_IF };
enum { ST_STOPPED, ST_RUNNING, ST_PAUSED, ST_ERRORED };
enum { F_PRIVATE = 1, F_SECURED = 2, F_PANEL = 4, F_THREAD = 8, F_SELECTED = 16, F_OPEN = 32, F_REF = 64, F_EVENT = 128, F_HOLDER = 256 };
enum { C_DEVICES = 1, C_LIBS, C_FUNCS, C_SELECTED, C_SELECTABLE };
enum { P_LOAD, P_MERGE, P_MERGELIB, P_IO };
#define T_NODE 0x01000000
#define T_CARRIER 0x02000000
#define T_VIEW 0x03000000
#define T_COLL 0x04000000
#define T_SEL 0x05000000
#define T_DLG 0x06000000
#define T_PROP 0x07000000
#define MAXN 8192
#define MAXV 2048
#define MAXT 8192
#define DEPTH 64

typedef struct {
	int kind, parent, lib, id, flags, libkind;
	char *title, *type, *file, *params, *desc, *text;
	int bp, active, gotexpr, hittype, hitvalue, gotmsg, cont, hits;
	char *expr, *msg;
	int scales, polar, scale, color, line, point, next, head; /* XY display and trace; typelib list */
	int runs;
	double ms; /* profiler */
	int x, y, w, h, bg; /* place in its window; background colour, -1 for the default */
} Node;
typedef struct { int owner, declared; char *name, *type, *value; } Var; /* owner 0: global, -1: gone */
typedef struct { int obj, out; char *name, *value; } Term;            /* obj -1: gone */

static struct {
	Node n[MAXN];
	int nn;
	Var v[MAXV];
	int nv;
	Term t[MAXT];
	int nt;
	char *watch[256], *sel[64], *edit[256], *caution, *file, *cmdfile, *httpdir, *progdir;
	int nw, nsel, nedit, found[MAXN], nfound;
	int main, local, active, clip, modified, compat, geometry, debuglevel, panelview, scrollx, scrolly;
	int flavor, inited, hwndset, autoexit, autostart, secure, loadrun, server, registered;
	int state, depth, frame[DEPTH], pos[DEPTH], resume, bpenabled, bpactivated, lasterror;
	int profiling, psort, pdesc, pdigits, pdigitsper, pzero, poverwrite, pcomma;
	int httpon, httpport, findctx, findpe, focus;
	int ioembedded, iomod, iosel, lastfound, execflow, dataflow, nundo, nredo, ncc, nprint;
	char *undo[16], *redo[16], *cctype[64], *printname[64];
	int cccolor[64], printgray[64], screencolor[64], screenfont[64][4];
	double httptimeout;
	char **pendslot;
	char pending[256];
} M;

static int items[MAXN]; /* scratch for collections, children and profiler rows */

/* ---------------------------------------------------------------- strings and handles */

static const char *S(const char *s) { return s ? s : ""; }
static char *dup(const char *s) { return strdup(S(s)); }
static void set(char **p, const char *s) { char *d = dup(s); free(*p); *p = d; }
static H h(int tag, int i) { return i > 0 ? (H)(intptr_t)(tag | i) : NULL; }

static int at(H p, int tag)
{
	intptr_t v = (intptr_t)p;
	int i = (int)(v & 0xFFFFFF);
	if ((v & ~(intptr_t)0xFFFFFF) != tag || i <= 0 || i >= M.nn || !M.n[i].kind)
		return -1;
	return i;
}

static int any(H p) /* the node behind a node, carrier or client view handle, else -1 */
{
	int i = at(p, T_NODE);
	if (i < 0) i = at(p, T_CARRIER);
	if (i < 0) i = at(p, T_VIEW);
	return i;
}

static int isctx(int i) { return i > 0 && (M.n[i].kind == K_MAIN || M.n[i].kind == K_UF || M.n[i].kind == K_UO); }

/* Copies s into a caller's buffer of room bytes, terminator included. */
static void out(char *buf, int room, const char *s)
{
	if (!buf || room <= 0) return;
	snprintf(buf, (size_t)room, "%s", S(s));
}

static char *path(const char *file, char *buf) /* backslashes taken as slashes */
{
	char *p;
	snprintf(buf, PATH_MAX, "%s", S(file));
	for (p = buf; *p; p++) if (*p == '\\') *p = '/';
	return buf;
}

static char *word(char **p)
{
	char *s = *p, *e;
	while (isspace((unsigned char)*s)) s++;
	for (e = s; *e && !isspace((unsigned char)*e); e++) ;
	if (*e) *e++ = 0;
	*p = e;
	return s;
}

static char *rest(char **p)
{
	char *s = *p, *e;
	while (isspace((unsigned char)*s)) s++;
	for (e = s + strlen(s); e > s && isspace((unsigned char)e[-1]); ) *--e = 0;
	*p = e;
	return s;
}

static int hasword(const char *s, const char *w) /* w in s, not inside a longer name */
{
	size_t n = strlen(S(w));
	const char *p;
	for (p = S(s); n && (p = strstr(p, w)); p++)
		if ((p == s || !(isalnum((unsigned char)p[-1]) || p[-1] == '_')) && !(isalnum((unsigned char)p[n]) || p[n] == '_'))
			return 1;
	return 0;
}

/* ---------------------------------------------------------------- the model */

static int add(int kind, int parent, const char *title, const char *type)
{
	Node *n;
	if (M.nn >= MAXN) { fprintf(stderr, "veerun90: program too large\n"); return 0; }
	n = &M.n[M.nn];
	memset(n, 0, sizeof *n);
	n->kind = kind;
	n->parent = parent;
	n->lib = parent > 0 ? M.n[parent].lib : 0;
	n->title = dup(title);
	n->type = dup(type);
	n->active = 1;
	n->scales = 1;
	n->bg = -1;
	if (kind == K_OBJ || kind == K_UO) { /* laid out five in a row */
		int i, k = 0;
		for (i = 1; i < M.nn && parent > 0; i++) k += (M.n[i].kind == K_OBJ || M.n[i].kind == K_UO) && M.n[i].parent == parent;
		n->x = 20 + 130 * (k % 5); n->y = 20 + 80 * (k / 5); n->w = 100; n->h = 50;
	}
	return M.nn++;
}

static void drop(int i)
{
	Node *n = &M.n[i];
	free(n->title); free(n->type); free(n->file); free(n->params); free(n->desc); free(n->text);
	free(n->expr); free(n->msg);
	memset(n, 0, sizeof *n);
}

static int addvar(int owner, int declared, const char *name, const char *type, const char *value)
{
	Var *v;
	if (M.nv >= MAXV) return -1;
	v = &M.v[M.nv];
	v->owner = owner; v->declared = declared;
	v->name = dup(name); v->type = dup(*S(type) ? type : "Any"); v->value = dup(value);
	return M.nv++;
}

static int findvar(int owner, const char *name)
{
	int i;
	for (i = 0; i < M.nv; i++)
		if (M.v[i].owner == owner && !strcmp(M.v[i].name, S(name))) return i;
	return -1;
}

static int addterm(int obj, int isout, const char *name, const char *value)
{
	Term *t;
	if (M.nt >= MAXT) return -1;
	t = &M.t[M.nt];
	t->obj = obj; t->out = isout; t->name = dup(name); t->value = dup(value);
	return M.nt++;
}

static int newid(void)
{
	int i, m = 0;
	for (i = 1; i < M.nn; i++) if (M.n[i].kind && M.n[i].id > m) m = M.n[i].id;
	return m + 1;
}

static int root(int i) /* Main or the user function that holds i (itself for those) */
{
	while (i > 0 && M.n[i].kind != K_MAIN && M.n[i].kind != K_UF && M.n[i].parent > 0) i = M.n[i].parent;
	return i;
}

static int live(int i) /* part of the program, not a clipboard copy */
{
	int r = root(i);
	return r > 0 && (M.n[r].kind == K_MAIN || M.n[r].kind == K_LIB || M.n[r].kind == K_FUNC ||
	                 (M.n[r].kind == K_UF && M.n[r].lib > 0));
}

static int ctxof(int i) /* the context that shows i: itself for Main and user functions */
{
	if (i > 0 && (M.n[i].kind == K_MAIN || M.n[i].kind == K_UF)) return i;
	for (i = i > 0 ? M.n[i].parent : 0; i > 0 && !isctx(i); i = M.n[i].parent) ;
	return i > 0 ? i : 0;
}

static int inside(int i, int scope) /* i is scope or lies within it; scope 0 is everywhere */
{
	if (!scope) return live(i);
	for (; i > 0; i = (M.n[i].kind == K_UF || M.n[i].kind == K_MAIN) ? 0 : M.n[i].parent)
		if (i == scope) return 1;
	return 0;
}

static int children(int ctx, int *buf)
{
	int i, k = 0;
	for (i = 1; i < M.nn; i++)
		if ((M.n[i].kind == K_OBJ || M.n[i].kind == K_UO) && M.n[i].parent == ctx) buf[k++] = i;
	return k;
}

static void uniq(int i) /* renames i with a number on its end while a sibling has its name */
{
	char base[512], name[540];
	int k, n = 1, clash;
	snprintf(base, sizeof base, "%s", M.n[i].title);
	do {
		clash = 0;
		snprintf(name, sizeof name, n > 1 ? "%s%d" : "%s", base, n);
		for (k = 1; k < M.nn && !clash; k++)
			clash = k != i && M.n[k].kind == M.n[i].kind && M.n[k].parent == M.n[i].parent &&
			        M.n[k].lib == M.n[i].lib && !strcmp(M.n[k].title, name);
		n++;
	} while (clash);
	set(&M.n[i].title, name);
}

static char *fullname(int i) /* Main/UserObject/Object, with " - Library" for imported ones */
{
	char buf[2048] = "", tmp[2048];
	int c, lib = M.n[root(i)].lib;
	for (c = i; c > 0; c = (M.n[c].kind == K_UF || M.n[c].kind == K_MAIN) ? 0 : M.n[c].parent) {
		snprintf(tmp, sizeof tmp, *buf ? "%s/%s" : "%s%s", M.n[c].title, buf);
		strcpy(buf, tmp);
	}
	if (lib > 0 && M.n[lib].libkind != LK_LOCAL) {
		snprintf(tmp, sizeof tmp, "%s - %s", buf, M.n[lib].title);
		strcpy(buf, tmp);
	}
	return strdup(buf);
}

static void delete_tree(int i)
{
	int k;
	for (k = 1; k < M.nn; k++) if (M.n[k].kind && M.n[k].parent == i) delete_tree(k);
	for (k = 0; k < M.nt; k++) if (M.t[k].obj == i) M.t[k].obj = -1;
	for (k = 0; k < M.nv; k++) if (M.v[k].owner == i) M.v[k].owner = -1;
	if (M.active == i) M.active = M.main;
	if (M.clip == i) M.clip = 0;
	drop(i);
}

static int copy_tree(int src, int parent, int lib)
{
	int d = add(M.n[src].kind, parent, M.n[src].title, M.n[src].type), k;
	Node *s = &M.n[src], *n = &M.n[d];
	if (!d) return 0;
	n->lib = lib;
	n->id = newid();
	n->flags = s->flags & (F_PRIVATE | F_SECURED | F_PANEL | F_THREAD | F_EVENT);
	n->file = dup(s->file); n->params = dup(s->params); n->desc = dup(s->desc); n->text = dup(s->text);
	n->scales = s->scales; n->polar = s->polar; n->scale = s->scale;
	n->color = s->color; n->line = s->line; n->point = s->point;
	n->x = s->x; n->y = s->y; n->w = s->w; n->h = s->h; n->bg = s->bg;
	for (k = 0; k < M.nt; k++) if (M.t[k].obj == src) addterm(d, M.t[k].out, M.t[k].name, M.t[k].value);
	for (k = 0; k < M.nv; k++) if (M.v[k].owner == src) addvar(d, 1, M.v[k].name, M.v[k].type, M.v[k].value);
	for (k = 1; k < M.nn; k++) if (M.n[k].kind && M.n[k].parent == src && k != d) copy_tree(k, d, lib);
	return d;
}

static void select_only(int ctx, int o)
{
	int i;
	for (i = 1; i < M.nn; i++) if (M.n[i].parent == ctx) M.n[i].flags &= ~F_SELECTED;
	if (o > 0 && o != ctx) M.n[o].flags |= F_SELECTED;
}

static void open_ctx(int c)
{
	if (c <= 0) return;
	M.n[c].flags |= F_OPEN;
	M.active = c;
}

static void locate(int o) /* shows o's context and selects o in it */
{
	int c = ctxof(o);
	if (o <= 0 || !c) return;
	open_ctx(c);
	select_only(c, o);
}

static int find_uf(const char *title) /* the user function a Call object names: Name or Lib.Name(...) */
{
	const char *dot = strchr(S(title), '.'), *name = dot ? dot + 1 : S(title);
	size_t n = strcspn(name, "( ");
	int i;
	for (i = 1; i < M.nn; i++)
		if (M.n[i].kind == K_UF && M.n[i].lib > 0 && strlen(M.n[i].title) == n && !strncmp(M.n[i].title, name, n))
			return i;
	return 0;
}

static void reset(void)
{
	int i;
	for (i = 1; i < M.nn; i++) drop(i);
	for (i = 0; i < M.nv; i++) { free(M.v[i].name); free(M.v[i].type); free(M.v[i].value); }
	for (i = 0; i < M.nt; i++) { free(M.t[i].name); free(M.t[i].value); }
	for (i = 0; i < M.nw; i++) free(M.watch[i]);
	free(M.file);
	M.file = NULL;
	M.nn = 1; M.nv = M.nt = M.nw = M.nfound = 0;
	M.depth = 0; M.state = ST_STOPPED; M.clip = 0; M.pendslot = NULL;
	M.main = add(K_MAIN, 0, "Main", "Main");
	M.n[M.main].flags = F_OPEN;
	M.active = M.main;
	M.local = add(K_LIB, 0, "", "userfunctions");
	M.n[M.local].libkind = LK_LOCAL;
	M.compat = 6; M.geometry = 0; M.modified = 0;
	M.ioembedded = M.iomod = M.iosel = M.lastfound = 0;
}

/* ---------------------------------------------------------------- program files */

static int idmap_n, idmap_id[MAXN], idmap_node[MAXN];

static int byfid(const char *w, int cur)
{
	int id = atoi(w), k;
	if (!strcmp(w, ".")) return cur;
	for (k = idmap_n - 1; k >= 0; k--) if (idmap_id[k] == id) return idmap_node[k];
	return 0;
}

static int object(int cur, int fid, int kind, const char *type, const char *title)
{
	int o = add(kind, cur, title, type), i;
	if (!o) return 0;
	M.n[o].id = fid;
	for (i = 1; i < M.nn && fid > 0; i++)
		if (i != o && M.n[i].kind && M.n[i].id == fid) { M.n[o].id = 0; break; }
	if (!M.n[o].id) M.n[o].id = newid();
	if (idmap_n < MAXN) { idmap_id[idmap_n] = fid; idmap_node[idmap_n++] = o; }
	return o;
}

static void flags(int o, char **p)
{
	char *w;
	while (*(w = word(p))) {
		if (!strcmp(w, "private")) M.n[o].flags |= F_PRIVATE;
		else if (!strcmp(w, "secured")) M.n[o].flags |= F_SECURED;
		else if (!strcmp(w, "panel")) M.n[o].flags |= F_PANEL;
		else if (!strcmp(w, "thread")) M.n[o].flags |= F_THREAD;
		else if (!strcmp(w, "eventhandler")) M.n[o].flags |= F_EVENT;
	}
}

static void var(int owner, int declared, char **p)
{
	char *name = word(p), *type = word(p);
	int v = findvar(owner, name);
	if (!*name) return;
	if (v < 0) addvar(owner, declared, name, type, rest(p));
	else set(&M.v[v].value, rest(p));
}

static void addtext(int o, const char *line)
{
	size_t a = M.n[o].text ? strlen(M.n[o].text) : 0;
	char *t = malloc(a + strlen(line) + 2);
	sprintf(t, a ? "%s\n%s" : "%s%s", S(M.n[o].text), line);
	free(M.n[o].text);
	M.n[o].text = t;
}

/* Reads records into the model; cur is the context that Main's records go to (0: skipped). */
static void parse(FILE *f, int mode, int target)
{
	char line[4096], *p, *k, *w, *w2;
	int cur = target, lib = M.local, o, i, libonly = mode == P_MERGELIB;

	idmap_n = 0;
	while (fgets(line, sizeof line, f)) {
		line[strcspn(line, "\r\n")] = 0;
		p = line;
		k = word(&p);
		if (!*k || *k == '#' || (mode == P_IO && strcmp(k, "instrument"))) continue;
		if (!strcmp(k, "main")) {
			cur = target;
			if (mode == P_LOAD && *(w = rest(&p))) set(&M.n[M.main].title, w);
		} else if (!strcmp(k, "userfunction")) {
			cur = add(K_UF, 0, word(&p), "UserFunction");
			M.n[cur].lib = libonly ? M.local : lib;
			flags(cur, &p);
			if (mode != P_LOAD) uniq(cur);
		} else if (!strcmp(k, "userobject") || !strcmp(k, "object")) {
			int uo = k[0] == 'u';
			if (!cur) continue;
			w = word(&p);
			i = atoi(w);
			w2 = uo ? "UserObject" : word(&p);
			for (w = w2; *w; w++) if (*w == '_') *w = ' ';
			o = object(cur, i, uo ? K_UO : K_OBJ, w2, rest(&p));
			if (uo && o) cur = o;
		} else if (!strcmp(k, "end")) {
			if (cur && M.n[cur].kind == K_UO) cur = M.n[cur].parent;
		} else if (!strcmp(k, "flags")) {
			if ((o = byfid(word(&p), cur))) flags(o, &p);
		} else if (!strcmp(k, "text")) {
			if ((o = byfid(word(&p), cur))) addtext(o, rest(&p));
		} else if (!strcmp(k, "terminal")) {
			if (!(o = byfid(word(&p), cur))) continue;
			w = word(&p);
			w2 = word(&p);
			addterm(o, !strcmp(w, "out"), w2, rest(&p));
		} else if (!strcmp(k, "description")) {
			if (cur) set(&M.n[cur].desc, rest(&p));
		} else if (!strcmp(k, "local")) {
			if (cur) var(cur, 1, &p);
		} else if (!strcmp(k, "breakpoint")) {
			if (!(o = byfid(word(&p), cur))) continue;
			M.n[o].bp = 1;
			M.n[o].active = strcmp(word(&p), "off") != 0;
		} else if (!strcmp(k, "condition")) {
			if (!(o = byfid(word(&p), cur))) continue;
			set(&M.n[o].expr, rest(&p));
			M.n[o].gotexpr = 1;
		} else if (!strcmp(k, "hitcount")) {
			if (!(o = byfid(word(&p), cur))) continue;
			M.n[o].hittype = atoi(word(&p));
			M.n[o].hitvalue = atoi(word(&p));
		} else if (!strcmp(k, "message")) {
			if (!(o = byfid(word(&p), cur))) continue;
			set(&M.n[o].msg, rest(&p));
			M.n[o].gotmsg = 1;
		} else if (!strcmp(k, "continue")) {
			if ((o = byfid(word(&p), cur))) M.n[o].cont = 1;
		} else if (!strcmp(k, "place")) {
			if (!(o = byfid(word(&p), cur))) continue;
			M.n[o].x = atoi(word(&p));
			M.n[o].y = atoi(word(&p));
			if (*(w = word(&p))) M.n[o].w = atoi(w) > 0 ? atoi(w) : 1;
			if (*(w = word(&p))) M.n[o].h = atoi(w) > 0 ? atoi(w) : 1;
		} else if (!strcmp(k, "color")) {
			if ((o = byfid(word(&p), cur))) M.n[o].bg = atoi(word(&p)) % 16;
		} else if (!strcmp(k, "xydisplay")) {
			if (!(o = byfid(word(&p), cur))) continue;
			M.n[o].scales = atoi(word(&p));
			M.n[o].polar = !strcmp(word(&p), "polar");
		} else if (!strcmp(k, "trace")) {
			if (!(o = byfid(word(&p), cur))) continue;
			i = add(K_TRACE, o, word(&p), "Trace");
			M.n[i].scale = atoi(word(&p));
			M.n[i].color = atoi(word(&p));
			M.n[i].line = atoi(word(&p));
			M.n[i].point = atoi(word(&p));
		} else if (libonly) {
			continue; /* merging a library takes user functions only */
		} else if (!strcmp(k, "global") || !strcmp(k, "setglobal")) {
			var(0, k[0] == 'g', &p);
		} else if (!strcmp(k, "library")) {
			w = word(&p);
			if (!strcmp(w, "local")) { lib = M.local; continue; }
			lib = add(K_LIB, 0, word(&p), w);
			M.n[lib].libkind = !strcmp(w, "compiled") ? LK_DLL : !strcmp(w, "remote") ? LK_RPC : LK_EXTERNAL;
			M.n[lib].file = dup(rest(&p));
		} else if (!strcmp(k, "function")) {
			if (M.n[lib].libkind != LK_DLL && M.n[lib].libkind != LK_RPC) continue;
			o = add(K_FUNC, 0, word(&p), "Function");
			M.n[o].lib = lib;
			M.n[o].params = dup(rest(&p));
		} else if (!strcmp(k, "libvar")) {
			if (lib != M.local) var(lib, 1, &p);
		} else if (!strcmp(k, "watch")) {
			w = rest(&p);
			for (i = 0; i < M.nw && strcmp(M.watch[i], w); i++) ;
			if (i == M.nw && M.nw < 256) M.watch[M.nw++] = dup(w);
		} else if (!strcmp(k, "reference")) {
			o = add(K_TLIB, 0, word(&p), "TypeLibrary");
			M.n[o].params = dup(word(&p)); /* the clsid */
			M.n[o].file = dup(rest(&p));
			M.n[o].flags |= F_REF;
		} else if (!strcmp(k, "instrument")) {
			o = add(K_INSTR, 0, word(&p), "Instrument");
			M.n[o].file = dup(rest(&p));
			if (mode == P_LOAD) M.ioembedded = 1;
		} else if (!strcmp(k, "assembly")) {
			o = add(K_ASM, 0, "", "Assembly");
			M.n[o].file = dup(rest(&p));
		} else if (!strcmp(k, "compat")) {
			M.compat = atoi(word(&p));
		} else if (!strcmp(k, "geometry")) {
			i = atoi(word(&p));
			M.geometry = (atoi(word(&p)) & 0xFFFF) << 16 | (i & 0xFFFF);
		} else {
			fprintf(stderr, "veerun90: unknown record '%s' skipped\n", k);
		}
	}
	for (i = 1; i < M.nn; i++) if (M.n[i].kind && !M.n[i].id) M.n[i].id = newid();
}

/* ---------------------------------------------------------------- writing program files, undo */

static void report(const char *what, const char *msg);

static void put_vars(FILE *f, int owner, const char *rec)
{
	int i;
	for (i = 0; i < M.nv; i++)
		if (M.v[i].owner == owner)
			fprintf(f, "%s %s %s %s\n", owner || M.v[i].declared ? rec : "setglobal", M.v[i].name, M.v[i].type, M.v[i].value);
}

static void put_terms(FILE *f, int o, const char *ref)
{
	int i;
	for (i = 0; i < M.nt; i++)
		if (M.t[i].obj == o) fprintf(f, "terminal %s %s %s %s\n", ref, M.t[i].out ? "out" : "in", M.t[i].name, M.t[i].value);
}

static void put_flags(FILE *f, int o) /* the flag words, each with a blank before it */
{
	int fl = M.n[o].flags;
	fprintf(f, "%s%s%s%s%s", fl & F_PRIVATE ? " private" : "", fl & F_SECURED ? " secured" : "", fl & F_PANEL ? " panel" : "",
	        fl & F_THREAD ? " thread" : "", fl & F_EVENT ? " eventhandler" : "");
}

static void put_ctx(FILE *f, int c, const char *ref);

static int isxy(int o) /* an XY display: it has traces, is polar or has more than one scale */
{
	int k;
	for (k = 1; k < M.nn; k++) if (M.n[k].kind == K_TRACE && M.n[k].parent == o) return 1;
	return M.n[o].polar || M.n[o].scales != 1;
}

static void put_obj(FILE *f, int o)
{
	Node *n = &M.n[o];
	char type[256], ref[32], *t, *e;
	int k;
	snprintf(type, sizeof type, "%s", n->type);
	for (t = type; *t; t++) if (*t == ' ') *t = '_';
	snprintf(ref, sizeof ref, "%d", n->id);
	if (n->kind == K_UO) fprintf(f, "userobject %d %s\n", n->id, n->title);
	else fprintf(f, "object %d %s %s\n", n->id, type, n->title);
	if (n->flags & (F_PRIVATE | F_SECURED | F_PANEL | F_THREAD | F_EVENT)) { fprintf(f, "flags %d", n->id); put_flags(f, o); fputc('\n', f); }
	for (t = n->text; t && *t; t = *e ? e + 1 : e) {
		e = t + strcspn(t, "\n");
		fprintf(f, "text %d %.*s\n", n->id, (int)(e - t), t);
	}
	if (n->kind == K_OBJ) put_terms(f, o, ref);
	fprintf(f, "place %d %d %d %d %d\n", n->id, n->x, n->y, n->w, n->h);
	if (n->bg >= 0) fprintf(f, "color %d %d\n", n->id, n->bg);
	if (n->bp) fprintf(f, "breakpoint %d%s\n", n->id, n->active ? "" : " off");
	if (n->gotexpr) fprintf(f, "condition %d %s\n", n->id, S(n->expr));
	if (n->hittype || n->hitvalue) fprintf(f, "hitcount %d %d %d\n", n->id, n->hittype, n->hitvalue);
	if (n->gotmsg) fprintf(f, "message %d %s\n", n->id, S(n->msg));
	if (n->cont) fprintf(f, "continue %d\n", n->id);
	if (isxy(o)) fprintf(f, "xydisplay %d %d %s\n", n->id, n->scales, n->polar ? "polar" : "cartesian");
	for (k = 1; k < M.nn; k++)
		if (M.n[k].kind == K_TRACE && M.n[k].parent == o)
			fprintf(f, "trace %d %s %d %d %d %d\n", n->id, M.n[k].title, M.n[k].scale, M.n[k].color, M.n[k].line, M.n[k].point);
	if (n->kind == K_UO) { put_ctx(f, o, ref); fprintf(f, "end\n"); }
}

static void put_ctx(FILE *f, int c, const char *ref) /* what follows a context's own line */
{
	int k;
	if (*S(M.n[c].desc)) fprintf(f, "description %s\n", M.n[c].desc);
	put_terms(f, c, ref);
	put_vars(f, c, "local");
	for (k = 1; k < M.nn; k++) if ((M.n[k].kind == K_OBJ || M.n[k].kind == K_UO) && M.n[k].parent == c) put_obj(f, k);
}

static void put_ufs(FILE *f, int lib)
{
	int k;
	for (k = 1; k < M.nn; k++)
		if (M.n[k].kind == K_UF && M.n[k].lib == lib && M.n[k].parent == 0) {
			fprintf(f, "userfunction %s", M.n[k].title);
			put_flags(f, k);
			fputc('\n', f);
			put_ctx(f, k, ".");
		}
}

/* Writes the program in the format of the header. */
static void dump(FILE *f)
{
	Node *n;
	int k, l;
	fprintf(f, "# written by the veerun90 stand-in\nmain %s\n", M.n[M.main].title);
	if (M.n[M.main].flags & (F_SECURED | F_PANEL)) { fprintf(f, "flags ."); put_flags(f, M.main); fputc('\n', f); }
	put_ctx(f, M.main, ".");
	put_ufs(f, M.local);
	put_vars(f, 0, "global");
	for (l = 1; l < M.nn; l++) {
		n = &M.n[l];
		if (n->kind != K_LIB || l == M.local) continue;
		fprintf(f, "library %s %s %s\n", n->libkind == LK_DLL ? "compiled" : n->libkind == LK_RPC ? "remote" : "userfunctions", n->title, S(n->file));
		put_ufs(f, l);
		for (k = 1; k < M.nn; k++) if (M.n[k].kind == K_FUNC && M.n[k].lib == l) fprintf(f, "function %s %s\n", M.n[k].title, S(M.n[k].params));
		put_vars(f, l, "libvar");
		fprintf(f, "library local\n");
	}
	for (k = 0; k < M.nw; k++) fprintf(f, "watch %s\n", M.watch[k]);
	for (k = 1; k < M.nn; k++) {
		n = &M.n[k];
		if (n->kind == K_TLIB && (n->flags & F_REF)) fprintf(f, "reference %s %s %s\n", n->title, S(n->params), S(n->file));
		else if (n->kind == K_INSTR) fprintf(f, "instrument %s %s\n", n->title, S(n->file));
		else if (n->kind == K_ASM) fprintf(f, "assembly %s\n", S(n->file));
	}
	fprintf(f, "compat %d\n", M.compat);
	if (M.geometry) fprintf(f, "geometry %d %d\n", M.geometry & 0xFFFF, (M.geometry >> 16) & 0xFFFF);
}

static int save(const char *file)
{
	char p[PATH_MAX], full[PATH_MAX];
	FILE *f = fopen(path(file, p), "w");
	if (!f) { report("caution", "cannot write the program file"); return 0; }
	dump(f);
	fclose(f);
	set(&M.file, realpath(p, full) ? full : p);
	set(&M.n[M.local].file, M.file);
	M.modified = 0;
	return 1;
}

static char *snapshot(void)
{
	char *buf = NULL;
	size_t n = 0;
	FILE *f = open_memstream(&buf, &n);
	if (!f) return NULL;
	dump(f);
	fclose(f);
	return buf;
}

static void restore(const char *text) /* the program as a snapshot holds it, in the same file */
{
	char *file = M.file ? strdup(M.file) : NULL;
	FILE *f = fmemopen((void *)text, strlen(text), "r");
	if (!f) { free(file); return; }
	reset();
	M.file = file;
	M.n[M.local].file = dup(file);
	parse(f, P_LOAD, M.main);
	fclose(f);
	M.modified = 1;
}

static void push_snap(char **stack, int *n, char *snap)
{
	if (!snap) return;
	if (*n == 16) { free(stack[0]); memmove(stack, stack + 1, 15 * sizeof *stack); (*n)--; }
	stack[(*n)++] = snap;
}

static void clear_undo(void)
{
	while (M.nundo) free(M.undo[--M.nundo]);
	while (M.nredo) free(M.redo[--M.nredo]);
}

static void before_change(void) /* keeps the program as it is for undo */
{
	push_snap(M.undo, &M.nundo, snapshot());
	while (M.nredo) free(M.redo[--M.nredo]);
}

static void undo_redo(char **from, int *nfrom, char **to, int *nto)
{
	char *snap;
	if (!*nfrom) return;
	push_snap(to, nto, snapshot());
	snap = from[--*nfrom];
	restore(snap);
	free(snap);
}

static int load(const char *file)
{
	char p[PATH_MAX], full[PATH_MAX];
	FILE *f = fopen(path(file, p), "r");
	if (!f) { fprintf(stderr, "veerun90: cannot open program %s\n", S(file)); return 0; }
	reset();
	clear_undo();
	M.file = dup(realpath(p, full) ? full : p);
	M.n[M.local].file = dup(M.file);
	parse(f, P_LOAD, M.main);
	fclose(f);
	M.modified = 0;
	return 1;
}

static void merge(const char *file, int mode)
{
	char p[PATH_MAX];
	FILE *f = fopen(path(file, p), "r");
	if (!f) { fprintf(stderr, "veerun90: cannot open %s to merge\n", S(file)); return; }
	parse(f, mode, mode == P_MERGE ? M.active : 0);
	fclose(f);
	M.modified = 1;
}

/* ---------------------------------------------------------------- messages */

static void note(const char *s)
{
	size_t a = M.caution ? strlen(M.caution) : 0, b = strlen(S(s));
	M.caution = realloc(M.caution, a + b + 2);
	memcpy(M.caution + a, S(s), b);
	strcpy(M.caution + a + b, "\n");
}

static void report(const char *what, const char *msg)
{
	fprintf(stderr, "veerun90 %s: %s\n%s", what, S(msg), S(M.caution));
	free(M.caution);
	M.caution = NULL;
}

static void error(int num, const char *str)
{
	char buf[64];
	snprintf(buf, sizeof buf, "%d", num);
	if (str) note(str);
	report("error", buf);
	M.lasterror = num;
	if (M.state != ST_STOPPED) M.state = ST_ERRORED;
}

/* ---------------------------------------------------------------- running */

static const char *value_of(int o, const char *name)
{
	int i, c;
	for (i = 0; i < M.nt; i++) if (M.t[i].obj == o && !strcmp(M.t[i].name, name)) return M.t[i].value;
	for (c = o; c > 0; c = M.n[c].parent)
		if ((i = findvar(c, name)) >= 0) return M.v[i].value;
	if (M.n[root(o)].lib > 0 && (i = findvar(M.n[root(o)].lib, name)) >= 0) return M.v[i].value;
	return (i = findvar(0, name)) >= 0 ? M.v[i].value : NULL;
}

static int holds(int o, const char *expr) /* Name, or Name op Value */
{
	char name[128] = "", op[3] = "", rhs[256] = "", *e1, *e2;
	const char *val;
	double a, b, d;
	sscanf(S(expr), " %127[A-Za-z0-9_.] %2[=!<>] %255[^\n]", name, op, rhs);
	if (!(val = value_of(o, name))) return 0;
	if (!*op) return *val && strcmp(val, "0") && strcasecmp(val, "false");
	if (*rhs == '"') { memmove(rhs, rhs + 1, strlen(rhs)); rhs[strcspn(rhs, "\"")] = 0; }
	a = strtod(val, &e1);
	b = strtod(rhs, &e2);
	d = (*val && !*e1 && *rhs && !*e2) ? (a > b) - (a < b) : strcmp(val, rhs);
	return !strcmp(op, "==") ? d == 0 : !strcmp(op, "!=") ? d != 0 : !strcmp(op, "<") ? d < 0 :
	       !strcmp(op, ">") ? d > 0 : !strcmp(op, "<=") ? d <= 0 : !strcmp(op, ">=") ? d >= 0 : 0;
}

static int hit(int o) /* counts a pass over o's breakpoint; 1 when the run must pause there */
{
	Node *n = &M.n[o];
	int v = n->hitvalue;
	if (!M.bpenabled || !n->bp || !n->active) return 0;
	if (n->gotexpr && !holds(o, n->expr)) return 0;
	n->hits++;
	if ((n->hittype == 1 && n->hits != v) || (n->hittype == 2 && (v <= 0 || n->hits % v)) ||
	    (n->hittype == 3 && n->hits < v))
		return 0;
	if (n->gotmsg) { printf("%s\n", S(n->msg)); fflush(stdout); }
	return !(n->gotmsg && n->cont);
}

static int current(void)
{
	int k;
	if (!M.depth) return 0;
	k = children(M.frame[M.depth - 1], items);
	return M.pos[M.depth - 1] < k ? items[M.pos[M.depth - 1]] : 0;
}

static void push(int ctx)
{
	if (M.depth >= DEPTH) { M.pos[M.depth - 1]++; return; }
	M.frame[M.depth] = ctx;
	M.pos[M.depth++] = 0;
}

static void pop(void)
{
	if (--M.depth <= 0) { M.depth = 0; M.state = ST_STOPPED; }
	else M.pos[M.depth - 1]++;
}

static void step(int enter) /* runs the current object, entering the context it calls if asked */
{
	int o = current(), called;
	struct timespec a, b;
	if (!M.depth) return;
	if (!o) { pop(); return; }
	clock_gettime(CLOCK_MONOTONIC, &a);
	called = M.n[o].kind == K_UO ? o : !strcmp(M.n[o].type, "Call") ? find_uf(M.n[o].title) : 0;
	if (called && enter) push(called);
	else M.pos[M.depth - 1]++;
	clock_gettime(CLOCK_MONOTONIC, &b);
	if (M.profiling) {
		M.n[o].runs++;
		M.n[o].ms += (b.tv_sec - a.tv_sec) * 1e3 + (b.tv_nsec - a.tv_nsec) / 1e6;
	}
}

static void start(void)
{
	int i;
	for (i = 1; i < M.nn; i++) M.n[i].hits = 0;
	M.depth = 0;
	M.resume = 0;
	push(M.main);
}

static void settle(void) /* paused at the next object there is, or stopped */
{
	while (M.depth && !current()) pop();
	M.state = M.depth ? ST_PAUSED : ST_STOPPED;
}

static void tick(void)
{
	int o = current();
	if (o && !M.resume && hit(o)) { M.state = ST_PAUSED; return; }
	M.resume = 0;
	step(1);
}

static int begin_step(void) /* 1 when the call only brought the program to a pause */
{
	if (M.state == ST_PAUSED) return 0;
	if (M.state != ST_RUNNING) start();
	settle();
	return 1;
}

/* ---------------------------------------------------------------- start and shutdown */

__attribute__((constructor)) static void init(void)
{
	Dl_info di;
	char dir[PATH_MAX] = ".", *slash;
	if (dladdr((void *)init, &di) && di.dli_fname) {
		snprintf(dir, sizeof dir, "%s", di.dli_fname);
		if ((slash = strrchr(dir, '/'))) *slash = 0;
	}
	M.httpdir = malloc(strlen(dir) + 5);
	sprintf(M.httpdir, "%s/www", dir);
	M.progdir = dup("Programs");
	M.httpport = 80;
	M.httptimeout = 60;
	M.bpenabled = 1;
	M.pdigits = M.pdigitsper = 3;
	M.poverwrite = 1;
	reset();
}

void veerunApplyFlavor(int flavor) { M.flavor = flavor; }
int appGetVeeFlavor(void) { return M.flavor; }
int veerunPreInit(void) { reset(); return 0; }

int veerunInitialize(H site, const char *cmd, BOOL defaultSizeOverridden)
{
	char buf[4096], tok[PATH_MAX], *p = buf;
	int n;
	M.hwndset = site != NULL;
	M.inited = 1;
	M.autostart = M.autoexit = M.secure = M.loadrun = M.server = 0;
	free(M.cmdfile);
	M.cmdfile = NULL;
	snprintf(buf, sizeof buf, "%s", S(cmd));
	for (;;) {
		while (isspace((unsigned char)*p)) p++;
		if (!*p) break;
		if (*p == '"') { p++; n = (int)strcspn(p, "\""); }
		else n = (int)strcspn(p, " \t");
		snprintf(tok, sizeof tok, "%.*s", n, p);
		p += n + (p[n] == '"');
		if (!strcasecmp(tok, "-r")) M.autostart = M.autoexit = 1;
		else if (!strcasecmp(tok, "-secure")) M.secure = 1;
		else if (!strcasecmp(tok, "-loadandrun")) M.loadrun = 1;
		else if (!strcasecmp(tok, "-automation") || !strcasecmp(tok, "/automation")) M.server = 1;
		else if (!strcasecmp(tok, "-callserver") || !strcasecmp(tok, "/callserver")) M.server = 2;
		else if (*tok != '-' && !M.cmdfile) M.cmdfile = dup(tok);
	}
	return M.cmdfile && !load(M.cmdfile);
}

int veerunShutdown(void)
{
	int code = M.state == ST_ERRORED;
	M.inited = 0;
	reset();
	return code;
}

void veeCheckLicensing(void)
{
	fprintf(stderr, "veerun90: no licence is available here; the development environment cannot start.\n");
	fflush(NULL);
	exit(3);
}

BOOL dispDriverIsHwndSet(void) { return M.hwndset; }
int dispDriverWndProc(H hwnd, int msg, H w, H l) { return 0; } /* 0: not handled, default handling */
BOOL dispDriverPossiblyDivertEvent(void *message) { return 0; }
BOOL errorReporterIsInitialized(void) { return M.inited; }
BOOL workspaceInitialized(void) { return M.inited; }
int callserverGetServerMode(void) { return M.server; }
void callserverRegisterAutomationServers(void) { M.registered = 1; }
void callserverUnregisterAutomationServers(void) { M.registered = 0; }

const char *vmainUserProgFile(void) { return M.cmdfile; }
BOOL vmainIsAutoExit(void) { return M.autoexit; }
BOOL vmainIsAutoStart(void) { return M.autostart; }
BOOL vmainIsSecureProgram(void) { return M.secure; }
BOOL vmainIsLoadAndRunPrograms(void) { return M.loadrun; }

BOOL vmainLoadAndRunPrograms(void)
{
	if (!M.cmdfile || !load(M.cmdfile)) return 0;
	start();
	M.state = ST_RUNNING;
	while (M.state == ST_RUNNING) tick();
	return M.state != ST_ERRORED;
}

unsigned int workspaceGetGeometryForRunOnly(void) { return (unsigned int)M.geometry; }
BOOL workspaceGetProgram(const char *file, BOOL fromCommandLine) { return load(file); }
BOOL workspaceAllowDragDropOpenFile(void) { return M.state != ST_RUNNING; }
BOOL workspaceOpenFile(const char *file) { return M.state != ST_RUNNING && load(file); }
void workspaceMerge(const char *file) { merge(file, P_MERGE); }
void workspaceMergeLibrary(const char *file) { merge(file, P_MERGELIB); }
void workspaceOnIdle(void) { if (M.state == ST_RUNNING) tick(); }

BOOL workspaceConfirmQuit(void) /* nobody to ask: quitting stops the program */
{
	M.state = ST_STOPPED;
	M.depth = 0;
	return 1;
}

BOOL workspaceOpenWindowsExist(void)
{
	int i;
	for (i = 1; i < M.nn; i++) if (isctx(i) && (M.n[i].flags & F_OPEN) && live(i)) return 1;
	return 0;
}

/* ---------------------------------------------------------------- solution and code model */

short slnGetCompatMode(void) { return (short)M.compat; }
void slnSetCompatMode(short mode) { M.compat = mode; M.modified = 1; }
BOOL veeUse80DataTypes(void) { return M.compat >= 4; }
void slnSetModified(BOOL modified) { M.modified = modified; }
BOOL rootCtxIsModified(void) { return M.modified; }
const char *slnGetRootCarrierFileName(void) { return M.file; }
H codeModelGetRootContext(void) { return h(T_NODE, M.main); }
H rootCtxGetLibrariesOfType(int kind) { return (H)(intptr_t)(T_COLL | C_LIBS << 20 | (kind & 0xFFFFF)); }

static H coll(int kind, int arg) { return arg > 0 ? (H)(intptr_t)(T_COLL | kind << 20 | arg) : NULL; }

static int collect(H c) /* fills items with the collection's handles and gives their number */
{
	intptr_t v = (intptr_t)c;
	int kind = (int)(v >> 20) & 15, arg = (int)(v & 0xFFFFF), i, k = 0;
	Node *n;
	if ((v & ~(intptr_t)0xFFFFFF) != T_COLL) return 0;
	for (i = 1; i < M.nn; i++) {
		n = &M.n[i];
		if (kind == C_LIBS && n->kind == K_LIB && n->libkind == arg) items[k++] = T_NODE | i;
		else if (kind == C_FUNCS && (n->kind == K_UF || n->kind == K_FUNC) && n->lib == arg) items[k++] = T_NODE | i;
		else if ((n->kind == K_OBJ || n->kind == K_UO) && n->parent == arg) {
			if (kind == C_DEVICES) items[k++] = T_NODE | i;
			else if (kind == C_SELECTABLE || (kind == C_SELECTED && (n->flags & F_SELECTED))) items[k++] = T_CARRIER | i;
		}
	}
	return k;
}

int collectionGetSize(H c) { return collect(c); }
H collectionGetItemAtIndex(H c, int i) { return i >= 0 && i < collect(c) ? (H)(intptr_t)items[i] : NULL; }
void freeId(H id) { } /* collections are worked out when read: nothing is held for them */
H codeModelContextGetDeviceCollection(H ctx) { int c = any(ctx); return coll(C_DEVICES, isctx(c) ? c : 0); }
H libraryGetFunctionCollection(H lib) { int l = any(lib); return coll(C_FUNCS, l > 0 && M.n[l].kind == K_LIB ? l : 0); }

int declGlobsNumDeclaredVars(void)
{
	int i, k = 0;
	for (i = 0; i < M.nv; i++) k += M.v[i].owner == 0 && M.v[i].declared;
	return k;
}

static const char *var_at(int owner, int declared, int index)
{
	int i;
	for (i = 0; i < M.nv; i++)
		if (M.v[i].owner == owner && (!declared || M.v[i].declared) && index-- == 0) return M.v[i].name;
	return NULL;
}

static int count_vars(int owner)
{
	int i, k = 0;
	for (i = 0; i < M.nv; i++) k += owner > 0 && M.v[i].owner == owner;
	return k;
}

const char *declGlobsGetDeclaredGlobalSymbolNameAt(int i) { return var_at(0, 1, i); }
int contextGetNumberOfDeclaredVars(H ctx) { return count_vars(any(ctx)); }
const char *contextGetDeclaredVarNameAtIndex(H ctx, int i) { int c = any(ctx); return c > 0 ? var_at(c, 0, i) : NULL; }
int userFunctionLibraryGetNumberOfDeclaredVars(H lib) { return count_vars(any(lib)); }
const char *userFunctionLibraryGetDeclaredVarNameAtIndex(H lib, int i) { int l = any(lib); return l > 0 ? var_at(l, 0, i) : NULL; }

const char *libraryGetName(H lib) { int l = any(lib); return l > 0 ? M.n[l].title : NULL; }
const char *libraryGetFileName(H lib) { int l = any(lib); return l > 0 ? M.n[l].file : NULL; }
BOOL extUFLibIsSecured(H lib) { int l = any(lib); return l > 0 && (M.n[l].flags & F_SECURED); }
const char *compiledFunctionName(H f) { int i = any(f); return i > 0 ? M.n[i].title : NULL; }
const char *remoteFunctionName(H f) { return compiledFunctionName(f); }
const char *containerGetName(H c) { return compiledFunctionName(c); }


static char *inputs(int i) /* input terminal names of a user function: "a, b" */
{
	char buf[2048] = "";
	int k;
	for (k = 0; k < M.nt; k++)
		if (M.t[k].obj == i && !M.t[k].out)
			snprintf(buf + strlen(buf), sizeof buf - strlen(buf), *buf ? ", %s" : "%s", M.t[k].name);
	return strdup(buf);
}

static char *prototype(int i) /* Lib.Name(params) for library functions, Name(inputs) otherwise */
{
	char buf[4096], *in;
	if (i <= 0) return NULL;
	if (M.n[i].kind == K_FUNC) {
		snprintf(buf, sizeof buf, "%s.%s(%s)", M.n[M.n[i].lib].title, M.n[i].title, S(M.n[i].params));
		return strdup(buf);
	}
	in = inputs(i);
	snprintf(buf, sizeof buf, "%s(%s)", M.n[i].title, in);
	free(in);
	return strdup(buf);
}

/* A managed string return is freed by the marshaler, so these hand out copies. */
char *compiledFunctionCallingNameWithInputParameters(H f) { return prototype(any(f)); }
char *remoteFunctionCallingNameWithInputParameters(H f) { return prototype(any(f)); }
char *funcConstructPrototype(H uf) { return prototype(any(uf)); }
char *ufInputTermList(H uf) { int i = any(uf); return i > 0 ? inputs(i) : NULL; }
char *nportFullName(H o) { int i = any(o); return i > 0 ? fullname(i) : NULL; }
char *nportDeviceName(H o) { int i = any(o); return i > 0 ? dup(M.n[i].type) : NULL; }
char *nportTitle(H o) { int i = any(o); return i > 0 ? dup(M.n[i].title) : NULL; }
char *nportVariableName(H o) { return nportTitle(o); }
char *nportDescription(H o) { int i = any(o); return i > 0 ? dup(M.n[i].desc) : NULL; }

char *nportId(H o)
{
	char buf[32];
	int i = any(o);
	if (i <= 0) return NULL;
	snprintf(buf, sizeof buf, "%d", M.n[i].id);
	return strdup(buf);
}

BOOL ctxIsUserObject(H o) { int i = any(o); return i > 0 && M.n[i].kind == K_UO; }
BOOL ctxIsThreadObject(H o) { int i = any(o); return i > 0 && (M.n[i].flags & F_THREAD); }
BOOL contextHasPanelView(H o) { int i = any(o); return i > 0 && (M.n[i].flags & F_PANEL); }
BOOL ufIsPrivate(H o) { int i = any(o); return i > 0 && (M.n[i].flags & F_PRIVATE); }
BOOL ufIsEventHandler(H o) { int i = any(o); return i > 0 && (M.n[i].flags & F_EVENT); }

BOOL contextIsSecured(H o)
{
	int i;
	for (i = any(o); i > 0; i = M.n[i].kind == K_UF || M.n[i].kind == K_MAIN ? 0 : M.n[i].parent)
		if (M.n[i].flags & F_SECURED) return 1;
	return 0;
}

void contextToPrivateUF(H o, BOOL priv)
{
	int i = any(o);
	if (i <= 0) return;
	M.n[i].flags = priv ? M.n[i].flags | F_PRIVATE : M.n[i].flags & ~F_PRIVATE;
	M.modified = 1;
}

void contextRename(H o, const char *name)
{
	int i = any(o);
	if (i <= 0 || !name || !*name) return;
	set(&M.n[i].title, name);
	if (M.n[i].kind == K_UF) uniq(i);
	M.modified = 1;
}

/* ---------------------------------------------------------------- windows and selection */

H slnGetActiveWindow(void) { return h(T_CARRIER, M.active); }
BOOL ctxIsContextCarrier(H c) { return isctx(at(c, T_CARRIER)); }
H ctxGetContextCarrier(H ctx) { int c = any(ctx); return isctx(c) ? h(T_CARRIER, c) : NULL; }
H ctxContextCarrierGetClientView(H c) { int i = at(c, T_CARRIER); return isctx(i) ? h(T_VIEW, i) : NULL; }
H carrierGetModel(H c) { return h(T_NODE, any(c)); }
H ctxGetListOfSelectableViews(H view) { return coll(C_SELECTABLE, at(view, T_VIEW)); }
void ctxWarpOpen(H ctx) { int c = any(ctx); if (isctx(c)) open_ctx(c); }
void nportLocateVeeObject(H o) { locate(any(o)); }
void callStackSelectOneItem(H o) { locate(any(o)); }
void ctxUnselectAll(H view) { int c = at(view, T_VIEW); if (c > 0) select_only(c, 0); }

void ctxAddSelection(H view, H carrier)
{
	int c = at(view, T_VIEW), o = any(carrier);
	if (c > 0 && o > 0 && M.n[o].parent == c) M.n[o].flags |= F_SELECTED;
}

H ctxGetSelectedObjectCollection(BOOL *callerFrees)
{
	if (callerFrees) *callerFrees = 0;
	return coll(C_SELECTED, M.active);
}

void OutputWindow_LocateDevice(int device) /* a handle, else an object id */
{
	int i = any((H)(intptr_t)device), k;
	for (k = 1; k < M.nn && i <= 0; k++) if (M.n[k].kind && M.n[k].id == device && live(k)) i = k;
	locate(i);
}

void deleteContextCarrierWithoutQuestion(H carrier)
{
	int i = any(carrier);
	if (i <= 0 || M.n[i].kind == K_MAIN || M.n[i].kind == K_LIB) return;
	delete_tree(i);
	M.modified = 1;
}

int deleteContextCarrierWithQuestion(H carrier, BOOL batch) /* nobody to ask: yes (6), cancel (2) for Main */
{
	int i = any(carrier);
	if (i <= 0 || M.n[i].kind == K_MAIN || M.n[i].kind == K_LIB) return 2;
	deleteContextCarrierWithoutQuestion(carrier);
	return 6;
}

void ctxCarrierCopyToClipboard(H carrier)
{
	int i = any(carrier);
	if (i <= 0 || M.n[i].kind == K_MAIN) return;
	if (M.clip) delete_tree(M.clip);
	M.clip = copy_tree(i, -1, 0);
}

void ctxCarrierCut(H carrier) { ctxCarrierCopyToClipboard(carrier); deleteContextCarrierWithoutQuestion(carrier); }

void ctxCarrierClone(H carrier)
{
	int i = any(carrier), c;
	if (i <= 0 || M.n[i].kind == K_MAIN) return;
	c = copy_tree(i, M.n[i].parent, M.n[i].lib);
	uniq(c);
	M.modified = 1;
}

void workspacePerformPasteAction(void) /* a holder (several objects cut or copied) pastes its children */
{
	int c, k, n = 0;
	if (!M.clip) return;
	select_only(M.active, 0);
	for (k = 1; k < M.nn && (M.n[M.clip].flags & F_HOLDER); k++)
		if (M.n[k].kind && M.n[k].parent == M.clip && k != M.clip) items[n++] = k;
	if (!(M.n[M.clip].flags & F_HOLDER)) items[n++] = M.clip;
	for (k = 0; k < n; k++) {
		c = M.n[items[k]].kind == K_UF ? copy_tree(items[k], 0, M.local) : copy_tree(items[k], M.active, M.n[M.active].lib);
		uniq(c);
		if (c > 0 && M.n[c].parent == M.active) M.n[c].flags |= F_SELECTED;
	}
	M.modified = 1;
}

/* Creates an object in the active context: a call, function, variable, formula or if/then/else. */
static int create(const char *full, int kind, int pins, const char *skip)
{
	char title[512], *b, *e, *arg;
	const char *type = kind <= LK_DLL ? "Call" : kind == DEV_BUILT_IN ? "Function" : kind == DEV_GET ? "Get Variable" :
	                   kind == DEV_SET ? "Set Variable" : kind == DEV_IF ? "If/Then/Else" : "Formula";
	int o, formula = kind == DEV_OPERATOR || kind == DEV_IF;
	snprintf(title, sizeof title, "%s", formula ? type : S(full));
	if (!formula) title[strcspn(title, "(")] = 0;
	before_change();
	o = add(K_OBJ, M.active, title, type);
	if (!o) return 0;
	M.n[o].id = newid();
	if (formula) M.n[o].text = dup(full);
	if (pins && (b = strchr(S(full), '('))) {
		char params[1024];
		snprintf(params, sizeof params, "%s", b + 1);
		params[strcspn(params, ")")] = 0;
		for (arg = strtok(params, ","); arg; arg = strtok(NULL, ",")) {
			while (isspace((unsigned char)*arg)) arg++;
			for (e = arg + strlen(arg); e > arg && isspace((unsigned char)e[-1]); ) *--e = 0;
			if (*arg && strcmp(arg, S(skip))) addterm(o, 0, arg, "");
		}
	}
	if (kind == DEV_GET || kind <= LK_DLL || kind == DEV_BUILT_IN || formula) addterm(o, 1, "Result", "");
	if (kind == DEV_SET) addterm(o, 0, "Data", "");
	select_only(M.active, o);
	M.modified = 1;
	return o;
}

void appCreateDevice(const char *name, short kind) { create(name, kind, 0, NULL); }
void appCreateDeviceConfigPinout(const char *name, short kind, BOOL pins) { create(name, kind, pins, NULL); }
void appCreateDeviceConfigPinoutRemoveInputNamed(const char *name, short kind, BOOL pins, const char *skip) { create(name, kind, pins, skip); }

H ocmsgGetSelector(const char *name)
{
	int i;
	for (i = 0; i < M.nsel; i++) if (!strcmp(M.sel[i], S(name))) return h(T_SEL, i + 1);
	if (M.nsel >= 64) return NULL;
	M.sel[M.nsel++] = dup(name);
	return h(T_SEL, M.nsel);
}

/* ---------------------------------------------------------------- variables, find and watch */

static void find_refs(const char *name, int scope, int lib)
{
	int i;
	M.nfound = 0;
	for (i = 1; i < M.nn; i++)
		if ((M.n[i].kind == K_OBJ || M.n[i].kind == K_UO) && inside(i, scope) && (!lib || M.n[root(i)].lib == lib) &&
		    (hasword(M.n[i].title, name) || hasword(M.n[i].text, name)))
			M.found[M.nfound++] = i;
}

static void locate_var(const char *name, int scope, int lib) /* the first object that names it */
{
	find_refs(name, scope, lib);
	if (M.nfound) locate(M.found[0]);
	else if (scope) open_ctx(ctxof(scope));
}

void referencesToGlobalVariable(const char *name) { find_refs(name, 0, 0); }
void referencesToLibraryVariable(const char *name, H lib) { find_refs(name, 0, any(lib)); }
void referencesToLocalVariable(const char *name, H ctx) { find_refs(name, any(ctx) > 0 ? any(ctx) : -1, 0); }
void locateDeclaredGlobalVariable(const char *name) { locate_var(name, 0, 0); }
void locateUndeclaredGlobalVariable(const char *name) { locate_var(name, 0, 0); }
void locateLibraryVariable(const char *name, H lib) { locate_var(name, 0, any(lib)); }
void locateLocalVariable(const char *name, H ctx) { locate_var(name, any(ctx) > 0 ? any(ctx) : -1, 0); }
H appGetFindDlg(void) { return h(T_DLG, 1); }
void findDlgFindStartingInContextPeType(H dlg, H ctx, int pe) { M.findctx = any(ctx); M.findpe = pe; }

void findDlgPostCallees(H ctx)
{
	int c = any(ctx), i;
	M.nfound = 0;
	for (i = 1; i < M.nn; i++)
		if (M.n[i].kind == K_OBJ && !strcmp(M.n[i].type, "Call") && c > 0 && inside(i, c)) M.found[M.nfound++] = i;
}

void findDlgPostCalledBy(H uf)
{
	int u = any(uf), i;
	M.nfound = 0;
	for (i = 1; i < M.nn; i++)
		if (M.n[i].kind == K_OBJ && !strcmp(M.n[i].type, "Call") && live(i) && u > 0 && find_uf(M.n[i].title) == u)
			M.found[M.nfound++] = i;
}

static int scoped_var(const char *name, H ctx, int scope) /* scope 3 global, else local to ctx */
{
	return scope == 3 ? findvar(0, name) : any(ctx) > 0 ? findvar(any(ctx), name) : -1;
}

BOOL isDotNetObject(const char *name, H ctx, int scope)
{
	int v = scoped_var(name, ctx, scope);
	return v >= 0 && !strcmp(M.v[v].type, "Object") && strncmp(M.v[v].value, "COM", 3);
}

BOOL isExternalCOMObject(const char *name, H ctx, int scope)
{
	int v = scoped_var(name, ctx, scope);
	return v >= 0 && !strcmp(M.v[v].type, "Object") && !strncmp(M.v[v].value, "COM", 3);
}

static void watch_add(const char *name)
{
	int i;
	if (!name || !*name) return;
	for (i = 0; i < M.nw; i++) if (!strcmp(M.watch[i], name)) return;
	if (M.nw < 256) M.watch[M.nw++] = dup(name);
}

static void watch_del(const char *name)
{
	int i;
	for (i = 0; i < M.nw; i++)
		if (!strcmp(M.watch[i], S(name))) { free(M.watch[i]); M.watch[i] = M.watch[--M.nw]; return; }
}

void addVariableToWatch(const char *name) { watch_add(name); }
void WatchVariablesWindowAddVariable(const char *name) { watch_add(name); }
void WatchVariablesWindowEditvarName(const char *old, const char *name) { watch_del(old); watch_add(name); }

void addLibraryVariableToWatch(const char *name, H lib)
{
	char buf[512];
	int l = any(lib);
	snprintf(buf, sizeof buf, "%s(%s)", S(name), l > 0 ? M.n[l].title : "");
	watch_add(buf);
}

void WatchWindowDeleteNode(const char *path, const char *sep, const char *name, int type) { if (type == 0) watch_del(name); }

void WatchWindowDeleteAll(int type)
{
	if (type != 0) return;
	while (M.nw) free(M.watch[--M.nw]);
}

/* The value a watch node shows: Name or Name(Library) for variables; for terminals the node's
 * path starts with the object's title. *type gets the variable's type. */
static const char *bare(const char *node) /* Name of "Name(Library)" or "Name = value" */
{
	static char name[256];
	char *e;
	snprintf(name, sizeof name, "%s", S(node));
	name[strcspn(name, "(=")] = 0;
	for (e = name + strlen(name); e > name && e[-1] == ' '; ) *--e = 0;
	return name;
}

static char **slot(const char *pathname, const char *sep, const char *node, int window, const char **type, int *obj)
{
	char name[256], title[256];
	int i, d, l;
	snprintf(name, sizeof name, "%s", bare(node));
	*type = "Any";
	*obj = 0;
	if (window == 3) {
		snprintf(title, sizeof title, "%s", S(pathname));
		if (sep && *sep && strstr(title, sep)) *strstr(title, sep) = 0;
		for (i = 0; i < M.nt; i++)
			if (M.t[i].obj > 0 && live(M.t[i].obj) && !strcmp(M.t[i].name, name) && !strcmp(M.n[M.t[i].obj].title, title))
				return *obj = M.t[i].obj, &M.t[i].value;
		return NULL;
	}
	i = -1;
	for (d = M.depth - 1; d >= 0 && i < 0 && window != 1; d--) i = findvar(M.frame[d], name);
	if (i < 0 && window != 2) i = findvar(0, name);
	for (l = 1; l < M.nn && i < 0 && window != 1; l++) if ((M.n[l].kind == K_LIB || isctx(l)) && live(l)) i = findvar(l, name);
	if (i < 0) return NULL;
	*type = M.v[i].type;
	*obj = M.v[i].owner;
	return &M.v[i].value;
}

BOOL WatchWindowValueChangedGetIsValidAndLength(const char *pathname, const char *sep, const char *node,
                                                const char *value, int *length, int window)
{
	const char *type;
	char *e;
	int obj;
	char **s = slot(pathname, sep, node, window, &type, &obj);
	long l;
	double d;
	M.pendslot = NULL;
	if (!s || !value) return 0;
	if (strstr(type, "Int") || strstr(type, "UInt")) {
		l = strtol(value, &e, 10);
		if (!*value || *e) return 0;
		snprintf(M.pending, sizeof M.pending, "%ld", l);
	} else if (strstr(type, "Real")) {
		d = strtod(value, &e);
		if (!*value || *e) return 0;
		snprintf(M.pending, sizeof M.pending, "%g", d);
	} else if (!strcmp(type, "Boolean")) {
		if (strcasecmp(value, "true") && strcasecmp(value, "false") && strcmp(value, "1") && strcmp(value, "0")) return 0;
		snprintf(M.pending, sizeof M.pending, "%s", !strcasecmp(value, "true") || !strcmp(value, "1") ? "True" : "False");
	} else {
		snprintf(M.pending, sizeof M.pending, "%s", value);
	}
	M.pendslot = s;
	if (length) *length = (int)strlen(M.pending);
	return 1;
}

/* Takes the value checked just before: the buffer holds length characters and a terminator. */
void WatchWindowGetFormattedValue(const char *pathname, const char *sep, const char *node, char *buf, int length, int window)
{
	if (!M.pendslot) return;
	set(M.pendslot, M.pending);
	M.pendslot = NULL;
	out(buf, length + 1, M.pending);
	M.modified = 1;
}

BOOL WatchWindowSetValueLimits(const char *pathname, const char *sep, const char *node, int window)
{
	const char *type;
	int obj;
	return slot(pathname, sep, node, window, &type, &obj) != NULL;
}

void WatchWindowLocateDevice(const char *pathname, const char *sep, const char *node, int window)
{
	const char *type;
	int obj;
	if (!slot(pathname, sep, node, window, &type, &obj)) return;
	if (window == 3) locate(obj);
	else locate_var(bare(node), obj > 0 && isctx(obj) ? obj : 0, obj > 0 && M.n[obj].kind == K_LIB ? obj : 0);
}

void WatchWindowFindReference(const char *parent, const char *node, int window) { find_refs(bare(node), 0, 0); }

/* ---------------------------------------------------------------- debugger and breakpoints */

BOOL dbgGetBreakpointsEnabled(void) { return M.bpenabled; }
void dbgSetBreakpointsEnabled(BOOL on) { M.bpenabled = on; }
BOOL dbgGetRunStateIsRunning(void) { return M.state == ST_RUNNING; }
BOOL dbgGetRunStateIsStopped(void) { return M.state == ST_STOPPED; }
BOOL dbgGetRunStateIsPaused(void) { return M.state == ST_PAUSED; }
BOOL dbgGetRunStateIsErrored(void) { return M.state == ST_ERRORED; }
BOOL dbgGetDebuggingEnabled(void) { return M.flavor != 2; }
void dbgPause(void) { if (M.state == ST_RUNNING) M.state = ST_PAUSED; }
void dbgStop(void) { M.depth = 0; M.state = ST_STOPPED; }

void dbgRun(void)
{
	if (M.state == ST_RUNNING) return;
	if (M.state == ST_PAUSED) M.resume = 1;
	else start();
	M.state = ST_RUNNING;
}

void dbgStepIntoFunc(void) { if (!begin_step()) { step(1); settle(); } }
void dbgStepOverFunc(void) { if (!begin_step()) { step(0); settle(); } }
void dbgStepOutOfFunc(void) { if (M.state == ST_PAUSED) { pop(); settle(); } }

static Node *bp(H o) { int i = any(o); return i > 0 ? &M.n[i] : &M.n[0]; } /* node 0: a blank */

BOOL DebuggerInternal_ToggleBreakpoint(H o)
{
	Node *n = bp(o);
	if (n == &M.n[0]) return 0;
	n->bp = !n->bp;
	n->active = 1; n->gotexpr = n->gotmsg = n->cont = n->hittype = n->hitvalue = n->hits = 0;
	M.modified = 1;
	return n->bp;
}

BOOL DebuggerInternal_IsContextSecured(H o) { return contextIsSecured(o); }
BOOL DebuggerInternal_GetIsBreakpointImported(H o) { int i = any(o); return i > 0 && M.n[M.n[root(i)].lib].libkind == LK_EXTERNAL; }
BOOL DebuggerInternal_GetActivateBreakpoint(H o) { return bp(o)->bp && bp(o)->active; }
void DebuggerInternal_SetActivateBreakpoint(H o, BOOL on) { bp(o)->active = on; }
BOOL DebuggerInternal_GetGotBreakpointExpression(H o) { return bp(o)->gotexpr; }
void DebuggerInternal_SetGotBreakpointExpression(H o, BOOL on) { bp(o)->gotexpr = on; }
const char *DebuggerInternal_GetBreakpointExpression(H o) { return S(bp(o)->expr); }
void DebuggerInternal_SetBreakpointExpression(H o, const char *e) { if (bp(o) != &M.n[0]) set(&bp(o)->expr, e); }
int DebuggerInternal_GetHitCountType(H o) { return bp(o)->hittype; }
int DebuggerInternal_SetHitCountType(H o, int t) { return bp(o)->hittype = t; }
int DebuggerInternal_GetHitCountValue(H o) { return bp(o)->hitvalue; }
int DebuggerInternal_SetHitCountValue(H o, int v) { return bp(o)->hitvalue = v; }
BOOL DebuggerInternal_GetGotBreakpointPrintMessage(H o) { return bp(o)->gotmsg; }
void DebuggerInternal_SetGotBreakpointPrintMessage(H o, BOOL on) { bp(o)->gotmsg = on; }
const char *DebuggerInternal_GetBreakpointPrintMessage(H o) { return S(bp(o)->msg); }
void DebuggerInternal_SetBreakpointPrintMessage(H o, const char *m) { if (bp(o) != &M.n[0]) set(&bp(o)->msg, m); }
BOOL DebuggerInternal_GetContinueRun(H o) { return bp(o)->cont; }
void DebuggerInternal_SetContinueRun(H o, BOOL on) { bp(o)->cont = on; }

char *DebuggerInternal_GetBreakpointSymbolValue(H o, const char *name)
{
	int i = any(o);
	const char *v = i > 0 ? value_of(i, S(name)) : NULL;
	return v ? strdup(v) : NULL;
}

BOOL workspaceIsBreakpointsActivated(void) { return M.bpactivated; }
void workspaceSyncBreakpointsActivated(void) { M.bpactivated = 1; }
void workspaceSyncBreakpointsDeactivated(void) { M.bpactivated = 0; }

/* ---------------------------------------------------------------- profiler */

static int prof_cmp(const void *a, const void *b)
{
	const Node *x = &M.n[*(const int *)a], *y = &M.n[*(const int *)b];
	int d = M.psort == 1 ? (x->runs > y->runs) - (x->runs < y->runs) :
	        M.psort >= 2 ? (x->ms > y->ms) - (x->ms < y->ms) : strcmp(x->title, y->title);
	return M.pdesc ? -d : d;
}

static int prof_rows(void) /* profiled objects into items, in the chosen order */
{
	int i, k = 0;
	for (i = 1; i < M.nn; i++)
		if ((M.n[i].kind == K_OBJ || M.n[i].kind == K_UO) && live(i) && (M.n[i].runs || M.pzero)) items[k++] = i;
	qsort(items, (size_t)k, sizeof *items, prof_cmp);
	return k;
}

static void prof_clear(void) { int i; for (i = 1; i < M.nn; i++) { M.n[i].runs = 0; M.n[i].ms = 0; } }

void profilerInitialize(void) { prof_clear(); M.profiling = 0; }
void profilerFree(void) { prof_clear(); M.profiling = 0; }
void profilerStart(void) { M.profiling = 1; }
void profilerStop(void) { M.profiling = 0; }
void profilerClearResults(void) { prof_clear(); }
void profilerDoubleClickItem(int row) { if (row >= 0 && row < prof_rows()) locate(items[row]); }

void profilerColumnSort(int column)
{
	M.pdesc = column == M.psort ? !M.pdesc : 0;
	M.psort = column;
}

void profilerOptionsChanged(int digitsPerTime, int digitsTime, BOOL showZero, BOOL overwrite, BOOL comma)
{
	M.pdigitsper = digitsPerTime; M.pdigits = digitsTime;
	M.pzero = showZero; M.poverwrite = overwrite; M.pcomma = comma;
}

void profilerSaveResults(const char *file)
{
	char p[PATH_MAX], sep = M.pcomma ? ',' : '\t', *name;
	FILE *f = fopen(path(file, p), M.poverwrite ? "w" : "a");
	int i, n = prof_rows(), o;
	if (!f) { report("caution", "cannot write the profiler results"); return; }
	fprintf(f, "Object%cExecutions%cTime (ms)%cTime per execution (ms)\n", sep, sep, sep);
	for (i = 0; i < n; i++) {
		o = items[i];
		name = fullname(o);
		fprintf(f, "%s%c%d%c%.*f%c%.*f\n", name, sep, M.n[o].runs, sep, M.pdigits, M.n[o].ms, sep,
		        M.pdigitsper, M.n[o].runs ? M.n[o].ms / M.n[o].runs : 0.0);
		free(name);
	}
	fclose(f);
}

/* ---------------------------------------------------------------- XY displays and traces */

static int trace_at(H disp, int index)
{
	int d = any(disp), i;
	for (i = 1; i < M.nn && d > 0; i++) if (M.n[i].kind == K_TRACE && M.n[i].parent == d && index-- == 0) return i;
	return 0;
}

BOOL xyDisplayGetIsPolar(H d) { int i = any(d); return i > 0 && M.n[i].polar; }
int xyDisplayGetNumOfScales(H d) { int i = any(d); return i > 0 ? M.n[i].scales : 0; }
int xyDisplayGetNumOfTraces(H d) { int k = 0; while (trace_at(d, k)) k++; return k; }
H xyDisplayGetTraceAt(H d, int index) { return index >= 0 ? h(T_NODE, trace_at(d, index)) : NULL; }
const char *xyTraceGetName(H t) { return bp(t)->title; }
void xyTraceSetName(H t, const char *name) { if (bp(t) != &M.n[0]) { set(&bp(t)->title, name); M.modified = 1; } }
int xyTraceGetIndexOfScale(H t) { return bp(t)->scale; }
int xyTraceGetColorIndex(H t) { return bp(t)->color; }
int xyTraceGetLineType(H t) { return bp(t)->line; }
int xyTraceGetPointType(H t) { return bp(t)->point; }
void xyTraceSetColorIndex(H t, int c) { bp(t)->color = c; M.modified = 1; }
void xyTraceSetLineType(H t, int l) { bp(t)->line = l; M.modified = 1; }
void xyTraceSetPointType(H t, int p) { bp(t)->point = p; M.modified = 1; }

int xyTraceGetDefaultColorIndex(H t) /* traces take the standard colours in turn, from 2 */
{
	int i = any(t), k, n = 0;
	for (k = 1; k < i && i > 0; k++) n += M.n[k].kind == K_TRACE && M.n[k].parent == M.n[i].parent;
	return 2 + n % 14;
}

void xyTraceSetIndexOfScale(H t, H disp, int scale)
{
	int d = any(disp), max = d > 0 ? M.n[d].scales - 1 : 0;
	bp(t)->scale = scale < 0 ? 0 : scale > max ? max : scale;
	M.modified = 1;
}

/* ---------------------------------------------------------------- views hosted in objects */

void veeViewsNotifyFocusSetTo(H view) { M.focus = any(view); }
void veeViewsMakeModelZEA(H view) { while (M.nedit) free(M.edit[--M.nedit]); }

void veeViewsSetStrDotNet(H view, const char *value, int index)
{
	if (index < 0 || index >= 256) return;
	while (M.nedit <= index) M.edit[M.nedit++] = dup("");
	set(&M.edit[index], value);
}

void veeViewsDoFullAcceptDotNet(H view)
{
	int o = any(view), i;
	if (o <= 0) return;
	free(M.n[o].text);
	M.n[o].text = NULL;
	for (i = 0; i < M.nedit; i++) addtext(o, M.edit[i]);
	veeViewsMakeModelZEA(view);
	M.modified = 1;
}

void veeViewNofifyEnumFieldSelectedValueChanged(H view, const char *value)
{
	int o = any(view);
	if (o > 0) { set(&M.n[o].text, value); M.modified = 1; }
}

void evoSetModified(H view) { M.modified = 1; }
void evoTerminalChanged(H view) { M.modified = 1; }
const char *VeeGetDefaultTransText(H view) { int o = any(view); return o > 0 ? S(M.n[o].text) : ""; }

H lParamAddOrigin(short x, short y, H lparam) /* moves the point packed in lParam by (x, y) */
{
	intptr_t v = (intptr_t)lparam;
	int px = (short)(v & 0xFFFF) + x, py = (short)((v >> 16) & 0xFFFF) + y;
	return (H)(intptr_t)((unsigned int)(py & 0xFFFF) << 16 | (unsigned int)(px & 0xFFFF));
}

typedef struct { int view; char *expr, *previous; } Builder;

H buildIntelliBuilder(H view, const char *expr, const char *previous)
{
	Builder *b = calloc(1, sizeof *b);
	b->view = any(view);
	b->expr = dup(expr);
	b->previous = dup(previous);
	return b;
}

void setBuilderExpr(H builder, const char *expr) { if (builder) set(&((Builder *)builder)->expr, expr); }

void freeBuilder(H builder)
{
	Builder *b = builder;
	if (!b) return;
	free(b->expr);
	free(b->previous);
	free(b);
}

/* ---------------------------------------------------------------- settings and resources */

BOOL isVeeModalBehavior(void) { return 0; }
BOOL isMatchBracketEnabled(void) { return 1; }
BOOL isFormulaIntellisenseEnabled(void) { return 1; }
BOOL isDetailView(void) { return !M.panelview; }
BOOL isPanelView(void) { return M.panelview; }
BOOL workspaceIsVeerunContextMenuPopup(void) { return 0; }
int getDebugLevel(void) { return M.debuglevel; }
short veeErrorNumberForeDotNetGetEvsaTro(void) { return 3994; }
short veeErrorNumberForeDotNetEventConnectFailed(void) { return 3992; }
short veeErrorNumberForEvoFailed(void) { return 352; }
const char *SCPIXMLDirName(void) { return "scpi"; }
int VEERUNDLL_QFULLNAMEgetStrlen(void) { return (int)strlen(S(M.file)); }
void VEERUNDLL_QFULLNAMEcopy(char *buf, int length) { out(buf, length + 1, M.file); }
int VEE_PROGRAMS_DIRgetStrlen(void) { return (int)strlen(M.progdir); }
void VEE_PROGRAMS_DIRcopy(char *buf, int length) { out(buf, length + 1, M.progdir); }
int instrumentManager_GetValidBoardNumber(int next, int previous) { return next >= 0 && next <= 99 ? next : previous; }

static const unsigned char colors[16][3] = {
	{0, 0, 0}, {255, 255, 255}, {255, 0, 0}, {0, 160, 0}, {0, 0, 255}, {255, 255, 0}, {0, 255, 255},
	{255, 0, 255}, {128, 128, 128}, {192, 192, 192}, {64, 64, 64}, {255, 128, 0}, {128, 64, 0},
	{255, 160, 192}, {128, 0, 128}, {0, 0, 128}};

void propGetRgbOfColorIndex(int index, short *r, short *g, short *b)
{
	const unsigned char *c = colors[index >= 0 && index < 16 ? index : 0];
	*r = c[0]; *g = c[1]; *b = c[2];
}

BOOL httpServerEnabled(void) { return M.httpon; }
int httpGetPortNumber(void) { return M.httpport; }
void httpGetDirectory(char *buf, int capacity) { out(buf, capacity, M.httpdir); }
double httpGetTimeout(void) { return M.httptimeout; }
void httpSetTimemout(double seconds) { M.httptimeout = seconds; }
int http_listen(int port, const char *dir, double timeout); /* http.c */
void http_close(void);
void httpStopServer(void) { http_close(); M.httpon = 0; }

void httpStartServer(int port)
{
	char msg[64];
	int p;
	httpStopServer();
	if ((p = http_listen(port, M.httpdir, M.httptimeout)) < 0) {
		snprintf(msg, sizeof msg, "cannot start the web server on port %d", port);
		report("caution", msg);
		return;
	}
	M.httpon = 1;
	M.httpport = p;
}

H workspaceLoadManagedImageFromResource(const char *name) { return blank_hbitmap(16, 16, 0); }

/* The mini map: the active window's workspace reaches past its objects by a margin and is at
 * least the detail view, whose size this stand-in, drawing nothing, takes as 320 by 240. */
#define VIEW_W 320
#define VIEW_H 240
static void workspace_size(int *w, int *h)
{
	int i;
	*w = VIEW_W; *h = VIEW_H;
	for (i = 1; i < M.nn; i++)
		if ((M.n[i].kind == K_OBJ || M.n[i].kind == K_UO) && M.n[i].parent == M.active && live(i)) {
			if (M.n[i].x + M.n[i].w + 20 > *w) *w = M.n[i].x + M.n[i].w + 20;
			if (M.n[i].y + M.n[i].h + 20 > *h) *h = M.n[i].y + M.n[i].h + 20;
		}
}

/* The mini map reads the four numbers as the view's horizontal and vertical scroll position,
 * width and height, in that order. */
BOOL MiniMapWindowGetBMP(H *bmp, int *x, int *y, int *width, int *height)
{
	int w, h;
	if (!workspaceOpenWindowsExist()) return 0;
	workspace_size(&w, &h);
	free_hbitmap(*bmp);
	*bmp = blank_hbitmap(w, h, 0xFFFFFFFF); /* the workspace, drawn blank */
	*x = M.scrollx; *y = M.scrolly; *width = VIEW_W; *height = VIEW_H;
	return 1;
}

BOOL ReleaseBMPhandle(H *bmp)
{
	free_hbitmap(*bmp);
	*bmp = NULL;
	return 1;
}

BOOL ScrollDetailView(int dx, int dy) /* by an offset, kept inside the workspace */
{
	int w, h, x = M.scrollx + dx, y = M.scrolly + dy;
	workspace_size(&w, &h);
	M.scrollx = x < 0 ? 0 : x > w - VIEW_W ? w - VIEW_W : x;
	M.scrolly = y < 0 ? 0 : y > h - VIEW_H ? h - VIEW_H : y;
	return 1;
}

BOOL SendMailForMinimap(const char *file, const char *subject) { return 0; } /* no mail system here */

/* Every backslash in a quoted part must start an escape that exists. */
BOOL isQuoteStrLegal(const char *s)
{
	int in = 0;
	for (; s && *s; s++) {
		if (*s == '"') in = !in;
		else if (in && *s == '\\' && (!*++s || !strchr("ntrbfv\\\"'01234567", *s))) return 0;
	}
	return 1;
}

/* ActiveX automation references: a browsed file gives a type library whose clsid comes from
 * its path; the list built from the dialog becomes the program's references. */
static H tlib(H objc, const char *file)
{
	char p[PATH_MAX], clsid[64], *base;
	unsigned int hash = 5381;
	const char *c;
	int t;
	FILE *f = fopen(path(file, p), "r");
	if (!f) return NULL;
	fclose(f);
	for (c = p; *c; c++) hash = hash * 33 + (unsigned char)*c;
	snprintf(clsid, sizeof clsid, "{%08X-0000-0000-0000-%012X}", hash, (unsigned int)strlen(p));
	base = strrchr(p, '/') ? strrchr(p, '/') + 1 : p;
	base[strcspn(base, ".")] = 0;
	t = add(K_TLIB, 0, base, "TypeLibrary");
	M.n[t].params = dup(clsid);
	M.n[t].file = dup(file);
	return h(T_NODE, t);
}

H activeXAutomationAssignDialog(H objc, H control) { return h(T_DLG, 2); }
H activeXAutomationFreeDialog(H objc) { return NULL; }

H activeXAutomationBrowseDLL(H objc, const char *file, char **clsid)
{
	H t = tlib(objc, file);
	*clsid = t ? dup(M.n[any(t)].params) : NULL;
	return t;
}

char *activeXAutomationGetLibClsid(H objc, H t) { int i = any(t); return i > 0 ? dup(M.n[i].params) : NULL; }

H activeXConstructList(H objc, H t, H *head, H tail)
{
	int i = any(t), last = any(tail);
	if (i <= 0) { *head = last > 0 ? h(T_NODE, M.n[last].head) : NULL; return tail; }
	M.n[i].head = last > 0 ? M.n[last].head : i;
	M.n[i].next = 0;
	if (last > 0) M.n[last].next = i;
	*head = h(T_NODE, M.n[i].head);
	return t;
}

void activeXAutomationApplyChange(H objc, H head)
{
	int i;
	for (i = 1; i < M.nn; i++) if (M.n[i].kind == K_TLIB) M.n[i].flags &= ~F_REF;
	for (i = any(head); i > 0; i = M.n[i].next) M.n[i].flags |= F_REF;
	M.modified = 1;
}

H defPrefAssignDialog(H objc, H control) { return h(T_DLG, 3); }
H defPrefFreeDialog(H objc) { return NULL; }
BOOL defPrefApplySettings(H objc) { return 1; }
BOOL defPrefReadSysConfigSucceed(void) { return 1; } /* the built-in defaults are always there */

/* ---------------------------------------------------------------- cautions and errors */

void objectAddCautionInfo(const char *s) { note(s); }
void addCautionInfo(const char *s) { note(s); }
void addErrorInfo(const char *s) { note(s); }
void objectReportCaution(const char *s) { report("caution", s); }
void reportCaution(const char *s) { report("caution", s); }
void reportError(short num) { error(num, NULL); }
void reportErrorWithStr(short num, const char *s) { error(num, s); }
void veerunWriteErrorEventLog(const char *s) { report("event log", s); }

/* ---------------------------------------------------------------- menu messages (selectors) */

static const char *selname(H selector)
{
	intptr_t v = (intptr_t)selector, i = v & 0xFFFFFF;
	return (v & ~(intptr_t)0xFFFFFF) == T_SEL && i >= 1 && i <= M.nsel ? M.sel[i - 1] : NULL;
}

static int running(void) { return M.state == ST_RUNNING || M.state == ST_PAUSED; }

static int among(const char *s, const char *const *list)
{
	for (; *list; list++) if (!strcmp(s, *list)) return 1;
	return 0;
}

/* Selectors that change the program: refused while it runs. */
static const char *const edits[] = {"new:", "open:", "merge:", "getDevicesFrom:", "undo:", "redo:", "cut:", "paste:",
	"addToPanel:", "createObject:", "createObjectByName:", "createEvo:", "alignLeft:", "alignHorizontalCenter:",
	"alignRight:", "alignTop:", "alignVerticalCenter:", "alignBottom:", NULL};
static const char *const others[] = {"save:", "saveAs:", "copy:", "toggleBreakpoint:", "pause:", "home:", "find:",
	"showExecutionFlow:", "showDataFlow:", "activateWindow:", "createProcess:", "printScreen:", "help:", "about:",
	"exit:", "notRunning", "running", "mergeAllowed", "neverVisible", NULL};
static const char *const onselection[] = {"cut:", "copy:", "toggleBreakpoint:", "addToPanel:", "alignLeft:",
	"alignHorizontalCenter:", "alignRight:", "alignTop:", "alignVerticalCenter:", "alignBottom:", NULL};

static int selected(int *buf) /* the selected objects of the active window */
{
	int i, k = 0;
	for (i = 1; i < M.nn; i++)
		if ((M.n[i].kind == K_OBJ || M.n[i].kind == K_UO) && M.n[i].parent == M.active && (M.n[i].flags & F_SELECTED)) buf[k++] = i;
	return k;
}

/* The active window's view handles every selector understood that has something to act on. */
H ocmsgFindCmdTargetReceiverForSelector(H selector)
{
	const char *s = selname(selector);
	if (!s || !(among(s, edits) || among(s, others)) || (among(s, edits) && running())) return NULL;
	if ((!strcmp(s, "undo:") && !M.nundo) || (!strcmp(s, "redo:") && !M.nredo) || (!strcmp(s, "paste:") && !M.clip) ||
	    (among(s, onselection) && !selected(items)))
		return NULL;
	return h(T_VIEW, M.active);
}

static void copy_selection(void) /* the selected objects into a holder on the clipboard */
{
	static int sel[MAXN];
	int k = selected(sel), i;
	if (!k) return;
	if (M.clip) delete_tree(M.clip);
	M.clip = add(K_UO, -1, "Clipboard", "Clipboard");
	M.n[M.clip].flags |= F_HOLDER;
	for (i = 0; i < k; i++) copy_tree(sel[i], M.clip, 0);
}

static void align(const char *how) /* left, right, top, bottom to the outermost; centers to the first */
{
	static int sel[MAXN];
	int k = selected(sel), i, v = 0;
	Node *n;
	for (i = 0; i < k; i++) {
		n = &M.n[sel[i]];
		if (!strcmp(how, "alignLeft:")) v = !i || n->x < v ? n->x : v;
		else if (!strcmp(how, "alignRight:")) v = !i || n->x + n->w > v ? n->x + n->w : v;
		else if (!strcmp(how, "alignTop:")) v = !i || n->y < v ? n->y : v;
		else if (!strcmp(how, "alignBottom:")) v = !i || n->y + n->h > v ? n->y + n->h : v;
		else if (!i) v = !strcmp(how, "alignHorizontalCenter:") ? n->x + n->w / 2 : n->y + n->h / 2;
	}
	for (i = 0; i < k; i++) {
		n = &M.n[sel[i]];
		if (!strcmp(how, "alignLeft:")) n->x = v;
		else if (!strcmp(how, "alignRight:")) n->x = v - n->w;
		else if (!strcmp(how, "alignTop:")) n->y = v;
		else if (!strcmp(how, "alignBottom:")) n->y = v - n->h;
		else if (!strcmp(how, "alignHorizontalCenter:")) n->x = v - n->w / 2;
		else n->y = v - n->h / 2;
	}
	M.modified = 1;
}

extern char **environ;

static void spawn(const char *command) /* runs a program: its path, then its arguments */
{
	char p[PATH_MAX];
	wordexp_t we;
	pid_t pid;
	if (wordexp(S(command), &we, WRDE_NOCMD) || !we.we_wordc) { report("caution", "no program to start"); return; }
	if (posix_spawnp(&pid, path(we.we_wordv[0], p), NULL, NULL, we.we_wordv, environ)) report("caution", "cannot start the program");
	wordfree(&we);
}

static void send(H receiver, H selector, const char *a1, const char *a2)
{
	static int sel[MAXN];
	const char *s = selname(selector), *dot;
	int c = any(receiver), k, i, o;
	char *name;
	FILE *f;
	if (!s || !(among(s, edits) || among(s, others))) { fprintf(stderr, "veerun90: message %s not understood\n", S(s)); return; }
	if (c <= 0 || (among(s, edits) && running())) return;
	if (among(s, edits) && strcmp(s, "new:") && strcmp(s, "open:") && strcmp(s, "undo:") && strcmp(s, "redo:")) before_change();
	if (!strcmp(s, "new:")) { reset(); clear_undo(); }
	else if (!strcmp(s, "open:")) { if (a1) workspaceOpenFile(a1); } /* without a file: the file dialog picks none */
	else if (!strcmp(s, "merge:") || !strcmp(s, "getDevicesFrom:")) { if (a1) merge(a1, P_MERGE); }
	else if (!strcmp(s, "save:")) { if (M.file) save(M.file); }
	else if (!strcmp(s, "saveAs:")) { if (a1) save(a1); }
	else if (!strcmp(s, "undo:")) undo_redo(M.undo, &M.nundo, M.redo, &M.nredo);
	else if (!strcmp(s, "redo:")) undo_redo(M.redo, &M.nredo, M.undo, &M.nundo);
	else if (!strcmp(s, "copy:")) copy_selection();
	else if (!strcmp(s, "cut:")) {
		copy_selection();
		for (k = selected(sel), i = 0; i < k; i++) delete_tree(sel[i]);
		M.modified = 1;
	} else if (!strcmp(s, "paste:")) workspacePerformPasteAction();
	else if (!strcmp(s, "addToPanel:")) {
		for (k = selected(sel), i = 0; i < k; i++) M.n[sel[i]].flags |= F_PANEL;
		if (k) { M.n[M.active].flags |= F_PANEL; M.modified = 1; }
	} else if (!strcmp(s, "toggleBreakpoint:")) {
		for (k = selected(sel), i = 0; i < k; i++) DebuggerInternal_ToggleBreakpoint(h(T_NODE, sel[i]));
	} else if (!strncmp(s, "align", 5)) align(s);
	else if (!strcmp(s, "pause:")) dbgPause();
	else if (!strcmp(s, "home:")) M.scrollx = M.scrolly = 0;
	else if (!strcmp(s, "find:")) M.findctx = M.active; /* the find dialog starts in the active window */
	else if (!strcmp(s, "showExecutionFlow:")) M.execflow = !M.execflow;
	else if (!strcmp(s, "showDataFlow:")) M.dataflow = !M.dataflow;
	else if (!strcmp(s, "exit:")) workspaceConfirmQuit(); /* closing the main window is the application's */
	else if (!strcmp(s, "createProcess:")) spawn(a1);
	else if (!strcmp(s, "activateWindow:")) {
		for (i = 1; i < M.nn && a1; i++) {
			if (!isctx(i) || !live(i)) continue;
			name = fullname(i);
			if (!strcmp(name, a1)) { open_ctx(i); i = M.nn; }
			free(name);
		}
	} else if (!strcmp(s, "createObject:")) {
		if (!isctx(c) || !a1 || !*a1 || !(f = fmemopen((void *)a1, strlen(a1), "r"))) return;
		parse(f, P_MERGE, c);
		fclose(f);
		M.modified = 1;
	} else if (!strcmp(s, "createObjectByName:") || !strcmp(s, "createEvo:")) {
		if (!isctx(c) || !a1 || !*a1) return;
		dot = strrchr(a1, '.');
		o = add(K_OBJ, c, s[6] == 'E' && dot ? dot + 1 : a1, s[6] == 'E' ? "Evo" : a1);
		if (!o) return;
		M.n[o].id = newid();
		if (s[6] == 'E') { addtext(o, a1); addtext(o, S(a2)); } /* the add-in's class and assembly */
		select_only(c, o);
		M.modified = 1;
	} /* printScreen:, help: and about: only draw */
}

void ocmsgCallMethodWithParmsVoidReturningVoid(H receiver, H selector) { send(receiver, selector, NULL, NULL); }
void ocmsgCallMethodWithParmsStringReturningVoid(H receiver, H selector, const char *arg) { send(receiver, selector, arg, NULL); }
void ocmsgCallMethodWithTwoParmsStringReturningVoid(H receiver, H selector, const char *a1, const char *a2) { send(receiver, selector, a1, a2); }

/* The state checks of menu items (their VisibleWhen). */
BOOL ocmsgCallMethodWithParmsVoidReturningBool(H receiver, H selector)
{
	const char *s = selname(selector);
	if (!s || any(receiver) <= 0) return 0;
	if (!strcmp(s, "notRunning")) return !running();
	if (!strcmp(s, "running")) return M.state == ST_RUNNING;
	if (!strcmp(s, "mergeAllowed")) return !running() && workspaceOpenWindowsExist();
	return 0; /* neverVisible, and selectors that answer nothing */
}

/* ---------------------------------------------------------------- windows */

char *workspaceWindowName(H window) { int c = any(window); return isctx(c) ? fullname(c) : NULL; }
void workspaceOpenWindow(H window) { int c = any(window); if (isctx(c) && live(c)) open_ctx(c); }

static int imported(int i) { int l = M.n[root(i)].lib; return l > 0 && M.n[l].libkind != LK_LOCAL; }

static int changeable(H carrier) /* a user function or user object that may be changed now */
{
	int i = any(carrier);
	return i > 0 && (M.n[i].kind == K_UF || M.n[i].kind == K_UO) && live(i) && !imported(i) && !contextIsSecured(carrier) && !running();
}

BOOL ctxCarrierDeleteAllowed(H carrier) { return changeable(carrier); }
BOOL ctxCarrierCloneAllowed(H carrier) { return changeable(carrier); }

/* ---------------------------------------------------------------- object properties */

/* The property record both sides share (VeeProperty.cs): which property, its type, and the views
 * it shows in (1 detail, 2 panel). The handle is T_PROP plus the row of the table below plus 1. */
typedef struct { intptr_t handle; int type; int filter; } VeeProp;
enum { PT_STRING = 1, PT_LONG = 4, PT_MULTILINE = 6, PT_COLOR = 7, PT_BOOLEAN = 10, PT_ENUM = 11, PT_SIZE = 18, PT_LOCATION = 19, PT_XYTRACES = 32 };
enum { PK_OBJ = 1, PK_UO = 2, PK_UF = 4, PK_MAIN = 8, PK_XY = 16 };
enum { P_TITLE, P_TYPE, P_ID, P_DESC, P_TEXT, P_PRIVATE, P_LOC, P_SIZE, P_PANEL, P_COLOR, P_BP, P_HITKIND, P_HITVALUE, P_TRACES, NPROPS };
static const struct { const char *name, *category, *desc; int type, filter, kinds; } props[NPROPS] = {
	{"Title", "General", "The title the object shows.", PT_STRING, 3, PK_OBJ | PK_UO | PK_UF | PK_MAIN},
	{"Type", "General", "The kind of object.", PT_STRING, 3, PK_OBJ},
	{"Id", "General", "The object's number in the program.", PT_LONG, 3, PK_OBJ | PK_UO},
	{"Description", "General", "What the context does.", PT_STRING, 3, PK_UO | PK_UF | PK_MAIN},
	{"Text", "General", "The formula or transactions the object holds.", PT_MULTILINE, 3, PK_OBJ},
	{"Private", "General", "Only the functions of its own library can call it.", PT_BOOLEAN, 3, PK_UF},
	{"Location", "Layout", "The upper left corner in its window.", PT_LOCATION, 3, PK_OBJ | PK_UO},
	{"Size", "Layout", "The width and height.", PT_SIZE, 3, PK_OBJ | PK_UO},
	{"Show On Panel", "Layout", "The object is on its window's panel view.", PT_BOOLEAN, 3, PK_OBJ | PK_UO},
	{"Background Color", "Appearance", "The color the object is drawn in.", PT_COLOR, 3, PK_OBJ | PK_UO},
	{"Breakpoint", "Debug", "The run pauses before the object.", PT_BOOLEAN, 1, PK_OBJ | PK_UO},
	{"Hit Count", "Debug", "When the breakpoint pauses the run.", PT_ENUM, 1, PK_OBJ | PK_UO},
	{"Hit Count Value", "Debug", "The count the hit count compares with.", PT_LONG, 1, PK_OBJ | PK_UO},
	{"Traces", "Appearance", "The names, scales, colors, line and point types of the display's traces.", PT_XYTRACES, 3, PK_XY}};
static const char *const hitkinds[] = {"Always", "Equal To", "Multiple Of", "At Least"};
static const char *const colornames[16] = {"Black", "White", "Red", "Green", "Blue", "Yellow", "Cyan", "Magenta", "Gray",
	"Light Gray", "Dark Gray", "Orange", "Brown", "Pink", "Purple", "Navy"};
#define DEFAULT_BG 9 /* Light Gray */

static int pid(const VeeProp *p)
{
	int i = p ? (int)(p->handle & 0xFFFFFF) - 1 : -1;
	return p && (p->handle & ~(intptr_t)0xFFFFFF) == T_PROP && i >= 0 && i < NPROPS ? i : -1;
}

static int kindbit(int i)
{
	int k = i > 0 ? M.n[i].kind : 0;
	return k == K_OBJ ? PK_OBJ | (isxy(i) ? PK_XY : 0) : k == K_UO ? PK_UO : k == K_UF ? PK_UF : k == K_MAIN ? PK_MAIN : 0;
}

static int pnode(const VeeProp *p, H receiver) /* the receiver's node when the property is its, else 0 */
{
	int i = any(receiver), k = pid(p);
	return k >= 0 && (props[k].kinds & kindbit(i)) ? i : 0;
}

static int coded(const char *type) /* the colour coding of a device type, -1 for none */
{
	int k;
	for (k = 0; k < M.ncc; k++) if (!strcmp(M.cctype[k], S(type))) return M.cccolor[k];
	return -1;
}

static int bgcolor(int i) { return M.n[i].bg >= 0 ? M.n[i].bg : coded(M.n[i].type) >= 0 ? coded(M.n[i].type) : DEFAULT_BG; }

static int colorindex(const char *name)
{
	int k;
	for (k = 0; k < 16; k++) if (!strcasecmp(colornames[k], S(name))) return k;
	return -1;
}

static long long pnum(int k, int i) /* numbers, flags, enum ordinals and colours; pairs give their first */
{
	Node *n = &M.n[i];
	switch (k) {
	case P_ID: return n->id;
	case P_PRIVATE: return !!(n->flags & F_PRIVATE);
	case P_PANEL: return !!(n->flags & F_PANEL);
	case P_COLOR: return bgcolor(i);
	case P_BP: return n->bp;
	case P_HITKIND: return n->hittype;
	case P_HITVALUE: return n->hitvalue;
	case P_LOC: return n->x;
	case P_SIZE: return n->w;
	default: return strtoll(k == P_TITLE ? n->title : k == P_TYPE ? n->type : k == P_DESC ? S(n->desc) : S(n->text), NULL, 10);
	}
}

static void ppair(int k, int i, int *x, int *y)
{
	Node *n = &M.n[i];
	*x = k == P_LOC ? n->x : k == P_SIZE ? n->w : (int)pnum(k, i);
	*y = k == P_LOC ? n->y : k == P_SIZE ? n->h : 0;
}

static char *pstr(int k, int i) /* any property as text */
{
	char buf[64];
	int x, y;
	switch (props[k].type) {
	case PT_STRING:
	case PT_MULTILINE:
		return dup(k == P_TITLE ? M.n[i].title : k == P_TYPE ? M.n[i].type : k == P_DESC ? M.n[i].desc : M.n[i].text);
	case PT_BOOLEAN: return dup(pnum(k, i) ? "True" : "False");
	case PT_ENUM: return dup(hitkinds[M.n[i].hittype & 3]);
	case PT_COLOR: return dup(colornames[bgcolor(i) & 15]);
	case PT_SIZE:
	case PT_LOCATION: ppair(k, i, &x, &y); snprintf(buf, sizeof buf, "%d, %d", x, y); return dup(buf);
	default: snprintf(buf, sizeof buf, "%lld", pnum(k, i)); return dup(buf);
	}
}

static int readonly(int k, int i)
{
	return k == P_TYPE || k == P_ID || running() || imported(i) || contextIsSecured(h(T_NODE, i));
}

static int pwritable(const VeeProp *p, H receiver) /* the node to change, kept for undo first; else 0 */
{
	int i = pnode(p, receiver);
	if (!i || readonly(pid(p), i)) return 0;
	before_change();
	return i;
}

static void pset_num(int k, int i, long long v)
{
	Node *n = &M.n[i];
	char buf[32];
	switch (k) {
	case P_PRIVATE: n->flags = v ? n->flags | F_PRIVATE : n->flags & ~F_PRIVATE; break;
	case P_PANEL: n->flags = v ? n->flags | F_PANEL : n->flags & ~F_PANEL; break;
	case P_COLOR: if (v >= 0 && v < 16) n->bg = (int)v; break;
	case P_BP: n->bp = !!v; break;
	case P_HITKIND: if (v >= 0 && v <= 3) n->hittype = (int)v; break;
	case P_HITVALUE: n->hitvalue = (int)v; break;
	case P_LOC: n->x = (int)v; break;
	case P_SIZE: if (v > 0) n->w = (int)v; break;
	case P_TITLE: case P_DESC: case P_TEXT:
		snprintf(buf, sizeof buf, "%lld", v);
		set(k == P_TITLE ? &n->title : k == P_DESC ? &n->desc : &n->text, buf);
		if (k == P_TITLE && n->kind == K_UF) uniq(i);
		break;
	}
}

static void pset_pair(int k, int i, int x, int y)
{
	if (k == P_LOC) { M.n[i].x = x < 0 ? 0 : x; M.n[i].y = y < 0 ? 0 : y; }
	else if (k == P_SIZE) { if (x > 0) M.n[i].w = x; if (y > 0) M.n[i].h = y; }
	else pset_num(k, i, x);
}

static void pset_str(int k, int i, const char *s)
{
	int x, y, e;
	switch (props[k].type) {
	case PT_STRING:
	case PT_MULTILINE:
		if (k == P_TITLE && !*S(s)) return; /* a title can't be empty */
		set(k == P_TITLE ? &M.n[i].title : k == P_DESC ? &M.n[i].desc : &M.n[i].text, s);
		if (k == P_TITLE && M.n[i].kind == K_UF) uniq(i);
		break;
	case PT_BOOLEAN: pset_num(k, i, !strcasecmp(S(s), "true") || !strcmp(S(s), "1")); break;
	case PT_COLOR: pset_num(k, i, colorindex(s)); break;
	case PT_ENUM:
		for (e = 0; e < 4 && strcasecmp(hitkinds[e], S(s)); e++) ;
		pset_num(k, i, e < 4 ? e : atoi(S(s)));
		break;
	case PT_SIZE:
	case PT_LOCATION: if (sscanf(S(s), "%d , %d", &x, &y) == 2) pset_pair(k, i, x, y); break;
	default: pset_num(k, i, strtoll(S(s), NULL, 10));
	}
}

void propDebugSizeofVeeProperty(int size)
{
	if (size != (int)sizeof(VeeProp)) fprintf(stderr, "veerun90: VeeProperty is %d bytes there, %d here\n", size, (int)sizeof(VeeProp));
}

int propNumPropertiesForVeeCarrier(H owner, int *filterBit)
{
	*filterBit = M.panelview ? 2 : 1;
	return kindbit(any(owner)) ? NPROPS : 0;
}

void propertyForVeeCarrierAtIndex(H owner, int index, VeeProp *p)
{
	int ok = kindbit(any(owner)) && index >= 0 && index < NPROPS;
	p->handle = ok ? T_PROP | (index + 1) : 0;
	p->type = ok ? props[index].type : 0;
	p->filter = ok ? props[index].filter : 0;
}

/* An object's own properties are the only property list it holds. */
int propNumPropertiesForVeePropertyList(H owner, int *filterBit) { return propNumPropertiesForVeeCarrier(owner, filterBit); }
void propertyForVeePropertyListAtIndex(H owner, int index, VeeProp *p) { propertyForVeeCarrierAtIndex(owner, index, p); }
H propPropertyReceiverForProperty(H carrier, const VeeProp *p) { return pid(p) >= 0 ? h(T_NODE, any(carrier)) : NULL; }

static const char *ptext(const VeeProp *p, int what) /* 0 name, 1 category, 2 description */
{
	int k = pid(p);
	return k < 0 ? "" : what == 0 ? props[k].name : what == 1 ? props[k].category : props[k].desc;
}

int propInternalNameStrlen(const VeeProp *p) { return (int)strlen(ptext(p, 0)); }
void propCopyInternalName(const VeeProp *p, char *buf, int len) { out(buf, len, ptext(p, 0)); }
int propCategoryStrlen(const VeeProp *p) { return (int)strlen(ptext(p, 1)); }
void propCopyCategory(const VeeProp *p, char *buf, int len) { out(buf, len, ptext(p, 1)); }
int propDescriptionStrlen(const VeeProp *p) { return (int)strlen(ptext(p, 2)); }
void propCopyDescription(const VeeProp *p, char *buf, int len) { out(buf, len, ptext(p, 2)); }

int propEnumNumEnumValues(const VeeProp *p, H r) { return pnode(p, r) && pid(p) == P_HITKIND ? 4 : 0; }
int propEnumGetEnumValueStrLenAtIndex(const VeeProp *p, H r, int index)
{
	return index >= 0 && index < propEnumNumEnumValues(p, r) ? (int)strlen(hitkinds[index]) : 0;
}

void propEnumGetEnumValueAtIndex(const VeeProp *p, H r, int index, char *buf, int len, int *ordinal)
{
	int ok = index >= 0 && index < propEnumNumEnumValues(p, r);
	out(buf, len, ok ? hitkinds[index] : "");
	*ordinal = ok ? index : -1;
}

BOOL propGetPropertyIsBrowsable(const VeeProp *p, H r) { return pnode(p, r) > 0; }

/* An XY display's Traces property: the display itself, and its type as the help link. */
static int pxy(const VeeProp *p, H r) { return pid(p) == P_TRACES ? pnode(p, r) : 0; }
void propGetPropertyValueXyTracesStringLength(const VeeProp *p, H r, int *len) { int i = pxy(p, r); *len = i ? (int)strlen(M.n[i].type) : 0; }
void propGetPropertyValueXyTracesValues(const VeeProp *p, H r, H *disp, char *buf, int len)
{
	int i = pxy(p, r);
	*disp = i ? h(T_NODE, i) : NULL;
	out(buf, len, i ? M.n[i].type : "");
}
BOOL propGetPropertyIsReadOnly(const VeeProp *p, H r) { int i = pnode(p, r); return !i || readonly(pid(p), i); }
void propRepaintViewAndSetModified(const VeeProp *p, H r) { if (pnode(p, r)) M.modified = 1; }

int propGetPropertyValueStringLength(const VeeProp *p, H r)
{
	int i = pnode(p, r), n;
	char *s;
	if (!i) return 0;
	s = pstr(pid(p), i);
	n = (int)strlen(s);
	free(s);
	return n;
}

void propGetPropertyValueStringValue(const VeeProp *p, H r, char *buf, int len)
{
	int i = pnode(p, r);
	char *s = i ? pstr(pid(p), i) : dup("");
	out(buf, len, s);
	free(s);
}

static long long pget(const VeeProp *p, H r) { int i = pnode(p, r); return i ? pnum(pid(p), i) : 0; }
int propGetPropertyValueInt32(const VeeProp *p, H r) { return (int)pget(p, r); }
long long propGetPropertyValueInt64(const VeeProp *p, H r) { return pget(p, r); }
unsigned short propGetPropertyValueUInt16(const VeeProp *p, H r) { return (unsigned short)pget(p, r); }
double propGetPropertyValueDouble(const VeeProp *p, H r) { return (double)pget(p, r); }
BOOL propGetPropertyValueBoolean(const VeeProp *p, H r) { return pget(p, r) != 0; }
int propGetPropertyValueColorIndex(const VeeProp *p, H r) { return (int)pget(p, r); }

void propGetPropertyValueSizeLocation(const VeeProp *p, H r, int *x, int *y)
{
	int i = pnode(p, r);
	*x = *y = 0;
	if (i) ppair(pid(p), i, x, y);
}

void propGetPropertyValue2Int32s(const VeeProp *p, H r, int *x, int *y) { propGetPropertyValueSizeLocation(p, r, x, y); }

void propGetPropertyValue2Real64s(const VeeProp *p, H r, double *x, double *y)
{
	int a, b;
	propGetPropertyValueSizeLocation(p, r, &a, &b);
	*x = a; *y = b;
}

static void pnumset(const VeeProp *p, H r, long long v) { int i = pwritable(p, r); if (i) pset_num(pid(p), i, v); }
static void ppairset(const VeeProp *p, H r, int x, int y) { int i = pwritable(p, r); if (i) pset_pair(pid(p), i, x, y); }
void propSetPropertyValueInt32(const VeeProp *p, int v, H r) { pnumset(p, r, v); }
void propSetPropertyValueInt64(const VeeProp *p, long long v, H r) { pnumset(p, r, v); }
void propSetPropertyValueUInt16(const VeeProp *p, unsigned short v, H r) { pnumset(p, r, v); }
void propSetPropertyValueDouble(const VeeProp *p, double v, H r) { pnumset(p, r, (long long)v); }
void propSetPropertyValueBoolean(const VeeProp *p, BOOL v, H r) { pnumset(p, r, v != 0); }
void propSetPropertyValueColorIndex(const VeeProp *p, int v, H r) { pnumset(p, r, v); }
void propSetPropertyValueSizeLocation(const VeeProp *p, short x, short y, H r) { ppairset(p, r, x, y); }
void propSetPropertyValue2Int32s(const VeeProp *p, int x, int y, H r) { ppairset(p, r, x, y); }
void propSetPropertyValue2Real64s(const VeeProp *p, double x, double y, H r) { ppairset(p, r, (int)x, (int)y); }
void propSetPropertyValueAnsiString(const VeeProp *p, const char *v, H r) { int i = pwritable(p, r); if (i) pset_str(pid(p), i, v); }

/* ---------------------------------------------------------------- standard colours, colour coding, preferences */

int propNumStandardColors(void) { return 16; }
int propTrueIndexFirstStandardColor(void) { return 0; }
int propColorIndexForName(const char *name) { return colorindex(name); }

int propMaxNameLengthStandardColors(void)
{
	int k, m = 0;
	for (k = 0; k < 16; k++) if ((int)strlen(colornames[k]) > m) m = (int)strlen(colornames[k]);
	return m;
}

int propNameForVeeColorIndex(int index, char *buf, int len)
{
	const char *s = index >= 0 && index < 16 ? colornames[index] : "";
	out(buf, len, s);
	return (int)strlen(s);
}

/* Channels as 16-bit values, the 8-bit channel in the high byte. */
int propGetStdColorInfoAt(int index, int maxNameLen, char *name, short *r, short *g, short *b)
{
	const unsigned char *c = colors[index >= 0 && index < 16 ? index : 0];
	out(name, maxNameLen, index >= 0 && index < 16 ? colornames[index] : "");
	*r = (short)(c[0] * 257); *g = (short)(c[1] * 257); *b = (short)(c[2] * 257);
	return index >= 0 && index < 16 ? index : -1;
}

BOOL ColorCoding_SetInfo(const char *device, const char *color)
{
	int c = colorindex(color), k;
	if (!*S(device) || c < 0) return 0;
	for (k = 0; k < M.ncc && strcmp(M.cctype[k], device); k++) ;
	if (k == M.ncc) { if (k == 64) return 0; M.cctype[M.ncc++] = dup(device); }
	M.cccolor[k] = c;
	return 1;
}

void ColorCoding_Reset(void) { while (M.ncc) free(M.cctype[--M.ncc]); }
BOOL ColorCoding_SelectColor(int index) { return 0; } /* the colour dialog draws nothing: nobody picks, cancelled */

/* The colour dialog draws nothing and nobody picks: the default colour stays chosen. */
void defPrefShowColorDialog(int *selected, int def, int *r, int *g, int *b, char **name)
{
	const unsigned char *c = colors[def >= 0 && def < 16 ? def : 0];
	*selected = def >= 0 && def < 16 ? def : 0;
	*r = c[0]; *g = c[1]; *b = c[2];
	*name = dup(colornames[*selected]);
}

/* "index,r,g,b;..." and "font,size,bold,italic;...": the screen elements in their order. */
void defPrefParseColorCoding(const char *s)
{
	int k = 0;
	for (s = S(s); *s && k < 64; k++, s += *s == ';') {
		M.screencolor[k] = atoi(s);
		s += strcspn(s, ";");
	}
}

void defPrefParseFontSettings(const char *s)
{
	int k = 0, *f;
	for (s = S(s); *s && k < 64; k++, s += *s == ';') {
		f = M.screenfont[k];
		f[0] = f[1] = f[2] = f[3] = 0;
		sscanf(s, "%d,%d,%d,%d", &f[0], &f[1], &f[2], &f[3]);
		s += strcspn(s, ";");
	}
}

void defPrefParsePrintingSettings(const char *element, int grayscale)
{
	int k;
	for (k = 0; k < M.nprint && strcmp(M.printname[k], S(element)); k++) ;
	if (k == M.nprint) { if (k == 64) return; M.printname[M.nprint++] = dup(element); }
	M.printgray[k] = grayscale;
}

BOOL isActiveXEnabled(void) { return M.compat >= 2; }
BOOL isDotNetEnabled(void) { return M.compat >= 3; }

BOOL workspaceAssemblyNamespacesAvailable(void)
{
	int i;
	for (i = 1; i < M.nn; i++) if (M.n[i].kind == K_ASM) return 1;
	return 0;
}

H activeXControlCreatModel(void) { return h(T_DLG, 4); }
H dotNetNamespaceInitializeDialog(H objc, H control) { return h(T_DLG, 5); }
H dotNetNamespaceFreeDialog(H objc) { return NULL; }

/* ---------------------------------------------------------------- instrument manager */

static const char *const iotypes[] = {"", "", "", "Direct I/O", "VXIplug&play", "Panel Driver", "IVI-COM", "Component Driver", "NI-DAQ"};

static int instr(int i) { return i > 0 && i < M.nn && M.n[i].kind == K_INSTR ? i : 0; }

/* Focus 3 is an instrument, whose handle is the item's data. */
void instrumentManager_SelectedNodeChange(int focus, H param, H item) { M.iosel = focus == 3 ? instr(any(param)) : 0; }
H instrumentManager_GetSelectDeviceAddress(void) { return instr(M.iosel) ? M.n[M.iosel].file : NULL; }
BOOL instrumentManager_IsIOModified(void) { return M.iomod; }
BOOL instrumentManager_IsEmbeddedIO(void) { return M.ioembedded; }

void instrumentManager_AddInstrument(void) /* the engine's new instrument, selected */
{
	int i = add(K_INSTR, 0, "newInstrument", "Instrument");
	if (!i) return;
	uniq(i);
	M.n[i].file = dup("");
	M.iosel = i;
	M.iomod = 1;
}

void instrumentManager_DeleteInstrument(void)
{
	if (!instr(M.iosel)) return;
	drop(M.iosel);
	M.iosel = 0;
	M.iomod = 1;
}

void instrumentManager_CreateDevice(int type) /* an I/O object for the selected instrument */
{
	int i = instr(M.iosel), o;
	if (!i || type < 3 || type > 8 || !isctx(M.active) || running()) return;
	before_change();
	if (!(o = add(K_OBJ, M.active, M.n[i].title, iotypes[type]))) return;
	M.n[o].id = newid();
	addtext(o, S(M.n[i].file));
	select_only(M.active, o);
	M.modified = 1;
}

void instrumentManager_SaveConfig(void) /* the configuration is kept with the program */
{
	M.iomod = 0;
	M.ioembedded = 1;
	M.modified = 1;
}

void instrumentManager_ReloadDefaultConfig(void) /* back to the instruments of the program file */
{
	char p[PATH_MAX];
	FILE *f;
	int i;
	for (i = 1; i < M.nn; i++) if (M.n[i].kind == K_INSTR) drop(i);
	M.iosel = M.iomod = 0;
	if (M.file && (f = fopen(path(M.file, p), "r"))) { parse(f, P_IO, 0); fclose(f); }
}

void instrumentManager_LoadTempIOConfig(void) { instrumentManager_ReloadDefaultConfig(); }

BOOL instrumentManager_IsVisaDllLoadSuccessful(void)
{
	void *visa = dlopen("libvisa.so", RTLD_LAZY);
	if (visa) dlclose(visa);
	return visa != NULL;
}

/* ---------------------------------------------------------------- find results and the function and object browser */

void findResults_FindObject(int row)
{
	if (row < 0 || row >= M.nfound || !M.n[M.found[row]].kind) return;
	locate(M.found[row]);
	M.lastfound = M.found[row];
}

void findResults_UnHighlightLastFoundObject(void)
{
	if (M.lastfound > 0 && M.lastfound < M.nn) M.n[M.lastfound].flags &= ~F_SELECTED;
	M.lastfound = 0;
}

/* The object for a browser entry: a call of the user or library function named key (Name or
 * Library.Name), a Get or Set Variable of the global named key, else the built-in function key. */
static int fob_object(const char *key, BOOL setProp)
{
	char name[600], *proto;
	int i, o;
	for (i = 1; i < M.nn && *S(key); i++) {
		if ((M.n[i].kind != K_UF && M.n[i].kind != K_FUNC) || !live(i)) continue;
		snprintf(name, sizeof name, "%s.%s", M.n[M.n[i].lib].title, M.n[i].title);
		if (strcmp(M.n[i].title, key) && strcmp(name, key)) continue;
		proto = prototype(i);
		o = create(proto, M.n[M.n[i].lib].libkind, 1, NULL);
		free(proto);
		return o;
	}
	if (!*S(key)) return 0;
	return create(key, findvar(0, key) >= 0 ? (setProp ? DEV_SET : DEV_GET) : DEV_BUILT_IN, 0, NULL);
}

void fobCreateDevice(const char *path, const char *sep, const char *key, BOOL setProp) { if (!running()) fob_object(key, setProp); }

void fobCopyToClipboard(const char *path, const char *sep, const char *key, BOOL setProp) /* to paste later */
{
	int modified = M.modified, o = fob_object(key, setProp);
	if (!o) return;
	if (M.clip) delete_tree(M.clip);
	M.clip = copy_tree(o, -1, 0);
	delete_tree(o);
	if (M.nundo) free(M.undo[--M.nundo]); /* the program did not change */
	M.modified = modified;
}

/* ---------------------------------------------------------------- .NET events, errors, modes */

/* The handler of an event of object Id is the event handler user function Title_Event. */
H getDotNetEventHandlerUF(H nport, const char *event)
{
	char name[600];
	int o = any(nport), i;
	if (o <= 0 || !*S(event)) return NULL;
	snprintf(name, sizeof name, "%s_%s", M.n[o].title, event);
	for (i = 1; i < M.nn; i++)
		if (M.n[i].kind == K_UF && (M.n[i].flags & F_EVENT) && live(i) && !strcmp(M.n[i].title, name)) return h(T_NODE, i);
	return NULL;
}

/* VARIANTs as the managed side writes them: vt, three reserved words, the value at offset 8.
 * Strings are BSTRs in Mono's layout here: UTF-16 after a 4-byte byte count. */
typedef struct { unsigned short vt, r1, r2, r3; union { long long ll; int i; short s; double d; float f; void *p; signed char c; void *pp[2]; } u; } Variant;
enum { VT_I2 = 2, VT_I4 = 3, VT_R4 = 4, VT_R8 = 5, VT_BSTR = 8, VT_BOOL = 11, VT_I1 = 16, VT_UI1, VT_UI2, VT_UI4, VT_I8, VT_UI8, VT_INT, VT_UINT, VT_BYREF = 0x4000 };

static char *variant_text(const Variant *v)
{
	char buf[64] = "", *s;
	const void *p = v->vt & VT_BYREF ? v->u.p : &v->u;
	const unsigned short *b;
	size_t n, i, k = 0;
	if (!p) return dup("");
	switch (v->vt & 0xFFF) {
	case VT_I1: snprintf(buf, sizeof buf, "%d", *(const signed char *)p); break;
	case VT_UI1: snprintf(buf, sizeof buf, "%u", *(const unsigned char *)p); break;
	case VT_I2: snprintf(buf, sizeof buf, "%d", *(const short *)p); break;
	case VT_UI2: snprintf(buf, sizeof buf, "%u", *(const unsigned short *)p); break;
	case VT_I4: case VT_INT: snprintf(buf, sizeof buf, "%d", *(const int *)p); break;
	case VT_UI4: case VT_UINT: snprintf(buf, sizeof buf, "%u", *(const unsigned int *)p); break;
	case VT_I8: snprintf(buf, sizeof buf, "%lld", *(const long long *)p); break;
	case VT_UI8: snprintf(buf, sizeof buf, "%llu", *(const unsigned long long *)p); break;
	case VT_R4: snprintf(buf, sizeof buf, "%g", *(const float *)p); break;
	case VT_R8: snprintf(buf, sizeof buf, "%.17g", *(const double *)p); break;
	case VT_BOOL: snprintf(buf, sizeof buf, "%s", *(const short *)p ? "True" : "False"); break;
	case VT_BSTR:
		b = *(const unsigned short *const *)p;
		n = b ? ((const unsigned int *)b)[-1] / 2 : 0;
		s = malloc(n * 3 + 1);
		for (i = 0; i < n; i++) {
			unsigned int c = b[i];
			if (c < 0x80) s[k++] = (char)c;
			else if (c < 0x800) { s[k++] = (char)(0xC0 | c >> 6); s[k++] = (char)(0x80 | (c & 63)); }
			else { s[k++] = (char)(0xE0 | c >> 12); s[k++] = (char)(0x80 | (c >> 6 & 63)); s[k++] = (char)(0x80 | (c & 63)); }
		}
		s[k] = 0;
		return s;
	}
	return dup(buf);
}

static void variant_set(Variant *v, const char *s) /* a number, True/False, or a string */
{
	char *e;
	double d = strtod(S(s), &e);
	const unsigned char *c = (const unsigned char *)S(s);
	unsigned int *m, n = 0;
	unsigned short *b;
	memset(v, 0, sizeof *v);
	if (*S(s) && !*e) { v->vt = VT_R8; v->u.d = d; return; }
	if (!strcasecmp(S(s), "true") || !strcasecmp(S(s), "false")) { v->vt = VT_BOOL; v->u.s = (short)(*c == 't' || *c == 'T' ? -1 : 0); return; }
	m = malloc(4 + (strlen(S(s)) + 1) * 2);
	b = (unsigned short *)(m + 1);
	while (*c) {
		unsigned int u = *c++;
		if (u >= 0xE0 && c[0] && c[1]) { u = (u & 15) << 12 | (c[0] & 63) << 6 | (c[1] & 63); c += 2; }
		else if (u >= 0xC0 && c[0]) { u = (u & 31) << 6 | (c[0] & 63); c++; }
		b[n++] = (unsigned short)u;
	}
	b[n] = 0;
	*m = n * 2;
	v->vt = VT_BSTR;
	v->u.p = b;
}

static void call_uf(int u) /* runs user function u to its end, as a Call object would */
{
	int base = M.depth, state = M.state;
	if (M.depth >= DEPTH) return;
	push(u);
	while (M.depth > base) {
		if (current()) step(1);
		else if (--M.depth > base) M.pos[M.depth - 1]++;
	}
	M.state = state;
}

/* The event's arguments go to the handler's input terminals in order; its first output terminal
 * gives the return value. */
void ConvertVariantToVdcAndCallVeeUserFunction(Variant **args, int count, H nport, const char *handler, Variant *ret, int *byRefs)
{
	int u, k, a = 0;
	char *s;
	for (u = 1; u < M.nn; u++) if (M.n[u].kind == K_UF && live(u) && !strcmp(M.n[u].title, S(handler))) break;
	if (u == M.nn) { error(3992, handler); return; }
	for (k = 0; k < M.nt; k++)
		if (M.t[k].obj == u && !M.t[k].out && a < count) {
			s = variant_text(args[a]);
			free(M.t[k].value);
			M.t[k].value = s;
			if (byRefs) byRefs[a] = (args[a]->vt & VT_BYREF) != 0;
			a++;
		}
	call_uf(u);
	for (k = 0; k < M.nt && ret; k++) if (M.t[k].obj == u && M.t[k].out) { variant_set(ret, M.t[k].value); break; }
}

void clrErrorReporterReportError(int hresult, const char *dump, const char *stackFile)
{
	char p[PATH_MAX], line[1024], msg[PATH_MAX + 64];
	FILE *f = fopen(path(stackFile, p), "r");
	while (f && fgets(line, sizeof line, f)) { line[strcspn(line, "\r\n")] = 0; note(line); }
	if (f) fclose(f);
	snprintf(msg, sizeof msg, "managed exception 0x%08X, process dump %s", (unsigned int)hresult, S(dump));
	report("error report", msg);
}

BOOL servIsDebugMode(void) { return M.debuglevel > 0; }
BOOL profilerGetEnabled(void) { return M.profiling; }

/* ---------------------------------------------------------------- drawing and native windows only */

#define DRAWS(decl) void decl {}
DRAWS(veerunShowWelcomeBox(void))
DRAWS(veerunShowLogo(void))
DRAWS(showHelp(const char *topic))
DRAWS(workspaceSaveSettings(void))
DRAWS(workspaceHighlightActiveWindow(void))
DRAWS(veeViewsNotifyWndHandleCreated(H view, H hwnd))
DRAWS(veeViewNofifyEnumFieldOnDropDown(H view))
DRAWS(VeeViewsListViewSelectLine(H view))
DRAWS(buildMemberList(H builder))
DRAWS(buildInsightInfo(H builder))
DRAWS(buildEquationList(H builder))
DRAWS(getMemberItemDescription(H builder, const char *item))
DRAWS(buildInsightInfoForDotNetConstructor(H builder, const char *assembly, const char *type))
DRAWS(viewDeclaredGlobalVariable(const char *name))
DRAWS(viewUndeclaredGlobalVariable(const char *name))
DRAWS(viewLibraryVariable(const char *name, H lib))
DRAWS(viewLocalVariable(const char *name, H ctx))
DRAWS(ctxShowDescription(H ctx))
DRAWS(appPrintFromPETYPEstartContext(int pe, H ctx))
DRAWS(appDocumentFromPETYPEstartContext(int pe, H ctx))
DRAWS(WatchWindowActivateTab(int window))
DRAWS(WatchWindowHideTab(int window))
DRAWS(WatchWindowSendLeftMouseUpMessageToActiveView(void))
DRAWS(WatchWindowUpdateTreeNode(const char *p, const char *s, const char *n, H node, int w, int level, int expanding))
DRAWS(echoBoxDoDragDrop(void))
DRAWS(editInterface_InterfaceProperties(void))
DRAWS(profilerRefresh(void))
DRAWS(profilerHelp(void))
DRAWS(profilerActiveWindow(void))
DRAWS(profilerCloseWindow(void))
DRAWS(xyDisplayRefreshBecauseOfTrace(H display))
DRAWS(activeXAutomationInitItem(H objc))
DRAWS(activeXAutomationAddListViewItem(H objc, H t))
DRAWS(showDotNetHelp(H hwnd, const char *assembly, const char *memberType, const char *ns, const char *cls, const char *name))
DRAWS(workspaceMoreWindows(void))
DRAWS(appPrintExplorerOnly(void))
DRAWS(findResults_ActivateFindDialog(void))
DRAWS(findResults_Help(void))
DRAWS(fobGotoDotNetBuilder(const char *path, const char *sep, const char *type))
DRAWS(fobHelp(const char *path, const char *sep, const char *key))
DRAWS(fobF1Help(void))
DRAWS(instrumentManager_RefreshInstrumentManager(void))
DRAWS(instrumentManager_OptionDialog(void))
DRAWS(instrumentManager_PrintConfig(void))
DRAWS(instrumentManager_Properties(void))
DRAWS(instrumentManager_Help(void))
DRAWS(instrumentManager_LoadSample(void))
DRAWS(instrumentProperty_ShowAdvancedConfigDialog(void))
DRAWS(instrumentProperty_ShowGatewayListBox(void))
DRAWS(instrumentProperty_Help(void))
DRAWS(editInterface_Help(void))
DRAWS(activeXControlFreeModel(H model))
DRAWS(relayoutActiveXControlMenu(void))
DRAWS(dotNetCOMDialogInitialize(void))
DRAWS(dotNetCOMDialogFree(void))
DRAWS(defPrefShowColorCodingDialog(H objc))

/* ---------------------------------------------------------------- handing data to managed windows only
 * These ask the engine to fill a window or read a dialog's fields by calling the managed side
 * back (call stack entries, browser tree and lists, colour coding and preference pages, the
 * instrument tree and the instrument dialog's fields); this stand-in never calls back, so they
 * change nothing. */
DRAWS(callStackGetData(void))
DRAWS(instrumentManager_PopulateTreeView(void))
DRAWS(fobInitialize(BOOL eventOnly, BOOL userFunctionsOnly))
DRAWS(fobUpdateFunctionList(const char *path, const char *sep))
DRAWS(fobUpdateDescription(const char *path, const char *sep, const char *key))
DRAWS(fobAddGrandsonToNodeInCategory(const char *path, const char *sep, H node))
DRAWS(ColorCoding_GetInfo(void))
DRAWS(defPrefRefreshColorFontPage(H objc))
DRAWS(activeXControlInitItem(H model))
DRAWS(instrumentProperty_VisaAddressTextChanged(void))
DRAWS(instrumentProperty_BusTypeChanged(void))
DRAWS(instrumentProperty_VisaAliasTextChanged(void))
DRAWS(instrumentProperty_NidaqAddressChanged(void))
DRAWS(instrumentProperty_NidaqDriverTypeChanged(void))
DRAWS(instrumentProperty_SiclAddressChanged(void))
DRAWS(instrumentProperty_InstrumentNameChanged(void))
DRAWS(instrumentProperty_BoardNumberChanged(BOOL isInstrumentConfig))
DRAWS(instrumentProperty_DeviceListSelectionChanged(void))
