/*
 * Stand-in for the Windows API DLLs that SmartMultiTap calls through DllImport (the host OS:
 * iphlpapi, kernel32, MgmtAPI, snmpapi, User32). Mono loads it through the <dllmap> entries of
 * the program's app.config. Only the functions the program calls are here, written from its
 * callers in RsMain*.cs and RsSmaJoint_Search.cs:
 *  - GetIpAddrTable: one interface, 127.0.0.1 mask 255.0.0.0, so the probe goes to 127.0.0.255.
 *  - SnmpMgrTrapListen binds UDP 127.0.0.1:162 and hands back the socket as the trap handle;
 *    WaitForSingleObject waits until a trap datagram is readable; SnmpMgrGetTrap takes one
 *    pending datagram (its contents are not decoded: the program never inspects them).
 *  - PrintWindow lets the program paint what it has pending, then copies the window's pixels as
 *    the X server holds them (Mono's window handle is its X11 window, and the HDC of
 *    Graphics.GetHdc is libgdiplus's graphics object).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <poll.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <arpa/inet.h>
#include <netinet/in.h>
#include <sys/socket.h>
#include <X11/Xlib.h>
#include <X11/Xutil.h>

#define ERROR_INSUFFICIENT_BUFFER 122
#define WAIT_OBJECT_0 0
#define WAIT_TIMEOUT 0x102
#define WAIT_FAILED (-1)
#define ROWS 8 /* the program marshals a fixed table of 8 rows */
#define PixelFormat32bppRGB 0x00022009

/* libgdiplus, which Mono's System.Drawing runs on */
int GdipGetDC(void *graphics, void **hdc);
int GdipReleaseDC(void *graphics, void *hdc);
int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, void *scan0, void **bitmap);
int GdipDrawImageI(void *graphics, void *image, int x, int y);
int GdipDisposeImage(void *image);

typedef struct { int32_t addr, index, mask, bcast, reasm; uint16_t unused1, type; } ipaddr_row;
typedef struct { uint32_t idLength; uint32_t *ids; } asn_oid;
typedef struct { uint8_t *stream; uint32_t length; int32_t dynamic; } asn_octets;
typedef struct { void *list; uint32_t len; } varbind_list;

static int last_error;
static int trap_fd = -1; /* the socket SnmpMgrTrapListen bound */

int GetIpAddrTable(void *table, int32_t *size, int32_t order)
{
	int32_t need = (int32_t)(sizeof(int32_t) + ROWS * sizeof(ipaddr_row));
	(void)order;
	if (table == NULL || *size < need) {
		*size = need;
		return ERROR_INSUFFICIENT_BUFFER;
	}
	memset(table, 0, (size_t)need);
	*(int32_t *)table = 1;
	ipaddr_row *row = (ipaddr_row *)((char *)table + sizeof(int32_t));
	row->addr = (int32_t)inet_addr("127.0.0.1");
	row->index = 1;
	row->mask = (int32_t)inet_addr("255.0.0.0");
	row->bcast = 1;
	row->reasm = 65535;
	return 0;
}

int GetLastError(void)
{
	return last_error;
}

int SnmpMgrTrapListen(int32_t *handle)
{
	struct sockaddr_in addr;
	int one = 1;
	int fd = socket(AF_INET, SOCK_DGRAM, 0);
	*handle = -1;
	if (fd < 0) {
		last_error = errno;
		return 0;
	}
	setsockopt(fd, SOL_SOCKET, SO_REUSEADDR, &one, sizeof(one));
	memset(&addr, 0, sizeof(addr));
	addr.sin_family = AF_INET;
	addr.sin_port = htons(162);
	addr.sin_addr.s_addr = inet_addr("127.0.0.1");
	if (bind(fd, (struct sockaddr *)&addr, sizeof(addr)) < 0) {
		last_error = errno;
		close(fd);
		return 0;
	}
	*handle = fd;
	trap_fd = fd;
	last_error = 0;
	return 1;
}

/*
 * The runtime interrupts a thread's system call both to suspend it for a garbage collection and
 * to end it at exit: only the second may end the wait, or the program never exits.
 */
static int runtime_shutting_down(void)
{
	int (*shutting_down)(void) = (int (*)(void))dlsym(RTLD_DEFAULT, "mono_runtime_is_shutting_down");
	return shutting_down != NULL && shutting_down();
}

int WaitForSingleObject(int32_t handle, int32_t milliseconds)
{
	struct pollfd p = { handle, POLLIN, 0 };
	int r;
	if (handle < 0)
		return WAIT_FAILED;
	do {
		r = poll(&p, 1, milliseconds < 0 ? -1 : milliseconds);
	} while (r < 0 && errno == EINTR && !runtime_shutting_down());
	if (r < 0 || (p.revents & (POLLERR | POLLNVAL))) {
		last_error = errno;
		return WAIT_FAILED;
	}
	return r == 0 ? WAIT_TIMEOUT : WAIT_OBJECT_0;
}

int ResetEvent(int32_t handle)
{
	/* The "event" is the socket's readiness: it clears itself once the datagrams are taken. */
	return handle >= 0;
}

int SnmpMgrGetTrap(asn_oid *enterprise, asn_octets *address, int64_t *generic, int64_t *specific,
		   uint64_t *timestamp, varbind_list *bindings)
{
	unsigned char datagram[2048];
	if (trap_fd < 0 || recv(trap_fd, datagram, sizeof(datagram), MSG_DONTWAIT) < 0)
		return 0;
	enterprise->idLength = 0;
	enterprise->ids = NULL;
	address->stream = NULL;
	address->length = 0;
	address->dynamic = 0;
	*generic = 0;
	*specific = 0;
	*timestamp = 0;
	bindings->list = NULL;
	bindings->len = 0;
	return 1;
}

