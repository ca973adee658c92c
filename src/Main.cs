/*
 * Entry point of the BepInEx plugin for valheim.exe. The constructor makes a Harmony instance
 * keyed by GUID and records the executing assembly; Awake then binds and clamps the config before
 * applying every patch in that assembly.
 */
using BepInEx;
using BepInEx.Logging;
using HarmonyLib;
using System.Reflection;

namespace AutoCameraZoom
{
    [BepInPlugin(GUID, MODNAME, VERSION)]
    [BepInProcess("valheim.exe")]
    public class Main : BaseUnityPlugin
    {
        public const string GUID = "ExampleModder.AutoCameraZoom";
        public const string MODNAME = "AutoCameraZoom";
        public const string VERSION = "1.1.5";

        internal readonly Harmony harmony;
        internal readonly Assembly assembly;
        public readonly string assemblyDir;

        public Main()
        {
            this.harmony = new Harmony(GUID);
            this.assembly = Assembly.GetExecutingAssembly();
            this.assemblyDir = System.IO.Path.GetDirectoryName(assembly.Location);
        }

        // Global access to logging
        internal static readonly ManualLogSource Log = BepInEx.Logging.Logger.CreateLogSource(MODNAME);

        // Initialize mod
        private void Awake()
        {
            // Runs first because the patches read these config entries.
            UserConfig.GetSetConfig();
            harmony.PatchAll(assembly);
        }
    }
}
