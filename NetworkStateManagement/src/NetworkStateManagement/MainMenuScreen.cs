/*
 * Builds the main menu and routes each entry to the next screen. The upsell entry is added only in
 * trial mode. Single Player and Options first check the shared load-error flag in
 * ScreenManager.Datos; while it is set, they show an error box whose acceptance clears the flag
 * and opens the splash screen. Exit asks for confirmation before ending the game. Cancelling the
 * menu resets the profile and returns to the splash screen.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using carrera;
#endregion

namespace NetworkStateManagement
{
    /// <summary>
    /// The main menu screen is the first thing displayed when the game starts up.
    /// </summary>
    class MainMenuScreen : MenuScreen
    {
        #region Initialization


        /// <summary>
        /// Constructor fills in the menu contents.
        /// </summary>
        public MainMenuScreen( )
            : base( "" )
        {

            // Create our menu entries.
            MenuEntry singlePlayerMenuEntry = new MenuEntry( InstancedModelSample.Resources.SinglePlayer );
            MenuEntry optionsMenuEntry = new MenuEntry( InstancedModelSample.Resources.Options );
            MenuEntry creditsMenuEntry = new MenuEntry( InstancedModelSample.Resources.Credits );
            MenuEntry upsellMenuEntry = new MenuEntry( InstancedModelSample.Resources.Upsell );
            MenuEntry exitMenuEntry = new MenuEntry( InstancedModelSample.Resources.Exit );

            // Hook up menu event handlers.
            singlePlayerMenuEntry.Selected += SinglePlayerMenuEntrySelected;
            optionsMenuEntry.Selected += optionsEntrySelected;
            creditsMenuEntry.Selected += creditsEntrySelected;
            upsellMenuEntry.Selected += upsellMenuEntrySelected;
            exitMenuEntry.Selected += atras;

            // Add entries to the menu.
            MenuEntries.Add( singlePlayerMenuEntry );
            MenuEntries.Add( optionsMenuEntry );
            MenuEntries.Add( creditsMenuEntry );

            // The upsell entry is always created but added only here. A trial menu therefore has
            // five entries and a full one has four, with Exit last either way.
            if ( Guide.IsTrialMode )
            {
                MenuEntries.Add( upsellMenuEntry );
            }
            MenuEntries.Add( exitMenuEntry );
        }


        #endregion

        #region Handle Input


        /// <summary>
        /// Event handler for when the Single Player menu entry is selected.
        /// </summary>
        void SinglePlayerMenuEntrySelected( object sender, PlayerIndexEventArgs e )
        {
            // While the load-error flag is set, an error box takes the place of the level screen,
            // and accepting the box runs seguir.
            if (ScreenManager.Datos.errorcarga)
            {
                MessageBoxScreen messageBox = new MessageBoxScreen(InstancedModelSample.Resources.errorcarga, false);
                messageBox.Accepted += seguir;
                ScreenManager.AddScreen(messageBox, e.PlayerIndex);
            }
            else
            {
                    ScreenManager.AddScreen(new nivel(), e.PlayerIndex);
            }
            
        }


        /// <summary>
        /// Event handler for when the Options menu entry is selected.
        /// </summary>
         void optionsEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Same load-error check as Single Player, here guarding the options screen.
            if (ScreenManager.Datos.errorcarga)
            {
                MessageBoxScreen messageBox = new MessageBoxScreen(InstancedModelSample.Resources.errorcarga, false);
                messageBox.Accepted += seguir;
                ScreenManager.AddScreen(messageBox, e.PlayerIndex);
            }
            else
            {
                ScreenManager.AddScreen(new options(), e.PlayerIndex);
            }
        }

         /// <summary>
         /// Clearing errorcarga lets the next Single Player or Options selection open its screen
         /// instead of the error box. The splash screen is then added without a controlling player
         /// index.
         /// </summary>
         void seguir(object sender, PlayerIndexEventArgs e)
         {
             ScreenManager.Datos.errorcarga = false;
            ScreenManager.AddScreen( new splashscreen(), null);
        
         }

         void salir(object sender, PlayerIndexEventArgs e)
         {
             ScreenManager.Datos.errorcarga = false;
             ScreenManager.AddScreen(new splashscreen(), null);

         }



        /// <summary>
        /// Event handler for when the Credits menu entry is selected.
        /// </summary>
         void creditsEntrySelected(object sender, PlayerIndexEventArgs e)
         {
             ScreenManager.AddScreen(new creditos(), e.PlayerIndex);
         }

        /// <summary>
        /// Event handler for when the Upsell menu entry is selected.
        /// </summary>
         void upsellMenuEntrySelected(object sender, PlayerIndexEventArgs e)
         {
             ScreenManager.AddScreen(new upsell(), e.PlayerIndex);
         }

        // When the user selects the Exit menu entry, ask
        // if they are sure they want to exit the game.
         void atras(object sender, PlayerIndexEventArgs e)
         {
             // Only Accepted is handled, so choosing anything else in this box leaves the game
             // running.
             MessageBoxScreen confirmExitMessageBox = new MessageBoxScreen(InstancedModelSample.Resources.ConfirmQuitGame);

             confirmExitMessageBox.Accepted += ConfirmExitMessageBoxAccepted;

             ScreenManager.AddScreen(confirmExitMessageBox, e.PlayerIndex);
         }

        /// <summary>
        /// When the user cancels the main menu, reset the profile and go back to the splash screen.
        /// </summary>
         protected override void OnCancel(PlayerIndex playerIndex)
         {
             // Resets the profile before removing this menu and adding the splash screen, so the
             // menu is not left among the active screens.
             ScreenManager.reiniciarperfil();
             ScreenManager.RemoveScreen( this );
            ScreenManager.AddScreen( new splashscreen(), null);

         }

         protected void OnCancelanterior(PlayerIndex playerIndex)
         {

         }

        #endregion

        #region confirm exit


        /// <summary>
        /// Event handler for when the user selects ok on the "are you sure
        /// you want to exit" message box.
        /// </summary>
         void ConfirmExitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
         {
             ScreenManager.Game.Exit();
         }

        #endregion
    }
}
