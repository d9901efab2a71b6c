/*
 * A title screen that draws the game name and waits for Start on any of the four gamepads. On a
 * fresh press, it opens the main menu for that player if a profile is loaded; otherwise it asks
 * the shared data object to load that player's profile. Keeping the previous pad states makes a
 * held button fire only once.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace NetworkStateManagement
{
    class splashscreen : GameScreen
    {
        private ContentManager content;
        /// <summary>
        /// Current and previous states per pad, indexed 0 to 3 for players One to Four.
        /// </summary>
        GamePadState[] pad = new GamePadState[InputState.MaxInputs];
        GamePadState[] oldpad = new GamePadState[InputState.MaxInputs];
        public splashscreen()
        {
        }
        public override void LoadContent()
        {
            // The content manager is created only on the first load.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Each pass reads one pad; the four branches differ only in the player index.
            for(int i=0;i<InputState.MaxInputs;i++)
            {
                if(i==0)
                {
                    pad[i] = GamePad.GetState(PlayerIndex.One);
                    // A press counts only on the frame where Start goes from up to down, and not
                    // while a screen above this one, such as a message box, has the focus.
                    if (pad[i].IsButtonDown(Buttons.Start) && oldpad[i].IsButtonUp(Buttons.Start) && !otherScreenHasFocus)
                    {
                        
                        // With no profile loaded, the press only requests one for that player; the
                        // menu opens on a later press once partidacargada is true.
                        if(ScreenManager.Datos.partidacargada==true)
                        {
                            // The menu is tied to the player who pressed Start.
                            ScreenManager.AddScreen(new MainMenuScreen(), PlayerIndex.One);
                            ScreenManager.RemoveScreen(this);
                        }
                        else
                        {
                            ScreenManager.Datos.cargarperfil(PlayerIndex.One);
                        }
                    }
                }
                if(i==1)
                {
                    pad[i] = GamePad.GetState(PlayerIndex.Two);
                    if (pad[i].IsButtonDown(Buttons.Start) && oldpad[i].IsButtonUp(Buttons.Start) && !otherScreenHasFocus)
                    {
                        if (ScreenManager.Datos.partidacargada == true)
                        {
                            ScreenManager.AddScreen(new MainMenuScreen(), PlayerIndex.Two);
                            ScreenManager.RemoveScreen(this);
                        }
                        else
                        {
                            ScreenManager.Datos.cargarperfil(PlayerIndex.Two);
                        }
                    }
                }
                if(i==2)
                {
                    pad[i] = GamePad.GetState(PlayerIndex.Three);
                    if (pad[i].IsButtonDown(Buttons.Start) && oldpad[i].IsButtonUp(Buttons.Start) && !otherScreenHasFocus)
                    {
                        if (ScreenManager.Datos.partidacargada == true)
                        {
                            ScreenManager.AddScreen(new MainMenuScreen(), PlayerIndex.Three);
                            ScreenManager.RemoveScreen(this);
                        }
                        else
                        {
                            ScreenManager.Datos.cargarperfil(PlayerIndex.Three);
                        }
                    }
                }
                if(i==3)
                {
                    pad[i] = GamePad.GetState(PlayerIndex.Four);
                    if (pad[i].IsButtonDown(Buttons.Start) && oldpad[i].IsButtonUp(Buttons.Start) && !otherScreenHasFocus)
                    {
                        if (ScreenManager.Datos.partidacargada == true)
                        {
                            ScreenManager.AddScreen(new MainMenuScreen(), PlayerIndex.Four);
                            ScreenManager.RemoveScreen(this);
                        }
                        else
                        {
                            ScreenManager.Datos.cargarperfil(PlayerIndex.Four);
                        }
                    }
                }
            }
            // GamePadState is a struct, so this copies the states by value for the next frame's
            // comparison.
            Array.Copy(pad, oldpad, pad.Length);
        }
        public override void Draw(GameTime gameTime)
        {
            ScreenManager.SpriteBatch.Begin();

            // The title text is drawn at a fixed pixel position.
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "FS racing",new Vector2(600,150), Color.White);

            ScreenManager.SpriteBatch.End();

        }
         void IrAMenuPrincipal(object sender, PlayerIndexEventArgs e)
        {
           
        }
    }
}
