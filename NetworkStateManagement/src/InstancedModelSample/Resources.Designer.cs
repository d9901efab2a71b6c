/*
 * Gives typed, read-only access to the game's localized strings: each static property looks up one
 * named entry through a single shared ResourceManager and passes the culture held in Culture. The
 * manager is created on first use from the resources embedded in this assembly under the base name
 * InstancedModelSample.Resources, then cached for every later lookup. Setting Culture changes the
 * language of every property read afterwards. While Culture is null, the lookup uses the calling
 * thread's current UI culture. The credits screen reads created, Music and by from here.
 */
namespace InstancedModelSample {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class Resources {
        
        /// <summary>
        /// Stays null until the first read of ResourceManager, then holds the one manager that
        /// every property shares.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null until something assigns Culture; every GetString call below passes this value
        /// through unchanged.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Every member is static and an instance holds no state, so nothing needs to construct
        /// one.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Without a lock, two first reads on different threads may each build a manager;
                // the last assignment is the one kept, and both managers read the same embedded
                // resources.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded resource's root name (namespace plus
                    // file name); if it does not, every GetString call throws
                    // MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("InstancedModelSample.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // A null culture means each lookup resolves against the thread's CurrentUICulture
                // at the time of that read, and falls back to the neutral strings when no matching
                // satellite set exists.
                return resourceCulture;
            }
            set {
                // Takes effect on the next property read, because no property caches its string.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Every property below has the same shape: a fresh lookup on each read and no per-string
        /// cache. A key absent from the resources makes the property return null rather than throw.
        /// </summary>
        internal static string acelerar {
            get {
                return ResourceManager.GetString("acelerar", resourceCulture);
            }
        }
        
        internal static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }
        
        internal static string Besttime {
            get {
                return ResourceManager.GetString("Besttime", resourceCulture);
            }
        }
        
        /// <summary>
        /// Used by the credits screen between a track title and a name; if the key is absent, the
        /// null concatenates as empty and the line shows the title and name with no word between
        /// them.
        /// </summary>
        internal static string by {
            get {
                return ResourceManager.GetString("by", resourceCulture);
            }
        }
        
        internal static string Camera {
            get {
                return ResourceManager.GetString("Camera", resourceCulture);
            }
        }
        
        internal static string compra {
            get {
                return ResourceManager.GetString("compra", resourceCulture);
            }
        }
        
        internal static string ConfirmEndSession {
            get {
                return ResourceManager.GetString("ConfirmEndSession", resourceCulture);
            }
        }
        
        internal static string ConfirmExitSample {
            get {
                return ResourceManager.GetString("ConfirmExitSample", resourceCulture);
            }
        }
        
        internal static string ConfirmForceStartGame {
            get {
                return ResourceManager.GetString("ConfirmForceStartGame", resourceCulture);
            }
        }
        
        internal static string ConfirmLeaveSession {
            get {
                return ResourceManager.GetString("ConfirmLeaveSession", resourceCulture);
            }
        }
        
        internal static string ConfirmMarketplace {
            get {
                return ResourceManager.GetString("ConfirmMarketplace", resourceCulture);
            }
        }
        
