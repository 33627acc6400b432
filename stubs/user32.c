/*
 * Stand-in for Windows' user32.dll, built to libuser32.so beside the exe: X11 versions of the calls that
 * NativeMethods declares and the NHotkey stand-in makes. A thread of its own watches the CLIPBOARD selection
 * (XFixes) and the grabbed hotkeys, and posts WM_CLIPBOARDUPDATE and WM_HOTKEY to the windows as the
 * ClientMessage that Mono's X11 driver dispatches to WndProc.
 */
#include <X11/Xlib.h>
#include <X11/extensions/Xfixes.h>
#include <X11/extensions/XRes.h>
#include <ctype.h>
#include <poll.h>
#include <pthread.h>
#include <stdint.h>

#define WM_CLIPBOARDUPDATE 0x031D
#define WM_HOTKEY 0x0312
#define MAX_ENTRIES 32

typedef struct { int Left, Top, Right, Bottom; } RECT;
typedef struct { Window hwnd; int id; unsigned int modifiers; KeyCode keycode; } Hotkey;

static Display *sDisplay;
static Window sRoot;
static Atom sClipboard, sPostMessage;
static pthread_mutex_t sLock = PTHREAD_MUTEX_INITIALIZER;
static Window sListeners[MAX_ENTRIES];
static int sListenerCount;
static Hotkey sHotkeys[MAX_ENTRIES];
static int sHotkeyCount;
static int (*sPreviousErrorHandler)(Display *, XErrorEvent *);
/* A grab holds with Caps Lock and Num Lock on too. */
static const unsigned int sIgnoredModifiers[] = { 0, LockMask, Mod2Mask, LockMask | Mod2Mask };

/* Errors on this connection (a window that is gone) are ignored; the others go to Mono's handler. */
static int OnXError(Display *display, XErrorEvent *error)
{
    return display == sDisplay || sPreviousErrorHandler == NULL ? 0 : sPreviousErrorHandler(display, error);
}

static void PostMessage(Window hwnd, long message, long wParam, long lParam)
{
    XEvent ev = { 0 };
    ev.xclient.type = ClientMessage;
    ev.xclient.window = hwnd;
    ev.xclient.message_type = sPostMessage;
    ev.xclient.format = 32;
    ev.xclient.data.l[0] = (long)hwnd;
    ev.xclient.data.l[1] = message;
    ev.xclient.data.l[2] = wParam;
    ev.xclient.data.l[3] = lParam;
    XSendEvent(sDisplay, hwnd, False, 0, &ev);
}

static unsigned int ModifierMask(unsigned int state)
{
    return state & (ShiftMask | ControlMask | Mod1Mask | Mod4Mask);
}

static void *WatchEvents(void *unused)
{
    int fixesEvent, fixesError;
    XFixesQueryExtension(sDisplay, &fixesEvent, &fixesError);
    struct pollfd fd = { ConnectionNumber(sDisplay), POLLIN, 0 };
    for (;;)
    {
        pthread_mutex_lock(&sLock);
        while (XPending(sDisplay))
        {
            XEvent ev;
            XNextEvent(sDisplay, &ev);
            if (ev.type == fixesEvent + XFixesSelectionNotify && ((XFixesSelectionNotifyEvent *)&ev)->owner != None)
            {
                for (int i = 0; i < sListenerCount; i++)
                {
                    PostMessage(sListeners[i], WM_CLIPBOARDUPDATE, 0, 0);
                }
            }
            else if (ev.type == KeyPress)
            {
                for (int i = 0; i < sHotkeyCount; i++)
                {
                    if (sHotkeys[i].keycode == ev.xkey.keycode && sHotkeys[i].modifiers == ModifierMask(ev.xkey.state))
                    {
                        PostMessage(sHotkeys[i].hwnd, WM_HOTKEY, sHotkeys[i].id, 0);
                    }
                }
            }
        }
        XFlush(sDisplay);
        pthread_mutex_unlock(&sLock);
        poll(&fd, 1, 100);
    }
    return unused;
}

/* Opens this stand-in's own display connection and starts its event thread once; returns with sLock held. */
static Display *Lock(void)
{
    pthread_mutex_lock(&sLock);
    if (sDisplay == NULL)
    {
        pthread_t thread;
        sDisplay = XOpenDisplay(NULL);
        sRoot = DefaultRootWindow(sDisplay);
        sClipboard = XInternAtom(sDisplay, "CLIPBOARD", False);
        sPostMessage = XInternAtom(sDisplay, "_SWF_PostMessageAtom", False);
        sPreviousErrorHandler = XSetErrorHandler(OnXError);
        pthread_create(&thread, NULL, WatchEvents, NULL);
    }
    return sDisplay;
}

