/* Stand-in for the Windows user32.dll functions that USB PMC Control calls through DllImport.
 * Built as libuser32.so beside the program, where Mono finds it for "user32.dll".
 * ToUnicode: a plain US layout for letters, digits, space and the common punctuation, with shift and caps lock.
 * SendMessage: nothing for it to do under Mono (hiding tree check boxes). */
#include <stdint.h>
#include <string.h>

static const char *oem_keys = "\xba;:\xbb=+\xbc,<\xbd-_\xbe.>\xbf/?\xc0`~\xdb[{\xdc\\|\xdd]}\xde'\"";

int ToUnicode(unsigned int vk, unsigned int scan, const unsigned char *state, uint16_t *buffer, int size, unsigned int flags)
{
    int shift = state[0x10] & 0x80, caps = state[0x14] & 1, ch = 0;
    const char *oem;
    (void)scan; (void)flags;
    if (size < 1 || (state[0x11] & 0x80) || (state[0x12] & 0x80))
        return 0;
    if (vk >= 'A' && vk <= 'Z')
        ch = (shift != 0) != (caps != 0) ? (int)vk : (int)vk + 32;
    else if (vk >= '0' && vk <= '9')
        ch = shift ? ")!@#$%^&*("[vk - '0'] : (int)vk;
    else if (vk == ' ')
        ch = ' ';
    else if (vk >= 0x60 && vk <= 0x69)
        ch = (int)vk - 0x30;
    else
        for (oem = oem_keys; *oem; oem += 3)
            if ((unsigned char)*oem == vk)
                ch = shift ? oem[2] : oem[1];
    if (!ch)
        return 0;
    buffer[0] = (uint16_t)ch;
    if (size > 1)
        buffer[1] = 0;
    return 1;
}

void *SendMessage(void *hwnd, int msg, void *wparam, void *lparam)
{
    (void)hwnd; (void)msg; (void)wparam; (void)lparam;
    return 0;
}
