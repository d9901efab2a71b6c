/*
 * Spreads particles along the path an object moved during each update, at a fixed rate whose
 * leftover time carries between frames. The constructor fixes the particle system, the interval
 * and the starting point. Each Update call interpolates emission points between the previous and
 * the new position and skips points within 30 units of the last one emitted in that call. It hands
 * each remaining point to the particle system with a velocity chosen by the object's speed. Unused
 * time and the new position are kept for the next call.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace Particle3DSample
{
    /// <summary>
    /// Helper for objects that want to leave particles along behind them as they
    /// move around. Whenever you want to add new particles, call the Update
    /// method, giving it the current position and velocity of the
    /// object you are tracking. Whenever enough time has passed since the last
    /// emitted particle, new particles are added to the particle system.
    /// </summary>
    public class ParticleEmitter
    {
        #region Fields


        // The particle system where new particles are created.
        ParticleSystem particleSystem;


        // Amount of time between emitting new particles.
        float timeBetweenParticles;


        // Keep track of the previous owner position, so we can
        // detect how fast it is moving.
        Vector3 previousPosition;

        /// <summary>
        /// Seconds since the last emission that were not enough for another particle, carried into
        /// the next Update.
        /// </summary>
        float timeLeftOver;



        #endregion


        /// <summary>
        /// Constructs a new particle emitter object.
        /// </summary>
        public ParticleEmitter(ParticleSystem particleSystem, float particlesPerSecond,
                               Vector3 initialPosition)
        {
            this.particleSystem = particleSystem;
            // A rate of zero gives an infinite interval, so no particles are ever emitted.
            this.timeBetweenParticles = 1.0f / particlesPerSecond;
            this.previousPosition = initialPosition;
        }


        /// <summary>
        /// Updates the emitter, creating any new particles that need to be
        /// created based on the amount of time that has passed since the
        /// Update method was last called.
        /// </summary>
        public void Update(GameTime gameTime, Vector3 newPosition, Vector3 velocidad)
        {
            if (gameTime == null)
                throw new ArgumentNullException("gameTime");


            // How much time has passed since the last update?
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;


            // A zero-length frame emits nothing but still records the new position below.
            if (elapsedTime > 0)
            {
                // Work out how fast we are moving.
                Vector3 velocity = (newPosition - previousPosition) / elapsedTime;


                // How long has this frame been?
                float timeLeft = timeLeftOver + elapsedTime;
                // Starting negative makes the first particle fall one interval after the previous
                // update's last one. Example: rate 60 (interval about 0.0167), leftover 0.01 and
                // elapsed 0.05 give particles at 0.0067, 0.0233 and 0.04 seconds into the frame.
                // Their a values are about 0.13, 0.47 and 0.8, and 0.01 is left over.
                float currentTime = -timeLeftOver;
                Vector3 lastpos = Vector3.Zero;
                // Keep emitting particles until we run out of time.
                while (timeLeft > timeBetweenParticles)
                {
                    currentTime += timeBetweenParticles;
                    timeLeft -= timeBetweenParticles;


                    // Work out the exact position for this particle.
                    float a = currentTime / elapsedTime;


                    Vector3 pos = Vector3.Lerp(previousPosition, newPosition, a);

                    // lastpos starts at the origin on every call, so spacing is only enforced
                    // among particles of the same update.
                    if (Vector3.Distance(lastpos,pos) > 30f)
                    {
                        // Above this speed the velocity is scaled by a, so particles earlier in
                        // the frame get less of it; below it, each particle gets the full
                        // velocity.
                        if (velocidad.Length() > 4500f)
                        {
                            Vector3 vel = Vector3.Lerp(Vector3.Zero, velocidad, a);
                            //tira de humo blanco 
                            particleSystem.AddParticle(pos, vel);
                        }
                        else
                        {
                            //tira de estela
                            particleSystem.AddParticle(pos, velocidad);
                        }
                        lastpos = pos;
                    }
                }


                // Store any time we didn't use, so it can be part of the next update.
                timeLeftOver = timeLeft;
            }


            // Store this position, so when the next frame happens, we
            // can work out in which direction we have been moving.
            previousPosition = newPosition;
        }
    }
}
