using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;

namespace renriTix.Tools
{
  /// <summary>Exposes the native shell32 and kernel32 library methods.</summary>
  [SuppressUnmanagedCodeSecurity]
  internal static class NativeMethods
  {
    [DllImport("shell32.dll", EntryPoint = "CommandLineToArgvW", CharSet = CharSet.Unicode)]
    private static extern IntPtr _CommandLineToArgvW([MarshalAs(UnmanagedType.LPWStr)] string cmdLine, out int numArgs);

    [DllImport("kernel32.dll", EntryPoint = "LocalFree", SetLastError = true)]
    private static extern IntPtr _LocalFree(IntPtr hMem);

    /// <summary>
    /// Parses a Unicode command line string and returns an array of pointers to the command line arguments,
    /// along with a count of such arguments, in a way that is similar to the standard C run-time argv and argc values.
    /// </summary>
    /// <param name="cmdLine">Unicode command line to parse</param>
    /// <returns>Array of string arguments.</returns>
    /// https://msdn.microsoft.com/en-us/library/windows/desktop/bb776391(v=vs.85).aspx
    public static string[] CommandLineToArgvW(string cmdLine)
    {
      IntPtr hMem = IntPtr.Zero;
      try
      {
        int numArgs = 0;
        hMem = NativeMethods._CommandLineToArgvW(cmdLine, out numArgs);
        if (hMem == IntPtr.Zero)
          throw new Win32Exception();
        string[] args = new string[numArgs];
        for (int index = 0; index < numArgs; ++index)
        {
          // Argument pointers sit in consecutive pointer-sized slots, so slot i starts at i * 8
          // bytes in a 64-bit process and at i * 4 in a 32-bit one.
          IntPtr ptr = Marshal.ReadIntPtr(hMem, index * Marshal.SizeOf(typeof (IntPtr)));
          args[index] = Marshal.PtrToStringUni(ptr);
        }
        return args;
      }
      finally
      {
        // This runs on every exit path. Each string must already be copied out by PtrToStringUni,
        // because this single free releases both the pointer array and the text it points to.
        NativeMethods._LocalFree(hMem);
      }
    }
  }
}
