/*
 * Spawns particles at a steady rate along the path the emitter moves between frames. Update
 * spreads each frame's particles evenly between the previous and new positions and carries unused
 * time into the next frame, so the number of particles per second does not depend on frame rate.
 */
using System;
using Microsoft.Xna.Framework;
namespace Particle3DSample
{
    public class ParticleEmitter
    {
        ParticleSystem particleSystem;
        float timeBetweenParticles;
        Vector3 previousPosition;
        float timeLeftOver;
        public ParticleEmitter(ParticleSystem particleSystem, float particlesPerSecond, Vector3 initialPosition)
        {

            this.particleSystem = particleSystem;
            // At 10 particles per second this gives 0.1 s between particles; a rate of zero makes
            // it infinity, and then no particle ever spawns.
            this.timeBetweenParticles = 1.0f / particlesPerSecond;
            this.previousPosition = initialPosition;
        }
        public void Update(GameTime gameTime, Vector3 newPosition, Vector3 velocidad)
        {
            if (gameTime == null)
            {
                throw new ArgumentNullException("gameTime");
            }

            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (dt > 0)
            {
                Vector3 velocity = (newPosition - previousPosition) / dt;

                float timeLeft = timeLeftOver + dt;


                // Example: 0.1 s spacing, 0.03 s left over, dt 0.25 gives a budget of 0.28, so
                // particles spawn at mu 0.28 and 0.68, and 0.08 s is carried into the next frame.
                for (float t = -timeLeftOver; timeLeft > timeBetweenParticles; t += timeBetweenParticles)
                {
                    timeLeft -= timeBetweenParticles;

                    float mu = ((t + timeBetweenParticles) / dt);

                    
                    Vector3 pos = Vector3.Lerp(previousPosition, newPosition, mu);

                 
                    // Every particle gets the velocidad passed in by the caller, not the velocity
                    // derived from the emitter's movement.
                    particleSystem.AddParticle(pos, velocidad);
                }


                timeLeftOver = timeLeft;
            }

            // This is stored even when dt is zero, so the next frame's interpolation starts from
            // the latest position.
            previousPosition = newPosition;

        }
    }
}
