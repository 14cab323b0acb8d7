/* Stand-in for the Windows desktop composition API (dwmapi.dll), which does not exist here.
 * Built as libdwmapi.so beside each program that shows a CustomForm: composition is always off
 * and no message is handled, so the form's own window procedure runs. */
#include <stdint.h>

int DwmIsCompositionEnabled(int *enabled)
{
    *enabled = 0;
    return 0;
}

intptr_t DwmDefWindowProc(void *hwnd, int msg, intptr_t wparam, intptr_t lparam, intptr_t *result)
{
    *result = 0;
    return 0;
}
