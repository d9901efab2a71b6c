// Stand-in for the XNA Framework 3.1: game components and the game's component collection.
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// This lacks XNA's Enabled and UpdateOrder: the game updates every component, in collection
    /// order.
    /// </summary>
    public class GameComponent
    {
        public GameComponent(Game game)
        {
            Game = game;
        }

        public Game Game { get; private set; }
        public virtual void Initialize() { }
        public virtual void Update(GameTime gameTime) { }
    }

    public class DrawableGameComponent : GameComponent
    {
        public DrawableGameComponent(Game game)
            : base(game)
        {
        }

        public GraphicsDevice GraphicsDevice { get { return Game.GraphicsDevice; } }

        // As in XNA, initializing a drawable component loads its content.
        public override void Initialize()
        {
            base.Initialize();
            LoadContent();
        }

        protected virtual void LoadContent() { }
        protected virtual void UnloadContent() { }
        public virtual void Draw(GameTime gameTime) { }

        internal void Unload()
        {
            UnloadContent();
        }
    }

    /// <summary>
    /// It raises none of XNA's ComponentAdded or ComponentRemoved events; it calls the game
    /// directly.
    /// </summary>
    public sealed class GameComponentCollection : Collection<GameComponent>
    {
        readonly Game game;

        internal GameComponentCollection(Game game)
        {
            this.game = game;
        }

        protected override void InsertItem(int index, GameComponent item)
        {
            base.InsertItem(index, item);
            game.ComponentAdded(item);
        }

        protected override void RemoveItem(int index)
        {
            GameComponent item = this[index];
            base.RemoveItem(index);
            game.ComponentRemoved(item);
        }
    }
}
