/* Stand-in for Windows' user32.dll: the calls NativeMethods imports, for machines without a
   Win32 window manager. Mapped by App.config's dllmap; built by TSHelper.csproj with gcc. */
#include <stdint.h>

static int displayCounter = 0;

int ReleaseCapture(void)
{
	return 1;
}

/* No window manager here carries out WM_SYSCOMMAND moves or resizes. */
intptr_t SendMessage(void *hWnd, int msg, int wParam, int lParam)
{
	return 0;
}

int ShowCursor(int show)
{
	return show ? ++displayCounter : --displayCounter;
}

/* X11 windows have no Win32 children, so the enumeration finds nothing and succeeds. */
int EnumChildWindows(void *hWndParent, void *callback, int lParam)
{
	return 1;
}

int GetClassNameW(void *hWnd, uint16_t *className, int maxCount)
{
	return 0;
}

int EnableWindow(void *hWnd, int enable)
{
	return 0;
}
