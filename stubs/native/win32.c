// Stand-in for the user32, kernel32, shlwapi, winspool and uxtheme entry points the add-in calls by P/Invoke (Mono on Linux).
#include <locale.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unicode/uloc.h>

typedef int32_t BOOL;
typedef uint16_t WCHAR;

typedef struct
{
    int32_t left, top, right, bottom;
} RECT;

typedef struct
{
    int32_t x, y;
} POINT;

typedef struct
{
    uint32_t length, flags, showCmd;
    POINT ptMinPosition, ptMaxPosition;
    RECT rcNormalPosition;
} WINDOWPLACEMENT;

#define FIRST_REGISTERED_MESSAGE 0xC000
#define REGISTERED_MESSAGE_COUNT (0x10000 - FIRST_REGISTERED_MESSAGE)
#define LOCALE_INVARIANT 0x007F

static WCHAR *_messageNames[REGISTERED_MESSAGE_COUNT];
static unsigned _messageCount;
static pthread_mutex_t _messageLock = PTHREAD_MUTEX_INITIALIZER;

// user32

static WCHAR FoldCase(WCHAR c)
{
    return c >= 'a' && c <= 'z' ? c - 'a' + 'A' : c;
}

static int SameName(const WCHAR *a, const WCHAR *b)
{
    while (*a && FoldCase(*a) == FoldCase(*b))
    {
        a++;
        b++;
    }
    return FoldCase(*a) == FoldCase(*b);
}

// Numbers names from 0xC000 up: the same name (case ignored, as the atom table does) gets the
// same number, 0 once the range is used up.
uint32_t RegisterWindowMessageW(const WCHAR *name)
{
    uint32_t number = 0;
    size_t length = 0;

    pthread_mutex_lock(&_messageLock);
    for (unsigned i = 0; i < _messageCount && number == 0; i++)
    {
        if (SameName(_messageNames[i], name))
        {
            number = FIRST_REGISTERED_MESSAGE + i;
        }
    }
    if (number == 0 && _messageCount < REGISTERED_MESSAGE_COUNT)
    {
        while (name[length])
        {
            length++;
        }
        _messageNames[_messageCount] = memcpy(malloc((length + 1) * sizeof(WCHAR)), name, (length + 1) * sizeof(WCHAR));
        number = FIRST_REGISTERED_MESSAGE + _messageCount++;
    }
    pthread_mutex_unlock(&_messageLock);
    return number;
}

// Mono's windows are no Win32 windows, so every handle is one this process cannot see: the
// window functions fail as Windows does for such a handle.

intptr_t SetParent(intptr_t child, intptr_t newParent)
{
    return 0;
}

BOOL GetWindowRect(intptr_t window, RECT *rect)
{
    memset(rect, 0, sizeof(RECT));
    return 0;
}

BOOL GetWindowPlacement(intptr_t window, WINDOWPLACEMENT *placement)
{
    memset(placement, 0, sizeof(WINDOWPLACEMENT));
    return 0;
}

// No thread owns a window, so the callback is never called.
BOOL EnumThreadWindows(uint32_t threadId, BOOL (*callback)(intptr_t, intptr_t), intptr_t lParam)
{
    return 0;
}

intptr_t SendMessageW(intptr_t window, uint32_t message, uintptr_t wParam, intptr_t lParam)
{
    return 0;
}

// kernel32

// The LCID of this machine's locale (from LC_ALL, LC_MESSAGES or LANG); the invariant locale
// when it has none, as for "C".
uint32_t GetSystemDefaultLCID(void)
{
    uint32_t lcid = uloc_getLCID(uloc_getDefault());
    return lcid != 0 ? lcid : LOCALE_INVARIANT;
}

// shlwapi

// Writes the size as "532 bytes", "1.30 KB", "22.9 KB", "150 MB": three digits, the rest cut off.
// Mono hands a StringBuilder declared LPTStr over as a UTF-8 buffer on Linux, so this writes chars.
char *StrFormatByteSizeW(int64_t size, char *buffer, uint32_t bufferSize)
{
    static const char *units[] = { "KB", "MB", "GB", "TB", "PB", "EB" };
    const char *point = localeconv()->decimal_point;
    char text[32];
    unsigned unit = 0;

    if (size < 1024)
    {
        snprintf(text, sizeof(text), "%lld bytes", (long long)size);
    }
    else
    {
        // Hundredths of the unit; the unit grows until fewer than four digits stand before the point.
        unsigned __int128 hundredths = (unsigned __int128)size * 100 >> 10;
        while (hundredths >= 100000)
        {
            hundredths >>= 10;
            unit++;
        }
        unsigned value = (unsigned)hundredths;
        if (value >= 10000)
        {
            snprintf(text, sizeof(text), "%u %s", value / 100, units[unit]);
        }
        else if (value >= 1000)
        {
            snprintf(text, sizeof(text), "%u%s%u %s", value / 100, point, value / 10 % 10, units[unit]);
        }
        else
        {
            snprintf(text, sizeof(text), "%u%s%02u %s", value / 100, point, value % 100, units[unit]);
        }
    }
    snprintf(buffer, bufferSize, "%s", text);
    return buffer;
}

// uxtheme

// The window is none this process can see (see user32): E_HANDLE, as Windows answers for such a handle.
int32_t SetWindowTheme(intptr_t window, const WCHAR *subAppName, const WCHAR *subIdList)
{
    return (int32_t)0x80070006;
}

// winspool

// Answers as Windows does with no printer installed: nothing needed, nothing returned.
BOOL EnumPrintersW(uint32_t flags, const void *name, uint32_t level, uint8_t *printerEnum, uint32_t bufferSize, uint32_t *needed, uint32_t *returned)
{
    *needed = 0;
    *returned = 0;
    return 1;
}

BOOL EnumPrintersA(uint32_t flags, const void *name, uint32_t level, uint8_t *printerEnum, uint32_t bufferSize, uint32_t *needed, uint32_t *returned)
    __attribute__((alias("EnumPrintersW")));
