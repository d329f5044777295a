/*
 * Finds the first top-level window whose title matches a wildcard pattern by enumerating windows
 * through user32. It closes a window by posting WM_CLOSE to it.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace JalbeZa
{
    /// <summary>
    /// 최상위 창 찾기와 닫기(Windows의 user32). 다른 플랫폼에는 찾을 창이 없다.
    /// </summary>
    public class CWnd
    {
        delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll")]
        static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        [DllImport("user32.dll")]
        static extern IntPtr PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        const uint WM_CLOSE = 0x0010;

        /// <summary>
        /// 제목이 패턴(* 와 ? 사용)에 맞는 첫 최상위 창. 없으면 IntPtr.Zero
        /// </summary>
        public static IntPtr GetHandleByWindowCaptionLike(string CaptionLike)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return IntPtr.Zero;

            // The pattern is escaped first so only * and ? act as wildcards. "Report*.xls" becomes
            // ^Report.*\.xls$, which must match the whole title, case-sensitively.
            Regex Like = new Regex("^" + Regex.Escape(CaptionLike).Replace(@"\*", ".*").Replace(@"\?", ".") + "$");
            IntPtr Found = IntPtr.Zero;
            EnumWindows((hWnd, lParam) =>
            {
                StringBuilder Caption = new StringBuilder(512);
                // Titles longer than the 512-character buffer are truncated before matching.
                GetWindowText(hWnd, Caption, Caption.Capacity);
                if (!Like.IsMatch(Caption.ToString()))
                    return true;

                Found = hWnd;
                // Returning false stops EnumWindows after the first match; returning true keeps it
                // going.
                return false;
            }, IntPtr.Zero);

            return Found;
        }

        public static void CloseWindow(IntPtr hWnd)
        {
            // PostMessage returns without waiting, so the window may still be open after this call
            // or may decline to close.
            PostMessage(hWnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
        }
    }
}
