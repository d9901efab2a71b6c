// Stand-in for the XNA Framework 3.1: the game, its components and its loop (every frame is 1/60 s).
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    public class Game : IDisposable
    {
        // Frames begun by any game so far; the audio stand-in stops its cues by it.
        internal static long FrameCount;
        // The frame whose text SpriteBatch.Screen holds.
        internal static long DrawnFrame;
        internal static readonly TimeSpan FrameTime = TimeSpan.FromTicks(166667);

        readonly GameComponentCollection components;
        readonly GameServiceContainer services = new GameServiceContainer();
        readonly List<GameComponent> notYetInitialized = new List<GameComponent>();
        bool running;
        TimeSpan totalTime;

        public Game()
        {
            components = new GameComponentCollection(this);
            Content = new ContentManager(services);
            IsFixedTimeStep = true;
        }

        public GameComponentCollection Components { get { return components; } }
        public GameServiceContainer Services { get { return services; } }
        public ContentManager Content { get; set; }
        public bool IsFixedTimeStep { get; set; }
        public bool IsActive { get { return true; } }
        internal bool Exiting { get; private set; }

        public GraphicsDevice GraphicsDevice
        {
            get
            {
                IGraphicsDeviceService service = (IGraphicsDeviceService)services.GetService(typeof(IGraphicsDeviceService));
                return service == null ? null : service.GraphicsDevice;
            }
        }

        // Creates the device, initializes, runs the frames the commands on standard input ask for, unloads.
        public void Run()
        {
            GraphicsDeviceManager graphics = services.GetService(typeof(IGraphicsDeviceService)) as GraphicsDeviceManager;
            if (graphics != null)
                graphics.CreateDevice();
            Initialize();
            running = true;
            Script.Run(this);
            UnloadContent();
            foreach (DrawableGameComponent component in components.OfType<DrawableGameComponent>().ToList())
                component.Unload();
        }

        public void Exit()
        {
            Exiting = true;
        }

        // One frame: Update, then Draw unless the game is exiting; the screen text is the drawn frame's.
        internal void Tick()
        {
            FrameCount++;
            totalTime += FrameTime;
            GameTime gameTime = new GameTime(totalTime, FrameTime, totalTime, FrameTime);
            Update(gameTime);
            if (Exiting)
                return;
            SpriteBatch.Screen.Clear();
            DrawnFrame = FrameCount;
            Draw(gameTime);
        }

        // Components added before or during Initialize are initialized here, then the content is loaded.
        protected virtual void Initialize()
        {
            while (notYetInitialized.Count > 0)
            {
                GameComponent component = notYetInitialized[0];
                notYetInitialized.RemoveAt(0);
                component.Initialize();
            }
            LoadContent();
        }

        protected virtual void LoadContent() { }
        protected virtual void UnloadContent() { }

        // Both walk a copy, so components may add or remove components meanwhile.
        protected virtual void Update(GameTime gameTime)
        {
            foreach (GameComponent component in components.ToList())
                component.Update(gameTime);
        }

        protected virtual void Draw(GameTime gameTime)
        {
            foreach (DrawableGameComponent component in components.OfType<DrawableGameComponent>().ToList())
                component.Draw(gameTime);
        }

        internal void ComponentAdded(GameComponent component)
        {
            if (running)
                component.Initialize();
            else
                notYetInitialized.Add(component);
        }

        internal void ComponentRemoved(GameComponent component)
        {
            notYetInitialized.Remove(component);
        }

        public void Dispose()
        {
            Content.Unload();
        }
    }
}
