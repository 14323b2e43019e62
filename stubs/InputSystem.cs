// Stand-in for the Unity Input System package (UnityEngine.InputSystem.Keyboard and its key controls).
// Not Unity's code: a plain C# stand-in. There is no keyboard here: no key is pressed unless a caller
// (a test) sets one with isPressed.
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl
    {
        // STAND-IN: settable so that a test can press a key.
        public bool isPressed { get; set; }
    }

    public class KeyControl : ButtonControl
    {
    }
}

namespace UnityEngine.InputSystem
{
    public class Keyboard
    {
        public static Keyboard current { get; } = new Keyboard();

        public KeyControl aKey { get; } = new KeyControl();
        public KeyControl dKey { get; } = new KeyControl();
        public KeyControl sKey { get; } = new KeyControl();
        public KeyControl wKey { get; } = new KeyControl();
        public KeyControl spaceKey { get; } = new KeyControl();
        public KeyControl upArrowKey { get; } = new KeyControl();
        public KeyControl downArrowKey { get; } = new KeyControl();
        public KeyControl leftArrowKey { get; } = new KeyControl();
        public KeyControl rightArrowKey { get; } = new KeyControl();
        public KeyControl digit1Key { get; } = new KeyControl();
        public KeyControl digit2Key { get; } = new KeyControl();
        public KeyControl digit3Key { get; } = new KeyControl();
        public KeyControl numpad1Key { get; } = new KeyControl();
        public KeyControl numpad2Key { get; } = new KeyControl();
        public KeyControl numpad3Key { get; } = new KeyControl();

        internal void ReleaseAll()
        {
            foreach (KeyControl k in new List<KeyControl> { aKey, dKey, sKey, wKey, spaceKey, upArrowKey, downArrowKey, leftArrowKey, rightArrowKey,
                digit1Key, digit2Key, digit3Key, numpad1Key, numpad2Key, numpad3Key })
                k.isPressed = false;
        }
    }
}
