/* Stand-in for Windows' user32.dll and kernel32.dll on Linux: window table, keyboard hook, cursor. */
#include <unistd.h>

typedef struct { int vkCode, scanCode, flags, time, dwExtraInfo; } KBDLLHOOKSTRUCT;
typedef int (*HookProc)(int nCode, int wParam, KBDLLHOOKSTRUCT *lParam);
typedef int (*EnumProc)(int hwnd, int lParam);

#define NWIN 2
#define WINAPI_W(ret, name, args) ret name##W args __attribute__((alias(#name)))

static struct { int hwnd, pid, tid, visible, iconic; } win[NWIN];
static int ready, foreground, cursor_x, cursor_y, cursor_count, alt_down, key_time;
static HookProc hook;
static int hook_id, next_hook_id = 0x1000;

static int find(int hwnd)
{
	int i;

	if (!ready) {
		win[0].hwnd = 0x20010; win[0].pid = getpid() + 1; win[0].tid = 0x2001;
		win[1].hwnd = 0x10010; win[1].pid = getpid(); win[1].tid = 0x1001;
		for (i = 0; i < NWIN; i++)
			win[i].visible = 1;
		foreground = win[1].hwnd;
		ready = 1;
	}
	for (i = 0; i < NWIN; i++)
		if (hwnd && win[i].hwnd == hwnd)
			return i;
	return -1;
}

int GetForegroundWindow(void) { find(0); return foreground; }

int SetForegroundWindow(int hwnd)
{
	if (find(hwnd) < 0)
		return 0;
	foreground = hwnd;
	return 1;
}

int BringWindowToTop(int hwnd) { return find(hwnd) >= 0; }
WINAPI_W(int, BringWindowToTop, (int hwnd));

int ShowWindow(int hwnd, int cmd)
{
	int i = find(hwnd), was;

	if (i < 0)
		return 0;
	was = win[i].visible;
	win[i].visible = cmd != 0;
	if (cmd == 2 || cmd == 6 || cmd == 7 || cmd == 11) {
		win[i].iconic = 1;
		if (foreground == hwnd)
			foreground = win[(i + 1) % NWIN].hwnd;
	} else if (cmd != 0) {
		win[i].iconic = 0;
	}
	return was;
}

int IsIconic(int hwnd) { int i = find(hwnd); return i >= 0 && win[i].iconic; }

int GetWindowThreadProcessId(int hwnd, int *pid)
{
	int i = find(hwnd);

	if (i < 0)
		return 0;
	if (pid)
		*pid = win[i].pid;
	return win[i].tid;
}

int EnumWindows(EnumProc cb, int lParam)
{
	int i;

	find(0);
	for (i = 0; i < NWIN; i++)
		if (!cb(win[i].hwnd, lParam))
			break;
	return 1;
}

int GetNextWindow(int hwnd, unsigned cmd)
{
	int i = find(hwnd);

	if (i < 0)
		return 0;
	if (cmd == 2 && i + 1 < NWIN)
		return win[i + 1].hwnd;
	if (cmd == 3 && i > 0)
		return win[i - 1].hwnd;
	return 0;
}

int SetWindowsHookEx(int idHook, HookProc proc, int hMod, unsigned threadId)
{
	(void)hMod; (void)threadId;
	if (idHook != 13 || !proc)
		return 0;
	hook = proc;
	hook_id = next_hook_id++;
	return hook_id;
}
WINAPI_W(int, SetWindowsHookEx, (int idHook, HookProc proc, int hMod, unsigned threadId));

int UnhookWindowsHookEx(int h)
{
	if (!hook || h != hook_id)
		return 0;
	hook = 0; hook_id = 0;
	return 1;
}
WINAPI_W(int, UnhookWindowsHookEx, (int h));

int CallNextHookEx(int h, int nCode, int wParam, KBDLLHOOKSTRUCT *lParam) { (void)h; (void)nCode; (void)wParam; (void)lParam; return 0; }
WINAPI_W(int, CallNextHookEx, (int h, int nCode, int wParam, KBDLLHOOKSTRUCT *lParam));

int keybd_event(unsigned char bVk, unsigned char bScan, unsigned int dwFlags, unsigned long extra)
{
	KBDLLHOOKSTRUCT k;
	int up = (dwFlags & 2) != 0;
	int alt = bVk == 0x12 || bVk == 0xA4 || bVk == 0xA5;
	int sys = alt || alt_down;

	if (alt)
		alt_down = !up;
	k.vkCode = bVk; k.scanCode = bScan;
	k.flags = (dwFlags & 1) | (up ? 0x80 : 0) | (alt_down ? 0x20 : 0);
	k.time = key_time += 10;
	k.dwExtraInfo = (int)extra;
	return hook ? hook(0, (sys ? 0x104 : 0x100) + up, &k) : 0;
}

int SetCursorPos(int x, int y) { cursor_x = x; cursor_y = y; return 1; }
WINAPI_W(int, SetCursorPos, (int x, int y));

int GetCursorPos(int *point)
{
	if (!point)
		return 0;
	point[0] = cursor_x; point[1] = cursor_y;
	return 1;
}

int ShowCursor(int show) { return cursor_count += show ? 1 : -1; }

int GetModuleHandle(const char *name) { (void)name; return 0x400000; }
WINAPI_W(int, GetModuleHandle, (const char *name));
