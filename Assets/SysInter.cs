/*
 * Turns this Unity game into a window that minimizes itself instead of letting system key
 * combinations pull focus away while it runs fullscreen. GetWHandle finds the process's own
 * top-level window and stores it in hwnd, HookAll installs a desktop-wide low-level keyboard hook,
 * and LowLevelKeyboardProc tracks modifier keys across calls in static flags and calls
 * ToggleMinimized when a switching combination is pressed. GetWHandle should run before the hook
 * fires, because ToggleMinimized acts on hwnd, which stays 0 until a window is found.
 * IsOnlyInstance uses a named mutex to tell whether another copy is already running.
 */
using UnityEngine;
using System.Runtime.InteropServices; //Required for Dllimport
using System.Diagnostics; //For Process

public delegate int LowLevelKeyboardProc(int nCode, int wParam, ref KBDLLHOOKSTRUCT lParam);
public delegate bool CallBackPtr(int hwnd, int lParam);//Callback for enum windows

/// <summary>
/// Mirrors the native low-level keyboard hook record field by field, so the hook can read the
/// virtual-key code from lParam.vkCode.
/// </summary>
public struct KBDLLHOOKSTRUCT
{
    public int vkCode;
    public int scanCode;
    public int flags;
    public int time;
    public int dwExtraInfo;
}

public class SysInter : MonoBehaviour {

   
    private const int VK_F4 = 0x73;   
    private const int VK_LWIN = 0x5B;
    private const int VK_RWIN = 0x5C;
    private const int VK_TAB = 0x09;
    private const int VK_DELETE = 0x2E;   
    private const int VK_ESCAPE = 0x1B;

    private const int VK_RETURN = 0x0D;
    private const int VK_SPACE = 0x20;

    private const int VK_MENU = 0x12;   
    private const int VK_LMENU = 0xA4;  
    private const int VK_RMENU = 0xA5; 

    private const int VK_CONTROL = 0x11;
    private const int VK_LCONTROL = 0xA2;
    private const int VK_RCONTROL = 0xA3;

    private const int VK_SHIFT = 0x10;
    private const int VK_LSHIFT = 0xA0;
    private const int VK_RSHIFT = 0xA1;

    private const int WH_KEYBOARD_LL = 13;

    private const int WM_KEYDOWN = 0x100;
    private const int WM_KEYUP = 0x101;
    private const int WM_SYSKEYDOWN = 0x104;
    private const int WM_SYSKEYUP = 0x105;

    private const int WM_CLOSE = 16; // Close window

    public const int SW_MAXIMIZE = 3;
    public const int SW_MINIMIZE = 6;
    public const int SW_RESTORE = 9;
    public const int SW_SHOW = 5;
    public const int SW_SHOWNORMAL = 1;
    public const int SW_SHOWDEFAULT = 10;
    public const int SW_SHOWMAXIMIZED = 3;
    public const int SW_SHOWMINIMIZED = 2;

    [DllImport("user32.dll")]
    public static extern int GetForegroundWindow();

    [DllImport("user32.dll")]
    public static extern int ShowWindow(int Hwnd, int iCmdShow);

    [DllImport("user32.dll", CharSet = CharSet.Auto,
    CallingConvention = CallingConvention.StdCall)]
    private static extern int SetWindowsHookEx(int idHook, LowLevelKeyboardProc lpfn,
    int hMod, uint dwThreadId);    

    [DllImport("user32.dll", CharSet = CharSet.Auto,
    CallingConvention = CallingConvention.StdCall)]
    private static extern bool UnhookWindowsHookEx(int hHook);

    [DllImport("user32.dll", CharSet = CharSet.Auto,
    CallingConvention = CallingConvention.StdCall)]
    private static extern int CallNextHookEx(int hHook, int nCode,
   int wParam, ref KBDLLHOOKSTRUCT lParam);

