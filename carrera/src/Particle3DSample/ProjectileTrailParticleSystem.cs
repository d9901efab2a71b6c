/*
 * Sets up a trail particle system whose particles all live 1100 ms, get no random velocity or
 * spin, and shrink over their life. Their color range is picked from an integer code passed to
 * InitializeSettings.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Particle3DSample
{
    class ProjectileTrailParticleSystem : ParticleSystem
    {
        public ProjectileTrailParticleSystem(Game game, ContentManager content)
        : base(game, content)
        { }

        /// <summary>
        /// kolorea picks a color band in groups of four: 2–5 green, 6–9 red, 10–13 yellow, and any
        /// other value, including 0, 1, negatives or above 13, falls to blue.
        /// </summary>
        protected override void InitializeSettings(ParticleSettings settings, int kolorea)
        {
            settings.MaxParticles = 4000;

            settings.Duration = TimeSpan.FromMilliseconds(1100);
            settings.DurationRandomness = 0;
            // Every random velocity range below is zero, so particle motion comes only from this
            // tenth of the emitter's velocity.
            settings.EmitterVelocitySensitivity = 0.1f;
            settings.MinHorizontalVelocity = 0;
            settings.MaxHorizontalVelocity = 0;
            settings.MinVerticalVelocity = 0;
            settings.MaxVerticalVelocity = 0;

            // Las particulas son de color verde/rojo/amarillo/azul dependiendo de el "kolor" del coche (por modelos)
            if (kolorea == 2 || kolorea == 3 || kolorea == 4 || kolorea == 5) // color verde
            {
                settings.MinColor = new Color(0, 200, 0, 255);
                settings.MaxColor = new Color(0, 255, 0, 255);
            }
            else if (kolorea == 6 || kolorea == 7 || kolorea == 8 || kolorea == 9) // color rojo
            {
                settings.MinColor = new Color(200, 0, 0, 255);
                settings.MaxColor = new Color(255, 0, 0, 255);
            }
            else if (kolorea == 10 || kolorea == 11 || kolorea == 12 || kolorea == 13) // color amarillo
            {
                settings.MinColor = new Color(200, 200, 15, 255);
                settings.MaxColor = new Color(255, 240, 15, 255);
            }
            else // color azul
            {
                settings.MinColor = new Color(0, 0, 150, 255);
                settings.MaxColor = new Color(0, 50, 200, 255);
            }
            
            settings.MinRotateSpeed = 0;
            settings.MaxRotateSpeed = 0;
            
            settings.MinStartSize = 100;
            settings.MaxStartSize = 150;
            
            // End sizes 40–90 sit below start sizes 100–150, so particles shrink.
            settings.MinEndSize = 40;
            settings.MaxEndSize = 90;

        }
    }
}
