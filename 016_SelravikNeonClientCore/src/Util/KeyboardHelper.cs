/*
 * Reports whether a WPF key is pressed right now by converting it to a Win32 virtual key code and
 * querying user32 GetKeyState.
 */
using System;
using System.Windows.Input;
using System.Runtime.InteropServices;

namespace Selravik.Neon.Client.Core.Util
{
    public static class KeyboardHelper
    {
        [Flags]
        private enum KeyStates
        {
            None = 0,
            Down = 1,
            Toggled = 2,
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        private static extern short GetKeyState(int keyCode);

        private static KeyStates GetKeyState(Key key)
        {
            KeyStates state = KeyStates.None;

            int virtualKeyCode = KeyInterop.VirtualKeyFromKey(key);
            short result = GetKeyState(virtualKeyCode);

            // The high bit of the returned short marks the key as down; the low bit marks a toggle
            // key such as Caps Lock as on.
            if ((result & 0x8000) == 0x8000)
            {
                state |= KeyStates.Down;
            }

            if ((result & 1) == 1)
            {
                state |= KeyStates.Toggled;
            }

            return state;
        }

        public static bool IsKeyDown(Key key) => KeyStates.Down == (GetKeyState(key) & KeyStates.Down);
    }
}
