/*
 * The sale screen of the trial version: the sale text over two entries. Buying opens the
 * marketplace for the player who chose it; the other entry, or B, goes back.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using InstancedModelSample;

namespace NetworkStateManagement
{
    class upsell : MenuScreen
    {
        public upsell()
            : base(Resources.Upsell)
        {
            MenuEntry compraMenuEntry = new MenuEntry(Resources.compra);
            MenuEntry nocompresMenuEntry = new MenuEntry(Resources.nocompres);

            compraMenuEntry.Selected += compraEntrySelected;
            nocompresMenuEntry.Selected += nocompresEntrySelected;

            MenuEntries.Add(compraMenuEntry);
            MenuEntries.Add(nocompresMenuEntry);
        }

        void compraEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            Guide.ShowMarketplace(e.PlayerIndex);
        }

        void nocompresEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ExitScreen();
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            // The sale text sits between the title and the entries.
            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, Resources.venta, new Vector2(100, 180), new Color(255, 255, 255, TransitionAlpha));
            ScreenManager.SpriteBatch.End();
        }
    }
}
