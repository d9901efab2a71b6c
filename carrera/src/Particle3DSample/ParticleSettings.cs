/*
 * The values a particle system is built from, filled in by InitializeSettings: how many particles
 * fit, how long each lives, the ranges its velocity, colour, spin and size are drawn from, the
 * gravity on it and the texture it is drawn with.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Particle3DSample
{
    public class ParticleSettings
    {
        // Texture drawn on every particle; the trails of carrera keep the smoke default.
        public string TextureName = "humo";

        // Room in the circular queue of particles.
        public int MaxParticles = 100;

        // Life of a particle; the randomness lets the effect stretch it up to (1 + randomness) times.
        public TimeSpan Duration = TimeSpan.FromSeconds(1);
        public float DurationRandomness = 0;

        // Part of the velocity given to AddParticle that the particle keeps.
        public float EmitterVelocitySensitivity = 1;

        // Random velocity added to every new particle, across and up.
        public float MinHorizontalVelocity = 0;
        public float MaxHorizontalVelocity = 0;
        public float MinVerticalVelocity = 0;
        public float MaxVerticalVelocity = 0;

        public Vector3 Gravity = Vector3.Zero;

        public Color MinColor = Color.White;
        public Color MaxColor = Color.White;

        public float MinRotateSpeed = 0;
        public float MaxRotateSpeed = 0;

        public float MinStartSize = 100;
        public float MaxStartSize = 100;
        public float MinEndSize = 100;
        public float MaxEndSize = 100;
    }
}
