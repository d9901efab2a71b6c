// Stand-in for the XNA Framework 3.1: a font with fixed metrics (every character 16 by 32 pixels).
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public class SpriteFont
    {
        internal SpriteFont() { }

        public int LineSpacing { get { return 32; } }

        // The widest line by 16 pixels a character, and 32 pixels a line.
        public Vector2 MeasureString(string text)
        {
            string[] lines = text.Split('\n');
            int widest = 0;
            foreach (string line in lines)
                widest = Math.Max(widest, line.TrimEnd('\r').Length);
            return new Vector2(widest * 16, lines.Length * LineSpacing);
        }
    }
}