    [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    private static extern int GetModuleHandle(string lpModuleName);

    [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern bool BringWindowToTop(int hWnd);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern int SetCursorPos(int x, int y);
    
    [DllImport("user32.dll", SetLastError = true)]
    private static extern int GetWindowThreadProcessId(int hWnd, out int ProcessId);

    [DllImport("user32.dll", SetLastError = true)]//Gets all the windows of the game and subwindows
    private static extern int EnumWindows(CallBackPtr callPtr, int lPar);

    [DllImport("user32.dll")]
    public static extern int SetForegroundWindow(int hwnd);

    [DllImport("user32.dll")]
    public static extern int GetNextWindow(int hwnd, uint wCmd);

    [DllImport("user32.dll")]
    public static extern int ShowCursor(bool bShow);

    
    /// <summary>
    /// Shared state between the hook and ToggleMinimized: ismin records whether the game has
    /// minimized itself. iswndmdtgl is set by Alt+Enter and is never cleared in this class.
    /// </summary>
    public static bool iswnd = false;
    public static bool ismin = false;
    public static bool iswndmdtgl = false;

    public GUIText[] txt;
    /// <summary>
    /// Kept in a static field so the named mutex stays referenced for the life of the process after
    /// IsOnlyInstance creates it.
    /// </summary>
    private static System.Threading.Mutex mutex = null;
    private static bool created;
    public static int hwnd = 0;
    public static bool found = false;
    private static int HookID = 0;
    private static int procID;
    /// <summary>
    /// Holding the enumeration delegate in a static field keeps it reachable while native code may
    /// still call it.
    /// </summary>
    private static CallBackPtr callBackPtr;

    /// <summary>
    /// Modifier state persists between hook calls: each flag is set on a key-down message for that
    /// modifier and cleared on the matching key-up message.
    /// </summary>
    private static bool AltDown = false, CtrlDown = false, WinDown = false, ShftDown = false;
    /// <summary>
    /// Static delegate instance passed to SetWindowsHookEx, so the callback stays reachable for as
    /// long as the hook is installed.
    /// </summary>
    private static LowLevelKeyboardProc _proc = LowLevelKeyboardProc;

    public static void GetWHandle()
    {
        // EnumWindows calls Report once per top-level window until Report returns false; Report
        // compares each window's owning process with procID.
        procID = System.Diagnostics.Process.GetCurrentProcess().Id;
        callBackPtr = Report;
        EnumWindows(callBackPtr, 0);
    }

    public static void HookAll()
    {
        // Thread id 0 installs the hook for all desktop threads, so keys are seen even when the
        // game is not focused. HookID is kept for UnHookAll.
        HookID = SetWindowsHookEx(WH_KEYBOARD_LL, _proc, GetModuleHandle("Terrafarmers.exe"), 0);
    }

    public static void UnHookAll()
    {
        UnhookWindowsHookEx(HookID);
    }    

    /// <summary>
    /// Returning 1 swallows the key so other hooks and applications never see it; every other path
    /// hands the event on through CallNextHookEx.
    /// </summary>
    public static int LowLevelKeyboardProc(int nCode, int wParam, ref KBDLLHOOKSTRUCT lParam)
    {
           bool retn = false;
           int vkcode;
           switch(wParam)
           {
                case WM_KEYDOWN://Key down and System Key down
                case WM_SYSKEYDOWN:
                    vkcode = lParam.vkCode;
                    switch(vkcode)
                    {
                        //Modifiers
                        case VK_LSHIFT:
                        case VK_RSHIFT:
                        case VK_SHIFT:
                            ShftDown = true;
                        break;    
                        case VK_LMENU:
                        case VK_RMENU:
                        case VK_MENU:
                            AltDown = true;
                        break;
                        case VK_LCONTROL:
                        case VK_RCONTROL:
                        case VK_CONTROL:
                            CtrlDown = true;
                        break;
                        //Buttons
                        case VK_RETURN: //Detect if Alt + Enter pressed
                            // Alt+Enter is always swallowed while Alt is held, and it only raises
                            // the iswndmdtgl flag, it does not change the window here.
                            if(AltDown)
                            {
                                retn = true;
                                if(!iswndmdtgl)
                                {
                                    iswndmdtgl=true;
                                }
                            }
                        break;
                        case VK_TAB: //Detect if Alt + Tab or Win + Tab pressed
                            
                            if(AltDown || WinDown)
                            {
                                // Parsed as (fullscreen and not minimized) or minimized. Example:
                                // after the game has minimized itself, ismin is true, so Alt+Tab
                                // restores it; in windowed mode with ismin false, the combination
                                // passes through untouched.
                                if(Screen.fullScreen && !ismin || ismin)
                                {
                                    retn = true;
                                    ToggleMinimized();
                                }

                            }
                        break;
                        // WinDown is recorded even when nothing else happens, so a later Tab can
                        // see it. The Windows key can only minimize, never restore.
                        case VK_LWIN:
                        case VK_RWIN:
                            WinDown = true;
                            if(Screen.fullScreen && !ismin)
                            {
                                retn = true;
                                ToggleMinimized();
                            }
                        
                        break;
                        case VK_DELETE:
                            if(AltDown && CtrlDown)//Detect Ctrl + Alt + Del pressed
                            {
                                // Returns at once with 1, which has the same result as falling
                                // through with retn set.
                                if(Screen.fullScreen && !ismin)
                                {
                                    ToggleMinimized();
                                    retn=true;
                                    return retn?(1):CallNextHookEx(0, nCode, wParam, ref lParam);
                                }
                                
                            }
                        break;
                        case VK_ESCAPE:
                            // All of the ESC key situations do the same thing, multiline for brain mapping niceness
                            if(CtrlDown || AltDown)
                            {
                                if(!ShftDown)
                                {
                                    
                                    if(Screen.fullScreen && !ismin)
                                    {
                                        retn = true;
                                        ToggleMinimized();
                                    }
                                }else if(Screen.fullScreen && !ismin)
                                {
                                    retn = true;
                                    ToggleMinimized();
                                }
                            }
                        break;
                    }
                break;
                //Clear modifiers
                case WM_KEYUP:
                case WM_SYSKEYUP:
                    vkcode = lParam.vkCode;
                    switch(vkcode)
                    {
                        case VK_LSHIFT:
                        case VK_RSHIFT:
                        case VK_SHIFT:
                            ShftDown = false;
                        break;  
                        case VK_LMENU:
                        case VK_RMENU:
                        case VK_MENU:
                            AltDown = false;
                        break;
                        case VK_LCONTROL:
                        case VK_RCONTROL:
                        case VK_CONTROL:
                            CtrlDown = false;
                        break;  
                        case VK_LWIN:
                        case VK_RWIN:
                            WinDown = false;
                        break;
                    }
                break;
           }
           return retn?(1):CallNextHookEx(0, nCode, wParam, ref lParam);
    }
    

    public static bool IsOnlyInstance()
    {
        // created is true only if this call made a new mutex with that name. If another running
        // process already holds it, the call opens the existing one and created is false.
        mutex = new System.Threading.Mutex(false, "TerrAInst2", out created);
        return created;
    }

    /// <summary>
    /// Restoring also raises and focuses the window and sets volume to 1 regardless of the previous
    /// level; minimizing mutes all audio through AudioListener.
    /// </summary>
    private static void ToggleMinimized()
    {
        if(ismin)
        {
            ismin = false;
            ShowWindow(hwnd, SysInter.SW_RESTORE);
            BringWindowToTop(hwnd);
            SetForegroundWindow(hwnd);
            UnityEngine.AudioListener.volume = 1f;
        }else
        {
            ismin=true;
            ShowWindow(hwnd, SysInter.SW_MINIMIZE);
            AudioListener.volume = 0f;
        }
    }

    /// <summary>
    /// Callback for EnumWindows: returning false stops enumeration at the first top-level window
    /// owned by this process, and true moves on to the next window. If none match, hwnd and found
    /// keep their earlier values.
    /// </summary>
    public static bool Report(int Hwnd, int lParam)
    {
        int id = 0;
        GetWindowThreadProcessId(Hwnd, out id);
        
        if(id==procID)
        {
            hwnd = Hwnd;
            found = true;
            return false;
        }
        return true;
    }
}
