/*
 * Serves as the game's entry point for this UI-only mod. The constructor loads translations.
 * Initialize starts a native companion library and builds the toolbar controller from resolved
 * game services, and Dispose shuts the native library down. The other lifecycle hooks do nothing.
 */
using Mafi;
using Mafi.Core.Game;
using Mafi.Core.Mods;
using Mafi.Unity.InputControl;
using Mafi.Unity.Ui.Hud;
using System.Runtime.InteropServices;

namespace NewOfficeMod;

public sealed class NewOfficeMod : IMod
{
    private NewOfficeModToolbarController? m_toolbarController;

    /// <summary>
    /// Both native calls bind to C entry points in NewOfficeModCore.dll, which is loaded on the
    /// first call.
    /// </summary>
    [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern void InitModCore();

    [DllImport("NewOfficeModCore.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern void DestroyModCore();

    public ModManifest Manifest { get; set; }
    public ModJsonConfig JsonConfig => new(this);
    public string Name => "NewOfficeMod";
    public int Version => 1;
    public bool IsUiOnly => true;
    public Option<IConfig> ModConfig => Option<IConfig>.None;

    public NewOfficeMod(ModManifest manifest)
    {
        Manifest = manifest;
        // Runs at construction, so translated strings are ready before Initialize builds the
        // toolbar button label.
        ModTranslation.Initialize(manifest.RootDirectoryPath);
    }

    public void EarlyInit(DependencyResolver resolver) { }

    public void Initialize(DependencyResolver resolver, bool gameWasLoaded)
    {
        // Native setup runs before the controller is built and is paired with DestroyModCore in
        // Dispose.
        InitModCore();
        m_toolbarController = new NewOfficeModToolbarController(
            resolver.Resolve<ControllerContext>(),
            resolver.Resolve<ToolbarHud>(),
            resolver.Resolve<Mafi.Core.PropertiesDb.IPropertiesDb>(),
            resolver.Resolve<Mafi.Core.Population.PopsHealthManager>());
    }

    public void RegisterDependencies(DependencyResolverBuilder depBuilder, Mafi.Core.Prototypes.ProtosDb protosDb, bool gameWasLoaded) { }
    public void RegisterPrototypes(ProtoRegistrator registrator) { }
    public void MigrateJsonConfig(VersionSlim previousVersion, Mafi.Collections.Dict<string, object?> config) { }

    public void Dispose()
    {
        DestroyModCore();
    }
}
