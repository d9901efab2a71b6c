/*
 * The first screen: the studio logo fades in from black and stays for a moment; then the screen
 * removes itself and puts the menu background and the title screen in its place. The background is
 * added here rather than at start-up because it reads the profile, which ScreenManager creates only
 * after the first screens have loaded their content.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace NetworkStateManagement
{
    class logoscreen : GameScreen
    {
        private ContentManager content;
        Texture2D logo;
        /// <summary>
        /// Seconds since the screen first updated; at 2.5 the title replaces the logo.
        /// </summary>
        float tiempo = 0;

        public logoscreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            logo = content.Load<Texture2D>("logo");
        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            tiempo += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (tiempo > 2.5f)
            {
                // The background goes first so the title is drawn over it.
                ScreenManager.RemoveScreen(this);
                ScreenManager.AddScreen(new BackgroundScreen(), null);
                ScreenManager.AddScreen(new splashscreen(), null);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            byte fade = TransitionAlpha;

            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.Draw(logo, new Vector2(640 - logo.Width / 2, 360 - logo.Height / 2), new Color(fade, fade, fade));
            ScreenManager.SpriteBatch.End();
        }
    }
}
