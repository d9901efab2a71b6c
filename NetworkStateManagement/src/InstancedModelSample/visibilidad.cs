/*
 * Tracks a list of scenery pieces and, each frame, sets a per-piece flag saying whether it should
 * be drawn. `crear` is called once per piece to add entries to parallel lists, which share one
 * index per piece. `medias` is then called once to build the overall bounds and a 5×5 grid. After
 * that, `calculovisibilidad` or `calculovisibilidadaviones` rewrites `visible`, `visiblelejos` and
 * the counts, using a rule chosen by `tipo`. `boolvisibles` copies a flag list into an array and
 * counts the true entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace InstancedModelSample
    {
    public class visibilidad
        {
        #region variables
        /// <summary>
        /// One box per piece, in the order the pieces were added; only its count is read when
        /// visibility is decided.
        /// </summary>
        List<BoundingBox> cajas = new List<BoundingBox>();
        /// <summary>
        /// Until the first visibility pass this holds the number of pieces added, which `medias`
        /// relies on; afterwards it holds the number of pieces marked visible.
        /// </summary>
        public int totalvisibles = 0;
        public int totalvisibleslejos = 0;
        /// <summary>
        /// Position of each piece, at the same index as `visible`, `visiblelejos` and `cajas`;
        /// every distance test measures from here.
        /// </summary>
        List<Vector3> media = new List<Vector3>();
        BoundingBox caja = new BoundingBox();
        /// <summary>
        /// Set by every call to `crear`, so the type of the last piece added decides the rule for
        /// the whole instance.
        /// </summary>
        int tipo = 0;
        /// <summary>
        /// Extents start at zero, so the overall bounds always contain the origin; for example,
        /// pieces at X = 500 and 800 give minx 0 and maxx 800.
        /// </summary>
        float minx = 0;
        float miny = 0;
        float minz = 0;
        float maxx = 0;
        float maxy = 0;
        float maxz = 0;
        bool grande = false;
        int puntomaximo = 0;
        /// <summary>
        /// Track position of each type-3 piece; the type-3 rules index it alongside `visible`, so
        /// every piece must have been added as type 3.
        /// </summary>
        List<int> punto = new List<int>();
        public List<bool> visible = new List<bool>();
        public List<bool> visiblelejos = new List<bool>();
        /// <summary>
        /// Filled only when there are more than 25 pieces; cell (k, p) is stored at k + p * 5.
        /// </summary>
        BoundingBox[] grid = new BoundingBox[25];
        public int numero = 0;
        #endregion

        public void crear(Vector3 posicion,int tipopieza,int posicionpunto)//0 normal, 1 superprimera, 2 circuito, 3 splines
            {
            if (tipopieza == 0)
                {
                tipo = 0;
                // The box reaches 1000 units out on X and Z and 10000 units up from the piece's
                // position.
                cajas.Add(new BoundingBox(posicion - new Vector3(1000, 0, 1000), posicion + new Vector3(1000, 10000, 1000)));
                }
            else if (tipopieza == 1)
                {
                tipo = 1;
                cajas.Add(new BoundingBox(posicion - new Vector3(15000, 0, 15000), posicion + new Vector3(15000, 200000, 15000)));
                }
            else if (tipopieza == 2)
                {
                tipo = 2;
                cajas.Add(new BoundingBox(posicion - new Vector3(1000, 0, 1000), posicion + new Vector3(1000, 10000, 1000)));
                }
            else if (tipopieza == 3)
                {
                tipo = 3;
                cajas.Add(new BoundingBox(posicion - new Vector3(1000, 0, 1000), posicion + new Vector3(1000, 10000, 1000)));
                punto.Add(posicionpunto);
                // Keeps the largest track position, which the type-3 rule uses as the end of the
                // track.
                if (puntomaximo < posicionpunto)
                    {
                    puntomaximo = posicionpunto;
                    }
                }
            numero++;

            media.Add(posicion);
            visible.Add(false);
            visiblelejos.Add(false);
            totalvisibles++;

            // The min and max checks are chained with else, which is enough here: because both
            // extents start at zero, one coordinate cannot be below the minimum and above the
            // maximum at once.
            if (posicion.X < minx)
                {
                minx = posicion.X;
                }
            else if (posicion.X > maxx)
                {
                maxx = posicion.X;
                }

            if (posicion.Y < miny)
                {
                miny = posicion.Y;
                }
            else if (posicion.Y > maxy)
                {
                maxy = posicion.Y;
                }

            if (posicion.Z < minz)
                {
                minz = posicion.Z;
                }
            else if (posicion.Z > maxz)
                {
                maxz = posicion.Z;
                }
            }

        /// <summary>
        /// Must run after all `crear` calls and before the first visibility pass, because it reads
        /// `totalvisibles` while it still equals the piece count.
        /// </summary>
        public void medias()
            {
            if (totalvisibles > 25)
                {
                grande = true;
                }

            Vector3 min=new Vector3(minx,miny,minz);
            Vector3 max=new Vector3(maxx,maxy,maxz);
            if (tipo == 0)
                {
                // Type 0 pads the bounds like a single normal box; all other types pad them by
                // 150000 on X and Z and 200000 upwards.
                min = min - new Vector3(1000, 0, 1000);
                max = max + new Vector3(1000, 10000, 1000);
                }
            else
                {
                min = min - new Vector3(150000, 0, 150000);
                max = max + new Vector3(150000, 200000, 150000);
                }

            Vector3 tamano=(max-min);
            // Each grid cell is one fifth of the bounds on X and Z and spans the full height; for
            // example, a width of 10000 gives cells 2000 wide.
            tamano/=5;
            caja = new BoundingBox(min, max);
            if (grande) 
                {
                for (int k = 0; k < 5; k++)
                    {
                    for (int p = 0; p < 5; p++)
                        {
                        grid[k + p * 5] = new BoundingBox(new Vector3(min.X + tamano.X * k, min.Y, min.Z + tamano.Z * p),
                            new Vector3(min.X + tamano.X * (k+1), max.Y, min.Z + tamano.Z * (p+1)));
                        }
                    }
                }
            }

        /// <summary>
        /// Both counts are rebuilt from zero on every call. The far flag and its count are only
        /// written by the type-2 rule.
        /// </summary>
        public void calculovisibilidad(BoundingFrustum frustum, Vector3 posicion, float distancia,int pospunto)
            {
            totalvisibles = 0;
            totalvisibleslejos = 0;

            if (tipo == 2)
                {
                for (int k = 0; k < cajas.Count; )
                    {
                    // The distance of piece k decides the flags for that piece and the next four,
                    // so pieces are meant to be added in groups of five that lie close together.
                    // Each group moves k past its five pieces, so the loop itself does not step.
                    if (Vector3.Distance(media[k], posicion) < distancia)
                        {
                        for (int f = 0; f < 5; f++)
                            {
                            if (k < cajas.Count)
                                {
                                visible[k] = true; 
                                visiblelejos[k] = false;
                                totalvisibles++;
                                k++;
                                }
                            }
                        }
                    else if (Vector3.Distance(media[k], posicion) < distancia + 150000)
                        {
                        for (int f = 0; f < 5; f++)
                            {
                            if (k < cajas.Count)
                                {
                                visiblelejos[k] = true;
                                visible[k] = false;
                                totalvisibleslejos++;
                                k++;
                                }
                            }
                        }
                    else
                        {
                        for (int f = 0; f < 5; f++)
                            {
                            if (k < cajas.Count)
                                {
                                visible[k] = false; visiblelejos[k] = false;
                                k++;
                                }
                            }
                        }
                    }
                }
            else if (tipo == 3)
                {
                // When the current position is within 25 of either end of the track, the pieces
                // within 50 of both ends are shown. This covers the join at the start and finish.
                // For example, with puntomaximo 1000 and pospunto 990, pieces at 0–49 and 951–1000
                // are visible.
                if (pospunto < 25 || pospunto > puntomaximo - 25)
                    {
                    for (int k = 0; k < visible.Count; k++)
                        {
                        if (punto[k] < 50)
                            {
                            visible[k] = true;
                            totalvisibles++;
                            }
                        else if (punto[k] > puntomaximo - 50)
                            {
                            visible[k] = true;
                            totalvisibles++;
                            }
                        else
                            {
                            visible[k] = false;
                            }
                        }
                    }
                else
                    {
                    for (int k = 0; k < punto.Count; )
                        {
                        // Position difference along the track. Within ±40, piece k and up to the
                        // next 11 are shown; within ±100, 12 pieces are hidden; otherwise 60
                        // pieces are hidden in one step; each run moves k past its pieces. For
                        // example, a piece at 500 with pospunto 470 gives 30, so it is shown.
                        int resta = punto[k] - pospunto;
                        if (resta<40 && resta > -40)
                            {
                            for (int f = 0; f < 12; f++)
                                {
                                // Keeps the run from going past the last piece when a run starts
                                // near the end of the list.
                                if (k >= visible.Count)
                                    {
                                    break;
                                    }
                                visible[k] = true;
                                totalvisibles++;
                                k++;
                                }
                            }
                        else if (resta < 100 && resta > -100)
                            {
                            for (int f = 0; f < 12; f++)
                                {
                                if (k >= visible.Count)
                                    {
                                    break;
                                    }
                                visible[k] = false;
                                k++;
                                }
                            }
                        else
                            {
                            for (int f = 0; f < 60; f++)
                                {
                                if (k >= visible.Count)
                                    {
                                    break;
                                    }
                                visible[k] = false;
                                k++;
                                }
                            }
                        }
                    }
                }
            else if (tipo == 1)
                {
                // All pieces are shown or hidden together, depending on the distance to the centre
                // of the overall bounds; this branch leaves both counts at zero.
                Vector3 media = (caja.Max + caja.Min) / 2;
                if (Vector3.Distance(media, posicion) < (distancia + 550000))
                    {
                    for (int k = 0; k < visible.Count; k++)
                        {
                        visible[k] = true;
                        }
                    }
                else
                    {
                    for (int k = 0; k < visible.Count; k++)
                        {
                        visible[k] = false;
                        }
                    }
                }
            else
                {
                // Each piece is shown when it lies within `distancia` of the position; a piece
                // exactly at `distancia` counts as shown.
                for (int k = 0; k < cajas.Count; k++)
                    {
                    if (Vector3.Distance(media[k], posicion) > distancia)
                        {
                        visible[k] = false;
                        }
                    else
                        {
                        visible[k] = true;
                        totalvisibles++;
                        }
                    }
                }
            }

        /// <summary>
        /// The first nine pieces are always shown, so at least nine pieces must exist or the list
        /// indexing throws. The far count is not reset here.
        /// </summary>
        public void calculovisibilidadaviones(BoundingFrustum frustum, Vector3 posicion, float distancia)
            {
            totalvisibles = 9;
            for (int k = 0; k < 9; k++)
                {
                visible[k] = true;
                }
            for (int k = 9; k < cajas.Count; k++)
                {
                if (Vector3.Distance(media[k], posicion) > distancia)
                    {
                    visible[k] = false;
                    }
                else
                    {
                    visible[k] = true;
                    totalvisibles++;
                    }
                }
            }
        }
        /// <summary>
        /// Takes a snapshot of a flag list, such as `visible`, so later visibility passes do not
        /// change it. `total` is set to the number of true entries.
        /// </summary>
        public class boolvisibles
            {
            public bool[] seve;
            public int total = 0;
            public boolvisibles(List<bool> boleanseve)
                {
                seve=new bool[boleanseve.Count];
                total = 0;
                for (int k = 0; k < seve.Length; k++)
                    {
                    if (boleanseve[k])
                        {
                        seve[k] = true;
                        }
                    else
                        {
                        seve[k] = false;
                        }
                    if (seve[k])
                        {
                        total++;
                        }
                    }
                }
            }
    }
