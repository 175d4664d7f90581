/* Stand-in for user32.dll (Windows): the window calls the code makes (FindWindow, ShowWindow,
   PostMessage, SendMessage, mouse_event, GetScrollPos, SetScrollPos). They cannot reach the windows
   of Mono's WinForms, so each answers as the call does when it finds no window (0 / FALSE) and does nothing. */
#include <stdint.h>

int FindWindow(const void *lpClassName, const void *lpWindowName)
{
    return 0;
}

int ShowWindow(intptr_t hWnd, int nCmdShow)
{
    return 0;
}

intptr_t PostMessage(intptr_t hWnd, unsigned int Msg, intptr_t wParam, intptr_t lParam)
{
    return 0;
}

intptr_t SendMessage(intptr_t hWnd, unsigned int Msg, intptr_t wParam, intptr_t lParam)
{
    return 0;
}

void mouse_event(int64_t dwFlags, int64_t dx, int64_t dy, int64_t cButtons, int64_t dwExtraInfo)
{
}

int GetScrollPos(intptr_t hWnd, int nBar)
{
    return 0;
}

int SetScrollPos(intptr_t hWnd, int nBar, int nPos, int bRedraw)
{
    return 0;
}
