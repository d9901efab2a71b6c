// Stand-in for the XNA Framework 3.1: the sprite batch draws nothing and records the text it is given, for the screen printed after each command.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteBlendMode { None }
    public enum SpriteSortMode { Deferred, Immediate, BackToFront }
    public enum SaveStateMode { None, SaveState }
    public enum SpriteEffects { None }

    public class SpriteBatch
    {
        // The text of the frame being drawn, one line per string: "x,y colour text" (the game clears it before each Draw).
        internal static readonly List<string> Screen = new List<string>();

        public SpriteBatch(GraphicsDevice graphicsDevice) { }

        public void Begin() { }
        public void Begin(SpriteBlendMode blendMode) { }
        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode) { }
        public void End() { }

        public void Draw(Texture2D texture, Vector2 position, Color color) { }
        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color) { }
        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color) { }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            Screen.Add(string.Format(CultureInfo.InvariantCulture, "{0},{1} {2} {3}", (long)Math.Round(position.X, MidpointRounding.AwayFromZero),
                (long)Math.Round(position.Y, MidpointRounding.AwayFromZero), color.ScreenName(), text.Replace("\r\n", "\n").Replace("\n", " | ")));
        }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        {
            DrawString(spriteFont, text, position, color);
        }
    }
}
