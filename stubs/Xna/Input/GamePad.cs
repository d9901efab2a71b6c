// Stand-in for the XNA Framework 3.1: the gamepads; player One's pad is held by the commands on standard input, the others are disconnected.
using System;

namespace Microsoft.Xna.Framework.Input
{
    [Flags]
    public enum Buttons
    {
        /// <summary>
        /// Only part of the framework's Buttons: LeftStick, RightStick, BigButton, the trigger
        /// buttons and the other thumbstick directions are missing here, while the values present
        /// match it.
        /// </summary>
        DPadUp = 1, DPadDown = 2, DPadLeft = 4, DPadRight = 8, Start = 16, Back = 32,
        LeftShoulder = 256, RightShoulder = 512, A = 4096, B = 8192, X = 16384, Y = 32768,
        LeftThumbstickUp = 268435456, LeftThumbstickDown = 536870912
    }

    public enum ButtonState { Released, Pressed }

    public static class GamePad
    {
        // Player One's state for the current frame, set by the command driver.
        internal static GamePadState One = new GamePadState(0, Vector2.Zero, Vector2.Zero, 0, 0);

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            return playerIndex == PlayerIndex.One ? One : new GamePadState();
        }
    }

    public struct GamePadState
    {
        Buttons buttons;
        GamePadThumbSticks thumbSticks;
        GamePadTriggers triggers;
        bool isConnected;

        // A connected pad; a left stick past half way also holds LeftThumbstickUp or LeftThumbstickDown.
        internal GamePadState(Buttons buttons, Vector2 leftThumb, Vector2 rightThumb, float leftTrigger, float rightTrigger)
        {
            if (leftThumb.Y > 0.5f) buttons |= Input.Buttons.LeftThumbstickUp;
            if (leftThumb.Y < -0.5f) buttons |= Input.Buttons.LeftThumbstickDown;
            this.buttons = buttons;
            thumbSticks = new GamePadThumbSticks(leftThumb, rightThumb);
            triggers = new GamePadTriggers(leftTrigger, rightTrigger);
            isConnected = true;
        }

        public bool IsConnected { get { return isConnected; } }
        public GamePadButtons Buttons { get { return new GamePadButtons(buttons); } }
        public GamePadThumbSticks ThumbSticks { get { return thumbSticks; } }
        public GamePadTriggers Triggers { get { return triggers; } }

        public bool IsButtonDown(Buttons button) { return (buttons & button) == button; }
        public bool IsButtonUp(Buttons button) { return (buttons & button) != button; }
    }

    public struct GamePadButtons
    {
        Buttons buttons;

        internal GamePadButtons(Buttons buttons) { this.buttons = buttons; }

        /// <summary>
        /// Only Back is exposed, unlike the framework, which has a property for every button.
        /// </summary>
        public ButtonState Back { get { return (buttons & Buttons.Back) != 0 ? ButtonState.Pressed : ButtonState.Released; } }
    }

    public struct GamePadThumbSticks
    {
        Vector2 left, right;

        internal GamePadThumbSticks(Vector2 left, Vector2 right) { this.left = left; this.right = right; }

        public Vector2 Left { get { return left; } }
        public Vector2 Right { get { return right; } }
    }

    public struct GamePadTriggers
    {
        float left, right;

        internal GamePadTriggers(float left, float right) { this.left = left; this.right = right; }

        public float Left { get { return left; } }
        public float Right { get { return right; } }
    }
}
