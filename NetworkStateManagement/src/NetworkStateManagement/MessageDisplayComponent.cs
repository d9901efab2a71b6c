/*
 * Shows short messages, such as a gamer joining or leaving the session, in the top right corner
 * over every screen. Messages queue up in arrival order; all of them are drawn, and the oldest goes
 * away after three seconds, which starts the clock of the next. The component registers itself as
 * a game service under its own type, so that other parts of the game can reach ShowMessage.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace NetworkStateManagement
{
    class MessageDisplayComponent : DrawableGameComponent
    {
        SpriteBatch spriteBatch;
        SpriteFont font;

        List<string> mensajes = new List<string>();
        /// <summary>
        /// Seconds the oldest message has been shown.
        /// </summary>
        float tiempo = 0;

        public MessageDisplayComponent(Game game)
            : base(game)
        {
            game.Services.AddService(typeof(MessageDisplayComponent), this);
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            font = Game.Content.Load<SpriteFont>("screens//menufont");
        }

        /// <summary>
        /// Queues a message; parameters fill its {0}, {1}... places.
        /// </summary>
        public void ShowMessage(string message, params object[] parameters)
        {
            mensajes.Add(string.Format(message, parameters));
        }

        public override void Update(GameTime gameTime)
        {
            if (mensajes.Count > 0)
            {
                tiempo += (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (tiempo > 3)
                {
                    mensajes.RemoveAt(0);
                    tiempo = 0;
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            spriteBatch.Begin();
            for (int i = 0; i < mensajes.Count; i++)
            {
                spriteBatch.DrawString(font, mensajes[i], new Vector2(900, 50 + i * font.LineSpacing), Color.White);
            }
            spriteBatch.End();
        }
    }
}
