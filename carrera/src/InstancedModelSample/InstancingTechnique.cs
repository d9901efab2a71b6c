/*
 * Lists the ways instanced models can be drawn: with vertex fetch instancing, without instancing,
 * or without instancing or state batching.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace InstancedModelSample
{
    public enum InstancingTechnique
    {
        VFetchInstancing,
        NoInstancing,
        NoInstancingOrStateBatching
    }
}