        internal static string ConfirmQuitGame {
            get {
                return ResourceManager.GetString("ConfirmQuitGame", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys are matched by exact casing, since the manager's IgnoreCase stays at its default of
        /// false, so this lower-case r must match the stored entry as written.
        /// </summary>
        internal static string Confirmreset {
            get {
                return ResourceManager.GetString("Confirmreset", resourceCulture);
            }
        }
        
        internal static string congratulations {
            get {
                return ResourceManager.GetString("congratulations", resourceCulture);
            }
        }
        
        /// <summary>
        /// Read by the credits screen, which appends padding spaces and the studio name after it.
        /// </summary>
        internal static string created {
            get {
                return ResourceManager.GetString("created", resourceCulture);
            }
        }
        
        internal static string CreateSession {
            get {
                return ResourceManager.GetString("CreateSession", resourceCulture);
            }
        }
        
        internal static string Credits {
            get {
                return ResourceManager.GetString("Credits", resourceCulture);
            }
        }
        
        internal static string Easy {
            get {
                return ResourceManager.GetString("Easy", resourceCulture);
            }
        }
        
        internal static string Effects {
            get {
                return ResourceManager.GetString("Effects", resourceCulture);
            }
        }
        
        internal static string EndSession {
            get {
                return ResourceManager.GetString("EndSession", resourceCulture);
            }
        }
        
        internal static string errorcarga {
            get {
                return ResourceManager.GetString("errorcarga", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each Error property is a separate key; one missing entry makes only that property null
        /// and leaves the others unaffected.
        /// </summary>
        internal static string ErrorDisconnected {
            get {
                return ResourceManager.GetString("ErrorDisconnected", resourceCulture);
            }
        }
        
        internal static string ErrorGamerPrivilege {
            get {
                return ResourceManager.GetString("ErrorGamerPrivilege", resourceCulture);
            }
        }
        
        internal static string ErrorHostEndedSession {
            get {
                return ResourceManager.GetString("ErrorHostEndedSession", resourceCulture);
            }
        }
        
        internal static string ErrorNetwork {
            get {
                return ResourceManager.GetString("ErrorNetwork", resourceCulture);
            }
        }
        
        internal static string ErrorNetworkNotAvailable {
            get {
                return ResourceManager.GetString("ErrorNetworkNotAvailable", resourceCulture);
            }
        }
        
        internal static string ErrorRemovedByHost {
            get {
                return ResourceManager.GetString("ErrorRemovedByHost", resourceCulture);
            }
        }
        
        internal static string ErrorSessionFull {
            get {
                return ResourceManager.GetString("ErrorSessionFull", resourceCulture);
            }
        }
        
        internal static string ErrorSessionNotFound {
            get {
                return ResourceManager.GetString("ErrorSessionNotFound", resourceCulture);
            }
        }
        
        internal static string ErrorSessionNotJoinable {
            get {
                return ResourceManager.GetString("ErrorSessionNotJoinable", resourceCulture);
            }
        }
        
        internal static string ErrorTrialMode {
            get {
                return ResourceManager.GetString("ErrorTrialMode", resourceCulture);
            }
        }
        
        internal static string ErrorUnknown {
            get {
                return ResourceManager.GetString("ErrorUnknown", resourceCulture);
            }
        }
        
        internal static string Exit {
            get {
                return ResourceManager.GetString("Exit", resourceCulture);
            }
        }
        
        internal static string FindSessions {
            get {
                return ResourceManager.GetString("FindSessions", resourceCulture);
            }
        }
        
        internal static string flechas {
            get {
                return ResourceManager.GetString("flechas", resourceCulture);
            }
        }
        
        internal static string frenar {
            get {
                return ResourceManager.GetString("frenar", resourceCulture);
            }
        }
        
        internal static string GameOver {
            get {
                return ResourceManager.GetString("GameOver", resourceCulture);
            }
        }
        
        internal static string Hard {
            get {
                return ResourceManager.GetString("Hard", resourceCulture);
            }
        }
        
        internal static string hideshow {
            get {
                return ResourceManager.GetString("hideshow", resourceCulture);
            }
        }
        
        internal static string HostSuffix {
            get {
                return ResourceManager.GetString("HostSuffix", resourceCulture);
            }
        }
        
        internal static string Inverse {
            get {
                return ResourceManager.GetString("Inverse", resourceCulture);
            }
        }
        
        internal static string JoinSession {
            get {
                return ResourceManager.GetString("JoinSession", resourceCulture);
            }
        }
        
        internal static string LeaveSession {
            get {
                return ResourceManager.GetString("LeaveSession", resourceCulture);
            }
        }
        
        internal static string levelcomplete {
            get {
                return ResourceManager.GetString("levelcomplete", resourceCulture);
            }
        }
        
        internal static string Loading {
            get {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }
        
        internal static string Lobby {
            get {
                return ResourceManager.GetString("Lobby", resourceCulture);
            }
        }
        
        internal static string locked {
            get {
                return ResourceManager.GetString("locked", resourceCulture);
            }
        }
        
        internal static string MainMenu {
            get {
                return ResourceManager.GetString("MainMenu", resourceCulture);
            }
        }
        
        internal static string Map {
            get {
                return ResourceManager.GetString("Map", resourceCulture);
            }
        }
        
        internal static string MessageBoxUsage {
            get {
                return ResourceManager.GetString("MessageBoxUsage", resourceCulture);
            }
        }
        
        internal static string MessageGamerJoined {
            get {
                return ResourceManager.GetString("MessageGamerJoined", resourceCulture);
            }
        }
        
        internal static string MessageGamerLeft {
            get {
                return ResourceManager.GetString("MessageGamerLeft", resourceCulture);
            }
        }
        
        internal static string mirar {
            get {
                return ResourceManager.GetString("mirar", resourceCulture);
            }
        }
        
        internal static string miraratras {
            get {
                return ResourceManager.GetString("miraratras", resourceCulture);
            }
        }
        
        /// <summary>
        /// Drawn on its own as the heading above the track lines on the credits screen.
        /// </summary>
        internal static string Music {
            get {
                return ResourceManager.GetString("Music", resourceCulture);
            }
        }
        
        internal static string NetworkBusy {
            get {
                return ResourceManager.GetString("NetworkBusy", resourceCulture);
            }
        }
        
        internal static string nocompres {
            get {
                return ResourceManager.GetString("nocompres", resourceCulture);
            }
        }
        
        internal static string Normal {
            get {
                return ResourceManager.GetString("Normal", resourceCulture);
            }
        }
        
        internal static string NoSessionsFound {
            get {
                return ResourceManager.GetString("NoSessionsFound", resourceCulture);
            }
        }
        
        internal static string Off {
            get {
                return ResourceManager.GetString("Off", resourceCulture);
            }
        }
        
        internal static string On {
            get {
                return ResourceManager.GetString("On", resourceCulture);
            }
        }
        
        internal static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }
        
        internal static string Paused {
            get {
                return ResourceManager.GetString("Paused", resourceCulture);
            }
        }
        
        internal static string PlayerMatch {
            get {
                return ResourceManager.GetString("PlayerMatch", resourceCulture);
            }
        }
        
        internal static string previousfastest {
            get {
                return ResourceManager.GetString("previousfastest", resourceCulture);
            }
        }
        
        internal static string Pro {
            get {
                return ResourceManager.GetString("Pro", resourceCulture);
            }
        }
        
        internal static string QuitGame {
            get {
                return ResourceManager.GetString("QuitGame", resourceCulture);
            }
        }
        
        internal static string Restart {
            get {
                return ResourceManager.GetString("Restart", resourceCulture);
            }
        }
        
        internal static string ResumeGame {
            get {
                return ResourceManager.GetString("ResumeGame", resourceCulture);
            }
        }
        
        internal static string ReturnToLobby {
            get {
                return ResourceManager.GetString("ReturnToLobby", resourceCulture);
            }
        }
        
        internal static string Saveexit {
            get {
                return ResourceManager.GetString("Saveexit", resourceCulture);
            }
        }
        
        internal static string SinglePlayer {
            get {
                return ResourceManager.GetString("SinglePlayer", resourceCulture);
            }
        }
        
        internal static string sinmemory {
            get {
                return ResourceManager.GetString("sinmemory", resourceCulture);
            }
        }
        
        internal static string Sound {
            get {
                return ResourceManager.GetString("Sound", resourceCulture);
            }
        }
        
        internal static string SystemLink {
            get {
                return ResourceManager.GetString("SystemLink", resourceCulture);
            }
        }
        
        internal static string totaltime {
            get {
                return ResourceManager.GetString("totaltime", resourceCulture);
            }
        }
        
        internal static string Tryagain {
            get {
                return ResourceManager.GetString("Tryagain", resourceCulture);
            }
        }
        
        internal static string turn {
            get {
                return ResourceManager.GetString("turn", resourceCulture);
            }
        }
        
        internal static string Upsell {
            get {
                return ResourceManager.GetString("Upsell", resourceCulture);
            }
        }
        
        internal static string venta {
            get {
                return ResourceManager.GetString("venta", resourceCulture);
            }
        }
        
        internal static string vueltarapida {
            get {
                return ResourceManager.GetString("vueltarapida", resourceCulture);
            }
        }
    }
}
