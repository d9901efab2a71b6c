/*
 * Holds one player's profile state and progress, and moves it between memory and an XML save file
 * on a storage device. cargarperfil is meant to be called repeatedly. It reads the signed-in
 * gamer's tag and driving defaults and starts the asynchronous storage-device selector once. On a
 * later call, when the selector has completed, it loads the save through DoLoadGame and recomputes
 * unlocks with calculolibres. salvar writes the same arrays and settings back through DoSaveGame
 * and recomputes unlocks again. Loading replaces the public arrays with the deserialized ones
 * rather than copying into them.
 */
using System;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;

namespace NetworkStateManagement
{
    public class perfil
    {
        /// <summary>
        /// Shown until a non-guest gamer's tag is read; guests keep this value.
        /// </summary>
        public string gamertag = "not signed";
        public bool perfilcargado, partidacargada;
        public Texture2D avatar;
        public GamerProfile gamerProfile;
        /// <summary>
        /// Together with result, this turns the device selector into a two-step poll: the first
        /// call starts it and stores the handle, and later calls check it for completion.
        /// </summary>
        bool ShowingStorageDeviceGuide;
        IAsyncResult result;
        public StorageDevice device;
        public bool cargando;
        public PlayerIndex jugadorbase;
        /// <summary>
        /// Set from the gamer's defaults; cargarperfil only ever sets these to true, never back to
        /// false.
        /// </summary>
        public bool botonacel, botonfreno;
        public RacingCameraAngle camara;
        /// <summary>
        /// Set when reading the save throws; nothing here clears it.
        /// </summary>
        public bool errorcarga;

        /// <summary>
        /// Per-track completion flags for 30 tracks; the count of true entries drives
        /// calculolibres.
        /// </summary>
        public bool[] circuitosterminados = new bool[30];
        /// <summary>
        /// Times per track index, in four Nor/Inv pairs. Zero means no time recorded, which is also
        /// how cargar resets them and how calculolibres tests for a run.
        /// </summary>
        public int[] tiempocircuitoNor1 = new int[30];
        public int[] tiempocircuitoInv1 = new int[30];
        public int[] tiempocircuitoNor2 = new int[30];
        public int[] tiempocircuitoInv2 = new int[30];
        public int[] tiempocircuitoNor3 = new int[30];
        public int[] tiempocircuitoInv3 = new int[30];
        public int[] tiempocircuitoNor4 = new int[30];
        public int[] tiempocircuitoInv4 = new int[30];
        /// <summary>
        /// Unlock flags filled in by calculolibres: circlibre for tracks and cochelibre for three
        /// cars.
        /// </summary>
        public bool[] circlibre = new bool[30];
        public bool[] cochelibre = new bool[3];

        public int volumensonido = 7;
        public int volumenmusica = 5;

        public bool flechas = true;

        /// <summary>
        /// Clears all eight time arrays to zero and leaves completion, unlock and settings fields
        /// as they are. Each loop indexes four arrays by the first one's length, so the arrays of
        /// each kind must keep the same length.
        /// </summary>
        public void cargar()
        {
            for (int i = 0; i < tiempocircuitoNor1.Length; i++)
            {
                tiempocircuitoNor1[i] = tiempocircuitoNor2[i] = tiempocircuitoNor3[i] = tiempocircuitoNor4[i] = 0;
            }
            for (int i = 0; i < tiempocircuitoInv1.Length; i++)
            {
                tiempocircuitoInv1[i] = tiempocircuitoInv2[i] = tiempocircuitoInv3[i] = tiempocircuitoInv4[i] = 0;
            }
        }

