/*
 * Keeps a circular queue of particles in one vertex array and draws it as point sprites. A
 * subclass fills the settings in InitializeSettings, with kolorea choosing its colour, before the
 * array is made. AddParticle writes a particle at the free end, stamped with the current time;
 * actualizar moves the time on and retires from the active end every particle older than
 * Duration; dibujar draws the active span, in two pieces when it wraps round the end of the array.
 * The effect works out where each particle has got to from its start, velocity and age.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Particle3DSample
{
    public abstract class ParticleSystem : DrawableGameComponent
    {
        ParticleSettings settings = new ParticleSettings();
        ContentManager content;

        Effect particleEffect;
        VertexDeclaration vertexDeclaration;

        // The queue: active particles run from firstActiveParticle up to firstFreeParticle,
        // wrapping round the end of the array.
        ParticleVertex[] particles;
        int firstActiveParticle;
        int firstFreeParticle;

        // Seconds since the queue was last empty; every particle keeps the time it was added.
        float currentTime;

        static Random random = new Random();

        // Colour code handed to InitializeSettings; set it before the component is initialized.
        public int kolorea;

        protected ParticleSystem(Game game, ContentManager content)
            : base(game)
        {
            this.content = content;
        }

        public override void Initialize()
        {
            InitializeSettings(settings, kolorea);
            particles = new ParticleVertex[settings.MaxParticles];
            base.Initialize();
        }

        protected abstract void InitializeSettings(ParticleSettings settings, int kolorea);

        protected override void LoadContent()
        {
            particleEffect = content.Load<Effect>("ParticleEffect");
            EffectParameterCollection parameters = particleEffect.Parameters;
            parameters["Duration"].SetValue((float)settings.Duration.TotalSeconds);
            parameters["DurationRandomness"].SetValue(settings.DurationRandomness);
            parameters["Gravity"].SetValue(settings.Gravity);
            parameters["MinColor"].SetValue(settings.MinColor.ToVector4());
            parameters["MaxColor"].SetValue(settings.MaxColor.ToVector4());
            parameters["RotateSpeed"].SetValue(new Vector2(settings.MinRotateSpeed, settings.MaxRotateSpeed));
            parameters["StartSize"].SetValue(new Vector2(settings.MinStartSize, settings.MaxStartSize));
            parameters["EndSize"].SetValue(new Vector2(settings.MinEndSize, settings.MaxEndSize));
            parameters["Texture"].SetValue(content.Load<Texture2D>(settings.TextureName));
            particleEffect.CurrentTechnique = particleEffect.Techniques["Particles"];

            vertexDeclaration = new VertexDeclaration(GraphicsDevice, ParticleVertex.VertexElements);
        }

        public void actualizar(GameTime gameTime)
        {
            currentTime += (float)gameTime.ElapsedGameTime.TotalSeconds;

            float duration = (float)settings.Duration.TotalSeconds;
            while (firstActiveParticle != firstFreeParticle && currentTime - particles[firstActiveParticle].Time > duration)
            {
                firstActiveParticle = (firstActiveParticle + 1) % particles.Length;
            }

            // With nothing alive the clock starts again, so it never grows big enough to lose precision.
            if (firstActiveParticle == firstFreeParticle)
            {
                currentTime = 0;
            }
        }

        public void AddParticle(Vector3 position, Vector3 velocity)
        {
            int nextFreeParticle = (firstFreeParticle + 1) % particles.Length;

            // The queue is full: the particle is dropped.
            if (nextFreeParticle == firstActiveParticle)
                return;

            velocity *= settings.EmitterVelocitySensitivity;

            float horizontalVelocity = MathHelper.Lerp(settings.MinHorizontalVelocity, settings.MaxHorizontalVelocity, (float)random.NextDouble());
            double horizontalAngle = random.NextDouble() * MathHelper.TwoPi;
            velocity.X += horizontalVelocity * (float)Math.Cos(horizontalAngle);
            velocity.Z += horizontalVelocity * (float)Math.Sin(horizontalAngle);
            velocity.Y += MathHelper.Lerp(settings.MinVerticalVelocity, settings.MaxVerticalVelocity, (float)random.NextDouble());

            particles[firstFreeParticle].Position = position;
            particles[firstFreeParticle].Velocity = velocity;
            particles[firstFreeParticle].Random = new Color((byte)random.Next(256), (byte)random.Next(256), (byte)random.Next(256), (byte)random.Next(256));
            particles[firstFreeParticle].Time = currentTime;

            firstFreeParticle = nextFreeParticle;
        }

        public void SetCamera(Matrix view, Matrix projection)
        {
            particleEffect.Parameters["View"].SetValue(view);
            particleEffect.Parameters["Projection"].SetValue(projection);
        }

        public void dibujar()
        {
            if (firstActiveParticle == firstFreeParticle)
                return;

            GraphicsDevice device = GraphicsDevice;
            device.VertexDeclaration = vertexDeclaration;
            device.RenderState.AlphaBlendEnable = true;
            device.RenderState.DepthBufferWriteEnable = false;

            particleEffect.Parameters["CurrentTime"].SetValue(currentTime);
            particleEffect.Parameters["ViewportHeight"].SetValue(device.Viewport.Height);

            particleEffect.Begin();
            foreach (EffectPass pass in particleEffect.CurrentTechnique.Passes)
            {
                pass.Begin();
                if (firstActiveParticle < firstFreeParticle)
                {
                    device.DrawUserPrimitives(PrimitiveType.PointList, particles, firstActiveParticle, firstFreeParticle - firstActiveParticle);
                }
                else
                {
                    device.DrawUserPrimitives(PrimitiveType.PointList, particles, firstActiveParticle, particles.Length - firstActiveParticle);
                    if (firstFreeParticle > 0)
                    {
                        device.DrawUserPrimitives(PrimitiveType.PointList, particles, 0, firstFreeParticle);
                    }
                }
                pass.End();
            }
            particleEffect.End();

            device.RenderState.DepthBufferWriteEnable = true;
        }
    }
}
