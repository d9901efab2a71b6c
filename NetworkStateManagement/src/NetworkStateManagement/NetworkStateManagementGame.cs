/*
 * Sets up the game with a 1280 by 720 back buffer and variable time steps. It adds the screen
 * manager, message display and gamer services components, and opens the logo as the first screen.
 * A handler routes accepted network invites to the session component together with the screen
 * manager. The single perfil instance is exposed as a public field.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;
using InstancedModelSample;
using Microsoft.Xna.Framework.Net;

namespace NetworkStateManagement
{
    public class NetworkStateManagementGame : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        ScreenManager screenManager;
        public perfil perfil = new perfil();

        public NetworkStateManagementGame()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            //resolucion de la ventana
            graphics.PreferredBackBufferHeight = 720;
            graphics.PreferredBackBufferWidth = 1280;

            // Update and Draw run once per frame with the variable elapsed time instead of a fixed
            // step.
            this.IsFixedTimeStep = false;
            
            // Create the screen manager component. do not change, important in the current way is setted.
            screenManager = new ScreenManager(this);
            // Components with equal order update and draw in the order added, so the screen
            // manager runs before the message display.
            Components.Add(screenManager);
            
            // Create a component for showing message boxes.
            Components.Add(new MessageDisplayComponent(this));

            // Necessary for the network play. It's the component that takes care of the invitations.
            Components.Add(new GamerServicesComponent(this));

            // Activate the first screen.
            screenManager.AddScreen(new logoscreen(), null);

            #region aceptar_invitacion
            NetworkSession.InviteAccepted += (sender, e) => NetworkSessionComponent.InviteAccepted(screenManager, e);
            #endregion
        }

        protected override void Draw(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.Black);
            
            // Clearing first lets the components drawn by base.Draw paint over a black frame.
            base.Draw(gameTime);
        }
        
    }
}
