/*
 * Options menu: music volume and effects volume, each 0 to 7, and the race arrows on or off. A on
 * a volume steps it up by one and wraps from 7 to 0; A on the arrows switches them. The values are
 * written straight into the profile, so ScreenManager applies the volumes on its next Update.
 * Leaving, through the last entry or B, saves the profile.
 */
using Microsoft.Xna.Framework;
using InstancedModelSample;

namespace NetworkStateManagement
{
    class options : MenuScreen
    {
        MenuEntry musicaMenuEntry;
        MenuEntry efectosMenuEntry;
        MenuEntry flechasMenuEntry;

        public options()
            : base(Resources.Options)
        {
            // The texts are filled in LoadContent, once the profile can be reached.
            musicaMenuEntry = new MenuEntry(string.Empty);
            efectosMenuEntry = new MenuEntry(string.Empty);
            flechasMenuEntry = new MenuEntry(string.Empty);
            MenuEntry salirMenuEntry = new MenuEntry(Resources.Saveexit);

            musicaMenuEntry.Selected += musicaEntrySelected;
            efectosMenuEntry.Selected += efectosEntrySelected;
            flechasMenuEntry.Selected += flechasEntrySelected;
            salirMenuEntry.Selected += salirEntrySelected;

            MenuEntries.Add(musicaMenuEntry);
            MenuEntries.Add(efectosMenuEntry);
            MenuEntries.Add(flechasMenuEntry);
            MenuEntries.Add(salirMenuEntry);
        }

        public override void LoadContent()
        {
            textos();
        }

        /// <summary>
        /// Shows the profile's current values in the entries.
        /// </summary>
        void textos()
        {
            musicaMenuEntry.Text = Resources.Music + ": " + ScreenManager.Datos.volumenmusica;
            efectosMenuEntry.Text = Resources.Effects + ": " + ScreenManager.Datos.volumensonido;
            flechasMenuEntry.Text = Resources.flechas + ": " + (ScreenManager.Datos.flechas ? Resources.On : Resources.Off);
        }

        void musicaEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.Datos.volumenmusica = (ScreenManager.Datos.volumenmusica + 1) % 8;
            textos();
        }

        void efectosEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.Datos.volumensonido = (ScreenManager.Datos.volumensonido + 1) % 8;
            textos();
        }

        void flechasEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.Datos.flechas = !ScreenManager.Datos.flechas;
            textos();
        }

        void salirEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            OnCancel(e.PlayerIndex);
        }

        protected override void OnCancel(PlayerIndex playerIndex)
        {
            ScreenManager.Datos.salvar();
            ExitScreen();
        }
    }
}
