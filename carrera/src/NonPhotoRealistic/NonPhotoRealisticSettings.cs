/*
 * Holds the toon style choices that the postprocess reads: whether edges are detected, whether a
 * sketch is laid over the scene and in colour or not, and the strengths of both. Game1 and nivel
 * both read PresetSettings[0].
 */
using System;

namespace NonPhotoRealistic
{
    public class NonPhotoRealisticSettings
    {
        public bool EnableEdgeDetect;
        public float EdgeWidth;
        public float EdgeIntensity;

        public bool EnableSketch;
        public bool SketchInColor;
        public float SketchThreshold;
        public float SketchBrightness;

        public NonPhotoRealisticSettings(bool enableEdgeDetect, float edgeWidth, float edgeIntensity,
                                         bool enableSketch, bool sketchInColor,
                                         float sketchThreshold, float sketchBrightness)
        {
            EnableEdgeDetect = enableEdgeDetect;
            EdgeWidth = edgeWidth;
            EdgeIntensity = edgeIntensity;
            EnableSketch = enableSketch;
            SketchInColor = sketchInColor;
            SketchThreshold = sketchThreshold;
            SketchBrightness = sketchBrightness;
        }

        /// <summary>
        /// Entry 0, the only one read, is the cartoon look: edges on, no sketch.
        /// </summary>
        public static NonPhotoRealisticSettings[] PresetSettings =
        {
            new NonPhotoRealisticSettings(true, 1, 1, false, false, 0, 0),
        };
    }
}
