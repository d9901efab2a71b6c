/*
 * Fills in a ParticleSettings object for one integer code by overwriting fields in order, so a
 * later assignment wins over an earlier one. Shared defaults come first. The code then picks a
 * colour band: 2–5 green, 6–9 red, 10–13 yellow, and any other value blue. Finally, codes below
 * 100 become fixed-size smoke, while codes 100–105 each replace texture, lifetime, size, particle
 * count, colour and sometimes spin and gravity.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion

namespace Particle3DSample
{
    /// <summary>
    /// Custom particle system for coloured smoke trails and
    /// effect particles, chosen by a numeric code.
    /// </summary>
    class ProjectileTrailParticleSystem : ParticleSystem
    {
        public ProjectileTrailParticleSystem(Microsoft.Xna.Framework.Game game, ContentManager content)
            : base(game, content)
        { }
            /// <summary>
        /// Set the properties that describe the particle system.
        /// </summary>
        protected override void InitializeSettings(ParticleSettings settings,int kolorea)
        {
            // Default capacity of 400; codes 100–105 raise it for their longer-lived effects.
            settings.MaxParticles = 400;
           

            // DurationRandomness is zero, so every trail particle lives exactly 300 ms unless a
            // later branch changes both values.
            settings.Duration = TimeSpan.FromMilliseconds(300);
            settings.DurationRandomness = 0;
            settings.EmitterVelocitySensitivity = .1f;

            // With all velocity ranges at zero, particles only move by the emitter velocity
            // fraction above, plus any gravity set later.
            settings.MinHorizontalVelocity = 0;
            settings.MaxHorizontalVelocity = 0;

            settings.MinVerticalVelocity = 0;
            settings.MaxVerticalVelocity = 0;


            // Only codes 2–13 get a warm colour; 0, 1, negatives and 14 upward all fall to the
            // blue else branch.
            if (kolorea == 2 || kolorea==3 || kolorea==4 || kolorea==5)
            {

                settings.MinColor = new Color(0, 200, 0, 255);
                settings.MaxColor = new Color(0, 255, 0, 255);


            }
            else if (kolorea == 6 || kolorea == 7 || kolorea == 8 || kolorea == 9)
            {
                

                settings.MinColor = new Color(200, 0, 0, 255);
                settings.MaxColor = new Color(255, 0, 0, 255);


            }
            else if (kolorea == 10 || kolorea == 11 || kolorea == 12 || kolorea == 13)
            {
               


                settings.MinColor = new Color(200, 200, 15, 255);
                settings.MaxColor = new Color(255, 240, 15, 255);


            }
            else {

                // Codes 100–105 overwrite this colour later, so the blue shows only for codes
                // under 100 outside 2–13, and codes above 105.
                settings.MinColor = new Color(90, 180, 240, 255);
                settings.MaxColor = new Color(110, 200, 255, 255);

            }


          

      


            settings.MinRotateSpeed = 0;
            settings.MaxRotateSpeed = 0;

            // These default sizes survive only for codes above 105, though codes 100–103 and 105
            // keep the 0–95 end-size range.
            settings.MinStartSize = 100;
            settings.MaxStartSize = 150;

            settings.MinEndSize = 00;
            settings.MaxEndSize = 95;

            // Example: code 7 gives red smoke that starts at size 120 and shrinks to 0 over 300
            // ms.
            if (kolorea < 100)
            {
                settings.MinStartSize = 120;
                settings.MaxStartSize = 120;
                settings.MinEndSize = 0;
                settings.MaxEndSize = 0;
                settings.TextureName = "humo";
            }
            else if (kolorea == 100) {
                // Code 100 gives white particles falling at gravity −100 for 800 ms, with room for
                // up to 5000 at once.
                settings.TextureName = "copo";
                settings.Duration = TimeSpan.FromMilliseconds(800);
                settings.MinStartSize = 10;
                settings.MaxStartSize = 20;
                settings.MaxParticles = 5000;
              
                settings.MinColor = new Color(255, 255, 255, 255);
                settings.MaxColor = new Color(255, 255, 255, 255);
                settings.Gravity = new Vector3(0, -100, 0);

            }
          else  if (kolorea == 101)
            {
                // Code 101 sets no gravity or spin, so its white particles keep the zero defaults
                // and drift only with the emitter.
                settings.TextureName = "aspa2";
                settings.Duration = TimeSpan.FromMilliseconds(900);
                settings.MinStartSize = 10;
                settings.MaxStartSize = 20;
                settings.MaxParticles = 2000;
               
                settings.MinColor = new Color(255, 255, 255, 255);
                settings.MaxColor = new Color(255, 255, 255, 255);

            }
            else if (kolorea == 102)
            {
                settings.TextureName = "hoja";
                settings.Duration = TimeSpan.FromMilliseconds(800);
                settings.MinStartSize = 10;
                settings.MaxStartSize = 20;
                settings.MaxParticles = 1000;
               
                settings.MinColor = new Color(255, 255, 255, 255);
                settings.MaxColor = new Color(255, 255, 255, 255);
                // Up to 10 of spin, plus the same downward gravity as code 100.
                settings.MinRotateSpeed = 0;
                settings.MaxRotateSpeed = 10;
                settings.Gravity = new Vector3(0, -100, 0);

            }

            else if (kolorea == 103)
            {
                // Same texture, lifetime and capacity as code 101, but the colour ranges from
                // black to white and there is slight spin, up to 5.
                settings.TextureName = "aspa2";
                settings.Duration = TimeSpan.FromMilliseconds(900);
                settings.MinStartSize = 10;
                settings.MaxStartSize = 20;
                settings.MaxParticles = 2000;
               
                settings.MinColor = new Color(0, 0, 0, 255);
                settings.MaxColor = new Color(255, 255, 255, 255);

                settings.MinRotateSpeed = 0;
                settings.MaxRotateSpeed = 5;


            }
            else if (kolorea == 104)
            {
                settings.TextureName = "particulalava";
                // Lifetimes vary with randomness 0.5 around 3000 ms. Particles start at 450–600
                // and end at 500–600, and the strongest gravity here, −3500, pulls them down.
                settings.Duration = TimeSpan.FromMilliseconds(3000);
                settings.DurationRandomness = 0.5f;
                settings.MinStartSize = 450;
                settings.MaxStartSize = 600;
                settings.MinEndSize = 500;
                settings.MaxEndSize = 600;
               
                settings.MaxParticles = 4000;
               
                // Alpha ranges from 155 to 255, so some particles are partly transparent.
                settings.MinColor = new Color(255, 200, 255,155);
                settings.MaxColor = new Color(255, 255, 255,255);
                settings.MinRotateSpeed = 0;
                settings.MaxRotateSpeed = 0;
                settings.Gravity = new Vector3(0, -3500, 0);
            }
            else if (kolorea == 105)
            {
                // Lifetime 1500 ms with randomness 0.5 and gravity −2000. The end size keeps the
                // 0–95 default, so particles shrink from 80–90.
                settings.TextureName = "agua";
                settings.Duration = TimeSpan.FromMilliseconds(1500);
                settings.DurationRandomness = 0.5f;
                settings.MinStartSize = 80;
                settings.MaxStartSize = 90;
           
                settings.MaxParticles = 1000;
              
                settings.MinColor = new Color(255, 255, 255, 155);
                settings.MaxColor = new Color(255, 255, 255, 255);
                settings.MinRotateSpeed = 0;
                settings.MaxRotateSpeed = 0;

                settings.Gravity = new Vector3(0, -2000, 0);
            }
        }
    }
}
