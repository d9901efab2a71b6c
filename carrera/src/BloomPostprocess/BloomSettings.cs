/*
 * The values that drive the bloom: how bright a pixel must be to glow, how wide the glow is
 * blurred, and how strong and saturated the glow and the original scene are when they are
 * combined again. Game1 picks PresetSettings[6].
 */
using System;

namespace BloomPostprocess
{
    public class BloomSettings
    {
        // Brightness (0 to 1) under which a pixel gives no glow.
        public readonly float BloomThreshold;

        // Spread of the gaussian blur, in texels of the half size target.
        public readonly float BlurAmount;

        // How much of the glow and of the scene go into the final image.
        public readonly float BloomIntensity;
        public readonly float BaseIntensity;

        // Colour saturation of each, 1 keeps the colours as they are.
        public readonly float BloomSaturation;
        public readonly float BaseSaturation;

        public BloomSettings(float bloomThreshold, float blurAmount,
                             float bloomIntensity, float baseIntensity,
                             float bloomSaturation, float baseSaturation)
        {
            BloomThreshold = bloomThreshold;
            BlurAmount = blurAmount;
            BloomIntensity = bloomIntensity;
            BaseIntensity = baseIntensity;
            BloomSaturation = bloomSaturation;
            BaseSaturation = baseSaturation;
        }

        /// <summary>
        /// From no glow at 0 to the strong night glow at 6.
        /// </summary>
        public static BloomSettings[] PresetSettings =
        {
            new BloomSettings(1, 1, 0, 1, 1, 1),
            new BloomSettings(0.5f, 2, 0.5f, 1, 1, 1),
            new BloomSettings(0.4f, 3, 0.8f, 1, 1, 1),
            new BloomSettings(0.3f, 3, 1, 1, 1.5f, 1),
            new BloomSettings(0.3f, 4, 1, 0.8f, 1, 0.8f),
            new BloomSettings(0.2f, 5, 1.2f, 1, 1, 1),
            new BloomSettings(0.25f, 4, 1.5f, 1, 1.2f, 1),
        };
    }
}