static void Unlock(void)
{
    XFlush(sDisplay);
    pthread_mutex_unlock(&sLock);
}

int AddClipboardFormatListener(Window hwnd)
{
    Display *display = Lock();
    if (sListenerCount == 0)
    {
        XFixesSelectSelectionInput(display, sRoot, sClipboard, XFixesSetSelectionOwnerNotifyMask);
    }
    if (sListenerCount < MAX_ENTRIES)
    {
        sListeners[sListenerCount++] = hwnd;
    }
    Unlock();
    return 1;
}

Window GetClipboardOwner(void)
{
    Window owner = XGetSelectionOwner(Lock(), sClipboard);
    Unlock();
    return owner;
}

/* The pid of the X client that owns the window, through the X-Resource extension. */
uint32_t GetWindowThreadProcessId(Window hwnd, uint32_t *processId)
{
    XResClientIdSpec spec = { hwnd, XRES_CLIENT_ID_PID_MASK };
    long count = 0;
    XResClientIdValue *values = NULL;
    *processId = 0;
    Display *display = Lock();
    if (XResQueryClientIds(display, 1, &spec, &count, &values) == Success)
    {
        for (long i = 0; i < count; i++)
        {
            if (XResGetClientPid(&values[i]) > 0)
            {
                *processId = XResGetClientPid(&values[i]);
            }
        }
        XResClientIdsDestroy(count, values);
    }
    Unlock();
    return *processId;
}

Window GetForegroundWindow(void)
{
    Window focus;
    int revert;
    XGetInputFocus(Lock(), &focus, &revert);
    Unlock();
    return focus == None || focus == PointerRoot ? sRoot : focus;
}

int GetWindowRect(Window hwnd, RECT *rect)
{
    XWindowAttributes attributes;
    Window child;
    int x = 0, y = 0;
    Display *display = Lock();
    int found = XGetWindowAttributes(display, hwnd, &attributes)
        && XTranslateCoordinates(display, hwnd, sRoot, 0, 0, &x, &y, &child);
    Unlock();
    if (!found)
    {
        return 0;
    }
    rect->Left = x;
    rect->Top = y;
    rect->Right = x + attributes.width;
    rect->Bottom = y + attributes.height;
    return 1;
}

/* The root window stands for no focused window, as in GetForegroundWindow: the keyboard follows the pointer. */
int SetForegroundWindow(Window hwnd)
{
    Display *display = Lock();
    XRaiseWindow(display, hwnd);
    XSetInputFocus(display, hwnd == sRoot ? PointerRoot : hwnd, RevertToPointerRoot, CurrentTime);
    Unlock();
    return 1;
}

int SystemParametersInfo(unsigned int action, unsigned int param, void *value, unsigned int winIni)
{
    return 1;
}

/* MOD_ALT 1, MOD_CONTROL 2, MOD_SHIFT 4, MOD_WIN 8; a letter's virtual key is its upper-case ASCII code. */
int RegisterHotKey(Window hwnd, int id, unsigned int modifiers, unsigned int virtualKey)
{
    Display *display = Lock();
    Hotkey hotkey = { hwnd, id, 0, XKeysymToKeycode(display, tolower(virtualKey)) };
    hotkey.modifiers = (modifiers & 1 ? Mod1Mask : 0) | (modifiers & 2 ? ControlMask : 0)
        | (modifiers & 4 ? ShiftMask : 0) | (modifiers & 8 ? Mod4Mask : 0);
    int registered = hotkey.keycode != 0 && sHotkeyCount < MAX_ENTRIES;
    if (registered)
    {
        for (int i = 0; i < 4; i++)
        {
            XGrabKey(display, hotkey.keycode, hotkey.modifiers | sIgnoredModifiers[i], sRoot, False, GrabModeAsync, GrabModeAsync);
        }
        sHotkeys[sHotkeyCount++] = hotkey;
    }
    Unlock();
    return registered;
}

int UnregisterHotKey(Window hwnd, int id)
{
    Lock();
    for (int i = 0; i < sHotkeyCount; i++)
    {
        if (sHotkeys[i].hwnd == hwnd && sHotkeys[i].id == id)
        {
            for (int j = 0; j < 4; j++)
            {
                XUngrabKey(sDisplay, sHotkeys[i].keycode, sHotkeys[i].modifiers | sIgnoredModifiers[j], sRoot);
            }
            sHotkeys[i--] = sHotkeys[--sHotkeyCount];
        }
    }
    Unlock();
    return 1;
}
