/*
 * Sets the per-vertex layout for particles: start position, velocity, a random color and a time,
 * 32 bytes in all. VertexElements links each field to a shader input, so its offsets must match
 * the order of the fields.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
namespace Particle3DSample
{
    struct ParticleVertex
    {
        public Vector3 Position;
        public Vector3 Velocity;
        public Color Random;
        public float Time;

        /// <summary>
        /// Velocity is passed through the Normal input and Time through TextureCoordinate 0. The
        /// offsets 0, 12, 24 and 28 come from two 12 byte vectors and a 4 byte color.
        /// </summary>
        public static readonly VertexElement[] VertexElements = new VertexElement[]
        {
           new VertexElement(0,  0,                        VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position,      0),
            new VertexElement(0, 12,                        VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Normal,        0),
            new VertexElement(0, 24,                        VertexElementFormat.Color,   VertexElementMethod.Default, VertexElementUsage.Color,         0),
            new VertexElement(0, 28,                        VertexElementFormat.Single,  VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 0),
        };

        public const int SizeInBytes = (3 + 3 + 1 + 1) * sizeof(float);//32
    }
}
