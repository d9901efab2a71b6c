/*
 * The trail left behind a car's exhaust. Update is called every frame with the exhaust position
 * and the direction the particles are thrown in; the emitter spreads the particles along the
 * path the exhaust moved since the last frame. The emitter starts at the first position given,
 * so the first frame draws no line from the origin.
 */
using System;
using Microsoft.Xna.Framework;

namespace Particle3DSample
{
    class Projectile
    {
        // Particles per second each trail emits.
        const float trailParticlesPerSecond = 1000;

        ParticleSystem projectileTrailParticles;
        ParticleEmitter trailEmitter;

        public Projectile(ParticleSystem projectileTrailParticles)
        {
            this.projectileTrailParticles = projectileTrailParticles;
        }

        public void Update(GameTime gameTime, Vector3 position, Vector3 direction)
        {
            if (trailEmitter == null)
            {
                trailEmitter = new ParticleEmitter(projectileTrailParticles, trailParticlesPerSecond, position);
            }
            trailEmitter.Update(gameTime, position, direction);
        }
    }
}
