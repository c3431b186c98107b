/*
 * Stand-in for coredll.dll, the Windows Mobile system library, so that the program runs on a
 * desktop under Mono, which loads this file built as libcoredll.so. It holds only the calls the
 * program makes. $HOME stands for the phone's root folder.
 */
#include <stdio.h>
#include <stdlib.h>
#include <sys/stat.h>

#define MAX_PATH 260
#define CSIDL_PERSONAL 0x0005
#define CSIDL_APPDATA 0x001a

/* Writes the path of a special folder into lpszPath, which holds MAX_PATH characters. Both
 * folders always exist on the phone, so they are made here when missing. */
int SHGetSpecialFolderPath(int hwndOwner, char *lpszPath, int nFolder, int fCreate)
{
	const char *home = getenv("HOME");
	const char *name;
	switch (nFolder)
	{
		case CSIDL_PERSONAL: name = "My Documents"; break;
		case CSIDL_APPDATA: name = "Application Data"; break;
		default: return 0;
	}
	if (home == NULL || snprintf(lpszPath, MAX_PATH, "%s/%s", home, name) >= MAX_PATH)
		return 0;
	mkdir(lpszPath, 0777);
	return 1;
}

/* The keypad input mode has no meaning on a desktop keyboard. */
int GetCapture(void) { return 0; }
int GetWindow(int hWnd, int uCmd) { return 0; }
int SendMessage(int hWnd, int msg, int wParam, int lParam) { return 0; }