        public void cargarperfil(PlayerIndex jugador)
        {
            // Marked true on every call. It only turns false when the sign-in prompt is shown or
            // the selector returns no device.
            cargando = true;
            if (Gamer.SignedInGamers[jugador] != null)
            {
                perfilcargado = true;
            }
            else
            {
                perfilcargado = false;
            }
            // An empty signed-in list overrides the per-index check.
            if (Gamer.SignedInGamers.Count == 0)
            {
                perfilcargado = false;
            }

            if (perfilcargado)
            {
                if (!Gamer.SignedInGamers[jugador].IsGuest)
                {                    
                    gamertag = Gamer.SignedInGamers[jugador].Gamertag;
                    
                    if (Gamer.SignedInGamers[jugador].GameDefaults.AccelerateWithButtons)
                    {
                        botonacel = true;
                    }
                    if (Gamer.SignedInGamers[jugador].GameDefaults.BrakeWithButtons)
                    {
                        botonfreno = true;
                    }
                    camara = Gamer.SignedInGamers[jugador].GameDefaults.RacingCameraAngle;
                    
                    // Starts the selector only once per load and not while another Guide screen is
                    // up; the flag stays set until the result is collected below.
                    if (!this.ShowingStorageDeviceGuide && !Guide.IsVisible)
                    {
                        this.result = Guide.BeginShowStorageDeviceSelector(jugador, null, null);
                        this.ShowingStorageDeviceGuide = true;
                    }
                    // On the call that starts the selector the result is usually not complete yet,
                    // so the load finishes on a later call.
                    if (this.result != null && this.result.IsCompleted)
                    {
                        this.ShowingStorageDeviceGuide = false;
                        device = Guide.EndShowStorageDeviceSelector(this.result);
                        if (device != null)
                        {
                            // A disconnected device skips reading the file but still counts as
                            // loaded, so the in-memory values are kept.
                            if (device.IsConnected)   
                            {
                                DoLoadGame(device, this);
                            }
                            // Runs even when no file was read, so the three starter tracks are
                            // unlocked on a fresh profile.
                            calculolibres();
                            partidacargada = true;
                            jugadorbase = jugador;
                        }
                        else
                        {
                            // Cancelling the selector ends this attempt without marking the game
                            // loaded.
                            cargando = false;
                        }
                    }
                }
                else
                {
                    // Guests skip storage entirely and play with the in-memory values.
                    partidacargada = true;
                    jugadorbase = jugador;
                }
            }
            else
            {
                if (!Guide.IsVisible)
                {
                    // Asks for one signed-in pane without requiring an online profile, then ends
                    // this attempt; the caller must call again after sign-in.
                    Guide.ShowSignIn(1, false);
                    cargando = false;
                }
            }
        }

        public void salvar()
        {
            // Passes the profile's own arrays, so the save reflects their current contents.
            DoSaveGame(device, circuitosterminados, tiempocircuitoNor1, tiempocircuitoInv1, tiempocircuitoNor2, tiempocircuitoInv2,
                       tiempocircuitoNor3, tiempocircuitoInv3, tiempocircuitoNor4, tiempocircuitoInv4, volumenmusica, volumensonido, flechas, jugadorbase);
            // Unlocks are recomputed after each save so newly finished tracks open right away.
            calculolibres();
        }

