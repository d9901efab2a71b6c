/*
 * Shows a credits panel: it loads one texture, draws it with a fixed column of text lines over it,
 * and removes itself from the screen manager when the controlling player's B button goes from up
 * to down. LoadContent must run before Draw, because Draw uses the texture it loads. Update keeps
 * the previous pad state between frames so that only a fresh press counts.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using InstancedModelSample;
 
namespace NetworkStateManagement
{
  class creditos :GameScreen
  {

        Texture2D credit;
        ContentManager content;
        GamePadState pad, oldpad;

        public override void LoadContent()
        {
            // The manager is created only on the first call, so a later LoadContent reuses it and
            // its cached assets instead of building a second one.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
            credit = content.Load<Texture2D>("inter");
        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {

            // ControllingPlayer is a nullable index, and reading Value throws if no player was
            // assigned, so this screen must be added with a controlling player.
            pad = GamePad.GetState(ControllingPlayer.Value);

            // On the first Update oldpad is still the default state, in which every button reads
            // as up, so a B already held when the screen opens closes it at once; after that,
            // holding B fires only once. A B that goes to a message box above does not count.
            if (pad.IsButtonDown(Buttons.B)&&oldpad.IsButtonUp(Buttons.B) && !otherScreenHasFocus)
            {
                this.ScreenManager.RemoveScreen(this);
            }

            // Saved after the check so the next frame compares against this one.
            oldpad = pad;

        }

        public override void Draw(GameTime gameTime)
        {
            this.ScreenManager.SpriteBatch.Begin();
            // The texture is drawn first so the text that follows is layered on top of it. Every
            // position is a fixed pixel offset, with text rows 40 pixels apart from y 180 down to
            // 500.
            this.ScreenManager.SpriteBatch.Draw(credit, new Vector2(340, 160), Color.White);
            this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, Resources.created + "    Lumen Studio",
                                                 new Vector2(360, 180), Color.White);
            this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, "Alex Marlow",
                                                 new Vector2(390, 220), Color.White);
            this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, "Sam Marlow",
                                                 new Vector2(390, 260), Color.White);
            this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, Resources.Music,
                                                new Vector2(360, 300), Color.White);
            // Each track line joins a fixed title and name around the localized word from
            // Resources.by, so only that word changes with the culture.
            this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, "Boiling Point "+Resources.by+" Chris Vance",
                                                 new Vector2(390, 340), Color.White);

            this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, "Endless Sea " + Resources.by + " Dana Holt",
                                                 new Vector2(390, 380), Color.White);
            
            this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, "Quantum Paradise " + Resources.by + " Eli Brandt",
                                                 new Vector2(390, 420), Color.White);

            this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, "Starlit Life " + Resources.by + " Noel Carver",
                                                 new Vector2(390, 460), Color.White);

            this.ScreenManager.SpriteBatch.DrawString(this.ScreenManager.Font, "Sweet Snarl " + Resources.by + " Noel Carver",
                                                 new Vector2(390, 500), Color.White);
            
            
            
            
            this.ScreenManager.SpriteBatch.End();

        }


    }
}
