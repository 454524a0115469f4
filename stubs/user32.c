/* Stand-in for the few calls of Windows' user32.dll that the program makes, written against
 * Xlib. Built as libuser32.so beside the assemblies, where Mono looks for it first. */
#include <X11/Xlib.h>
#include <X11/keysym.h>
#include <unistd.h>

#define VK_SHIFT 16
#define VK_CONTROL 17
#define WM_NCLBUTTONDOWN 0xA1
#define HT_CAPTION 2

static Display *display;

static Display *open_display(void)
{
	if (!display)
		display = XOpenDisplay(NULL);
	return display;
}

static int key_down(const char *keys, KeySym sym)
{
	KeyCode code = XKeysymToKeycode(display, sym);
	return code && (keys[code / 8] & (1 << (code % 8)));
}

/* 0x8000 while the X server has the key down (either of the pair), else 0. */
short GetKeyState(int vk)
{
	char keys[32];
	int down = 0;

	if (!open_display())
		return 0;
	XQueryKeymap(display, keys);
	if (vk == VK_SHIFT)
		down = key_down(keys, XK_Shift_L) || key_down(keys, XK_Shift_R);
	else if (vk == VK_CONTROL)
		down = key_down(keys, XK_Control_L) || key_down(keys, XK_Control_R);
	return down ? (short)0x8000 : 0;
}

int ReleaseCapture(void)
{
	return 1;
}

/* The window a desktop moves: the ancestor of hwnd just below the root window. */
static Window top_level(Window window)
{
	Window root, parent, *children;
	unsigned int count;

	while (XQueryTree(display, window, &root, &parent, &children, &count)) {
		if (children)
			XFree(children);
		if (parent == root)
			break;
		window = parent;
	}
	return window;
}

/* A caption click moves the top-level window with the pointer until button 1 is up, as
 * Windows' move loop does. Every message returns 0. */
int SendMessage(void *hwnd, int msg, int wParam, int lParam)
{
	Window top, root, child;
	XWindowAttributes start;
	int root_x, root_y, x, y, win_x, win_y;
	unsigned int mask;

	if (msg != WM_NCLBUTTONDOWN || wParam != HT_CAPTION || !open_display())
		return 0;
	top = top_level((Window)hwnd);
	XGetWindowAttributes(display, top, &start);
	XQueryPointer(display, top, &root, &child, &root_x, &root_y, &win_x, &win_y, &mask);
	while (XQueryPointer(display, top, &root, &child, &x, &y, &win_x, &win_y, &mask)
	       && (mask & Button1Mask)) {
		XMoveWindow(display, top, start.x + x - root_x, start.y + y - root_y);
		XFlush(display);
		usleep(10000);
	}
	return 0;
}

int UpdateWindow(void *hwnd)
{
	if (open_display())
		XFlush(display);
	return 1;
}
