/*
 * Imports Win32 GetKeyState to test whether Ctrl or Shift is held.
 */
using System.Runtime.InteropServices;
using System.Security;

class Module
{
    [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    public static extern short GetKeyState(int virtualKey);
}
