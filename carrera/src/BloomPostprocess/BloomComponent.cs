/*
 * Makes the bright parts of the finished frame glow. Draw runs after everything else has been
 * drawn: it copies the back buffer, keeps the pixels above BloomThreshold in a half size target,
 * blurs them across and then down between two targets, and lays the blurred glow over the copy
 * back on the screen. Settings chooses the strengths.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace BloomPostprocess
{
    public class BloomComponent : DrawableGameComponent
    {
        SpriteBatch spriteBatch;

        Effect bloomExtractEffect;
        Effect bloomCombineEffect;
        Effect gaussianBlurEffect;

        // Copy of the back buffer, and the two half size targets the glow goes between.
        ResolveTexture2D resolveTarget;
        RenderTarget2D renderTarget1;
        RenderTarget2D renderTarget2;

        // Number of texels each blur pass reads.
        const int sampleCount = 15;

        BloomSettings settings = BloomSettings.PresetSettings[0];

        public BloomSettings Settings
        {
            get { return settings; }
            set { settings = value; }
        }

        public BloomComponent(Game game)
            : base(game)
        {
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            bloomExtractEffect = Game.Content.Load<Effect>("BloomExtract");
            bloomCombineEffect = Game.Content.Load<Effect>("BloomCombine");
            gaussianBlurEffect = Game.Content.Load<Effect>("GaussianBlur");

            PresentationParameters pp = GraphicsDevice.PresentationParameters;
            int width = pp.BackBufferWidth;
            int height = pp.BackBufferHeight;

            resolveTarget = new ResolveTexture2D(GraphicsDevice, width, height, 1, pp.BackBufferFormat);
            renderTarget1 = new RenderTarget2D(GraphicsDevice, width / 2, height / 2, 1, pp.BackBufferFormat);
            renderTarget2 = new RenderTarget2D(GraphicsDevice, width / 2, height / 2, 1, pp.BackBufferFormat);
        }

        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice.ResolveBackBuffer(resolveTarget);

            // 1: only the pixels brighter than the threshold go into the first target.
            bloomExtractEffect.Parameters["BloomThreshold"].SetValue(Settings.BloomThreshold);
            DrawFullscreenQuad(resolveTarget, renderTarget1, bloomExtractEffect);

            // 2 and 3: blur across into the second target, then down into the first again.
            SetBlurEffectParameters(1.0f / renderTarget1.Width, 0);
            DrawFullscreenQuad(renderTarget1.GetTexture(), renderTarget2, gaussianBlurEffect);

            SetBlurEffectParameters(0, 1.0f / renderTarget1.Height);
            DrawFullscreenQuad(renderTarget2.GetTexture(), renderTarget1, gaussianBlurEffect);

            // 4: the glow and the copied scene together onto the back buffer.
            EffectParameterCollection parameters = bloomCombineEffect.Parameters;
            parameters["BloomIntensity"].SetValue(Settings.BloomIntensity);
            parameters["BaseIntensity"].SetValue(Settings.BaseIntensity);
            parameters["BloomSaturation"].SetValue(Settings.BloomSaturation);
            parameters["BaseSaturation"].SetValue(Settings.BaseSaturation);
            parameters["BaseTexture"].SetValue(resolveTarget);
            DrawFullscreenQuad(renderTarget1.GetTexture(), null, bloomCombineEffect);
        }

        // Draws the texture over the whole of the target (null is the back buffer) through the effect.
        void DrawFullscreenQuad(Texture2D texture, RenderTarget2D renderTarget, Effect effect)
        {
            GraphicsDevice.SetRenderTarget(0, renderTarget);
            Viewport viewport = GraphicsDevice.Viewport;

            spriteBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Immediate, SaveStateMode.None);
            effect.Begin();
            effect.CurrentTechnique.Passes[0].Begin();

            spriteBatch.Draw(texture, new Rectangle(0, 0, viewport.Width, viewport.Height), Color.White);

            spriteBatch.End();
            effect.CurrentTechnique.Passes[0].End();
            effect.End();
        }

        // Gaussian weights for the texels 0, 1, -1, 2, -2... steps of (dx, dy) away, summing to 1.
        void SetBlurEffectParameters(float dx, float dy)
        {
            float[] weights = new float[sampleCount];
            Vector2[] offsets = new Vector2[sampleCount];
            float total = 0;

            for (int i = 0; i < sampleCount; i++)
            {
                int step = (i + 1) / 2 * (i % 2 == 0 ? -1 : 1);
                weights[i] = (float)Math.Exp(-(step * step) / (2 * Settings.BlurAmount * Settings.BlurAmount));
                offsets[i] = new Vector2(dx, dy) * step;
                total += weights[i];
            }
            for (int i = 0; i < sampleCount; i++)
            {
                weights[i] /= total;
            }

            gaussianBlurEffect.Parameters["SampleWeights"].SetValue(weights);
            gaussianBlurEffect.Parameters["SampleOffsets"].SetValue(offsets);
        }
    }
}
