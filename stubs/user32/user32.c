/* Stand-in for the Windows host's user32 under Mono (dllmap in CyroLia.exe.config): the main form's
   calls run and do nothing harmful. There is no splash window to find or message, the screensaver
   is reported off unless set on, and ShowCursor keeps its display counter. */
#include <stdint.h>

static int screensaver;
static int cursor_count;

intptr_t FindWindow(const void *class_name, const void *window_name) { return 0; }

intptr_t SendMessage(intptr_t hwnd, unsigned msg, intptr_t wparam, intptr_t lparam) { return 0; }

/* 16 = SPI_GETSCREENSAVEACTIVE (writes the BOOL at param), 17 = SPI_SETSCREENSAVEACTIVE (value in
   uparam); other actions are refused. */
int SystemParametersInfo(int action, int uparam, void *param, int flags)
{
    if (action == 16 && param) {
        *(int32_t *)param = screensaver;
        return 1;
    }
    if (action == 17) {
        screensaver = uparam != 0;
        return 1;
    }
    return 0;
}

int ShowCursor(int show) { return show ? ++cursor_count : --cursor_count; }