        private static void DoSaveGame(StorageDevice device, bool[] circuito, int[] tiemponor1, int[] tiempoinv1, int[] tiemponor2,
                                       int[] tiempoinv2, int[] tiemponor3, int[] tiempoinv3, int[] tiemponor4, int[] tiempoinv4, int volmusica, 
                                       int volefecto, bool flecha, PlayerIndex jugador)
        {
            try
            {
                // Writes nothing if the player at jugadorbase has signed out or the device is
                // gone. Any exception below is swallowed, so a failed save leaves no trace in the
                // profile.
                if (Gamer.SignedInGamers[jugador] != null)
                {
                    if (device != null && device.IsConnected)
                    {
                        SaveGameData data = new SaveGameData();
                        data.circuitos = circuito;
                        data.tiemposNor1 = tiemponor1;
                        data.tiemposInv1 = tiempoinv1;
                        data.tiemposNor2 = tiemponor2;
                        data.tiemposInv2 = tiempoinv2;
                        data.tiemposNor3 = tiemponor3;
                        data.tiemposInv3 = tiempoinv3;
                        data.tiemposNor4 = tiemponor4;
                        data.tiemposInv4 = tiempoinv4;
                        data.musica = volmusica;
                        data.sonido = volefecto;
                        data.flechas = flecha;

                        // Open a storage container.
                        using StorageContainer container = device.OpenContainer("FSRacing");

                        // Get the path of the save game.
                        string filename = Path.Combine(container.Path, "savegame.sav");
                        
                        // Open the file, creating it if necessary.
                        using FileStream stream = File.Open(filename, FileMode.Create);
                        
                        // Convert the object to XML data and put it in the stream.
                        XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
                        serializer.Serialize(stream, data);
                        
                        // Close the file.
                        stream.Close();

                        // Dispose the container, to commit changes.
                        container.Dispose();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads savegame.sav from the FSRacing container into the given profile. If the file is
        /// absent, the profile keeps its current values. If opening or parsing throws, errorcarga
        /// is set and no field changes, because fields are only assigned after deserializing
        /// succeeds.
        /// </summary>
        private static void DoLoadGame(StorageDevice device, perfil perfil)
        {
            try
            {
                if (device != null)
                {
                    // Open a storage container.
                    using StorageContainer container = device.OpenContainer("FSRacing");
                    // Get the path of the save game.
                    string filename = Path.Combine(container.Path, "savegame.sav");
                    
                    // Check to see whether the save exists.
                    if (File.Exists(filename) == false)
                    {
                        // Don't try to load.
                        return;
                    }
                    
                    // Open the file.
                    using FileStream stream = File.Open(filename, FileMode.Open, FileAccess.Read);
                    
                    // Read the data from the file.
                    XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
                    SaveGameData data = (SaveGameData)serializer.Deserialize(stream);

                    // Close the file.
                    stream.Close();

                    // Dispose the container.
                    container.Dispose();

                    // The deserialized arrays replace the profile's own, so their lengths come
                    // from the file rather than the 30-entry defaults.
                    perfil.circuitosterminados = data.circuitos;
                    perfil.tiempocircuitoNor1 = data.tiemposNor1;
                    perfil.tiempocircuitoInv1 = data.tiemposInv1;

                    perfil.tiempocircuitoNor2 = data.tiemposNor2;
                    perfil.tiempocircuitoInv2 = data.tiemposInv2;

                    perfil.tiempocircuitoNor3 = data.tiemposNor3;
                    perfil.tiempocircuitoInv3 = data.tiemposInv3;

                    perfil.tiempocircuitoNor4 = data.tiemposNor4;
                    perfil.tiempocircuitoInv4 = data.tiemposInv4;

                    perfil.volumenmusica = data.musica;
                    perfil.volumensonido = data.sonido;

                    perfil.flechas = data.flechas;
                }
            }
            catch
            {
                perfil.errorcarga = true;
            }
        }

        /// <summary>
        /// Derives unlocks from progress: three tracks start open and each finished track opens one
        /// more. Example: 5 finished tracks give cont 8, so tracks 0 to 7 open and car 0 unlocks.
        /// Car 1 needs cont above 10, that is at least 8 finished. Flags are only ever set here,
        /// never cleared.
        /// </summary>
        public void calculolibres()
        {
            int cont = 3;
            for (int i = 0; i < circuitosterminados.Length; i++)
            {
                if (circuitosterminados[i])
                {
                    cont++;
                }
            }

            for (int i = 0; i < cont; i++)
            {
                // Caps the count at the array size, so all 30 tracks are open once 27 are
                // finished.
                if (i < circlibre.Length)
                {
                    circlibre[i] = true;
                }
            }

            if (cont > 3) cochelibre[0] = true;
            if (cont > 10) cochelibre[1] = true;

            // Car 2 unlocks when any single track has both a Nor1 and an Inv1 time recorded.
            for (int i = 0; i < tiempocircuitoInv1.Length; i++)
            {
                if (tiempocircuitoInv1[i] != 0 && tiempocircuitoNor1[i] != 0)
                {
                    cochelibre[2] = true;
                }
            }
        }

        #region starage
        /// <summary>
        /// XmlSerializer writes the public fields by name, so renaming one stops older save files
        /// from filling it.
        /// </summary>
        [Serializable]
        public struct SaveGameData
        {
            public bool[] circuitos;
            public int[] tiemposNor1;
            public int[] tiemposInv1;

            public int[] tiemposNor2;
            public int[] tiemposInv2;

            public int[] tiemposNor3;
            public int[] tiemposInv3;

            public int[] tiemposNor4;
            public int[] tiemposInv4;

            public int sonido;
            public int musica;

            public bool flechas;
        }
        #endregion
    }
}