void SnmpUtilMemFree(void *mem)
{
	free(mem);
}

void SnmpUtilOidFree(asn_oid *oid)
{
	free(oid->ids);
	oid->ids = NULL;
	oid->idLength = 0;
}

void SnmpUtilVarBindListFree(varbind_list *list)
{
	free(list->list);
	list->list = NULL;
	list->len = 0;
}

static int ignore_x_error(Display *display, XErrorEvent *error)
{
	(void)display;
	(void)error;
	return 0;
}

/*
 * Lets the program paint what it has pending (its runtime's Application.DoEvents), as a window
 * asked to print itself would: the copy then shows the window as it stands, not half repainted
 * after the dialog that asked for it.
 */
static void paint_pending(void)
{
	void *(*image_loaded)(const char *) = (void *(*)(const char *))dlsym(RTLD_DEFAULT, "mono_image_loaded");
	void *(*class_from_name)(void *, const char *, const char *) =
		(void *(*)(void *, const char *, const char *))dlsym(RTLD_DEFAULT, "mono_class_from_name");
	void *(*method_from_name)(void *, const char *, int) =
		(void *(*)(void *, const char *, int))dlsym(RTLD_DEFAULT, "mono_class_get_method_from_name");
	void *(*runtime_invoke)(void *, void *, void **, void **) =
		(void *(*)(void *, void *, void **, void **))dlsym(RTLD_DEFAULT, "mono_runtime_invoke");
	void *image, *application, *do_events;
	int i;
	if (image_loaded == NULL || class_from_name == NULL || method_from_name == NULL || runtime_invoke == NULL)
		return;
	image = image_loaded("System.Windows.Forms");
	application = image != NULL ? class_from_name(image, "System.Windows.Forms", "Application") : NULL;
	do_events = application != NULL ? method_from_name(application, "DoEvents", 0) : NULL;
	for (i = 0; do_events != NULL && i < 5; i++) {
		runtime_invoke(do_events, NULL, NULL, NULL);
		usleep(20000);
	}
}

/*
 * The part of the window that shows, in its own coordinates: what lies within each of its
 * ancestors, the root (the screen) included. FALSE when it is not viewable or nothing shows.
 */
static int shown_part(Display *display, Window window, int *left, int *top, int *right, int *bottom)
{
	XWindowAttributes attributes;
	Window ancestor = window, root, parent, child, *children;
	unsigned int count;
	int x, y;
	if (!XGetWindowAttributes(display, window, &attributes) || attributes.map_state != IsViewable)
		return 0;
	*left = 0;
	*top = 0;
	*right = attributes.width;
	*bottom = attributes.height;
	while (XQueryTree(display, ancestor, &root, &parent, &children, &count) && parent != None) {
		if (children != NULL)
			XFree(children);
		if (!XGetWindowAttributes(display, parent, &attributes)
		    || !XTranslateCoordinates(display, window, parent, 0, 0, &x, &y, &child))
			return 0;
		if (*left < -x)
			*left = -x;
		if (*top < -y)
			*top = -y;
		if (*right > attributes.width - x)
			*right = attributes.width - x;
		if (*bottom > attributes.height - y)
			*bottom = attributes.height - y;
		ancestor = parent;
	}
	return *right > *left && *bottom > *top;
}

/*
 * Draws the part of the window that shows into the caller's graphics, at the window's own
 * offsets. libgdiplus marks a graphics busy while its DC is out, so the DC is given back for the
 * draw and taken again after it (the caller's ReleaseHdc still ends it).
 */
int PrintWindow(void *hwnd, void *hdc, uint32_t flags)
{
	Display *display;
	XErrorHandler previous;
	XImage *image = NULL;
	int x, y, left, top, right, bottom, drawn = 0;
	void *bitmap;
	(void)flags;
	display = XOpenDisplay(NULL);
	if (display == NULL)
		return 0;
	paint_pending();
	previous = XSetErrorHandler(ignore_x_error);
	if (shown_part(display, (Window)hwnd, &left, &top, &right, &bottom))
		image = XGetImage(display, (Window)hwnd, left, top, (unsigned int)(right - left),
				  (unsigned int)(bottom - top), AllPlanes, ZPixmap);
	XSync(display, False);
	XSetErrorHandler(previous);
	if (image != NULL && image->bits_per_pixel == 32) {
		/* The pad byte of a depth-24 pixel is not always set: libgdiplus would keep it as alpha. */
		for (y = 0; y < image->height; y++)
			for (x = 0; x < image->width; x++)
				((uint32_t *)(image->data + y * image->bytes_per_line))[x] |= 0xff000000u;
		if (GdipCreateBitmapFromScan0(image->width, image->height, image->bytes_per_line,
					      PixelFormat32bppRGB, image->data, &bitmap) == 0) {
			GdipReleaseDC(hdc, hdc);
			drawn = GdipDrawImageI(hdc, bitmap, left, top) == 0;
			GdipGetDC(hdc, &hdc);
			GdipDisposeImage(bitmap);
		}
	}
	if (image != NULL)
		XDestroyImage(image);
	XCloseDisplay(display);
	return drawn;
}
