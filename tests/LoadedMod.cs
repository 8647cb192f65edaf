using System;
using System.Linq;
using Mafi;
using Mafi.Core.Mods;
using Mafi.Core.Population;
using Mafi.Core.PropertiesDb;
using Mafi.Localization;
using Mafi.Unity;
using Mafi.Unity.InputControl;
using Mafi.Unity.Ui.Hud;
using Mafi.Unity.UiToolkit.Library;
using Xunit;

namespace NewOfficeMod.Tests;

/// <summary>
/// The mod as the game loads it, in Russian, from the test output folder (the mod folder), with
/// its window opened by the toolbar button. The native core and the translations are process-wide,
/// so the tests share this one loaded mod and each works on cards of its own.
/// </summary>
public sealed class LoadedMod : IDisposable
{
    private readonly NewOfficeMod m_mod;
    public ToolbarHud Toolbar { get; }
    public PropertiesDatabase PropertiesDb { get; } = new();
    public PopsHealthManager Pops { get; } = new();
    public Window Window { get; }

    public LoadedMod()
    {
        LocalizationManager.CurrentLangInfo = new LangInfo("ru");
        var inputMgr = new UnityInputMgr();
        Toolbar = new ToolbarHud(inputMgr);
        var resolver = new DependencyResolver()
            .Register<IUnityInputMgr>(inputMgr)
            .Register(new ControllerContext())
            .Register(Toolbar)
            .Register<IPropertiesDb>(PropertiesDb)
            .Register(Pops);
        m_mod = new NewOfficeMod(new ModManifest(AppContext.BaseDirectory));
        m_mod.Initialize(resolver, false);
        Toolbar.Click(0);
        Window = inputMgr.ActiveController!.Window!;
    }

    /// <summary>The card whose icon path ends in icon + ".svg": its total, then its buttons.</summary>
    public string[] Card(string icon)
    {
        string[] lines = Window.Render().Split('\n');
        int row = Array.FindIndex(lines, l => l.Contains(icon + ".svg>"));
        return lines[row + 1].Trim().Split("  ");
    }

    public string Total(string icon) => Card(icon)[0];

    /// <summary>Clicks the card's button whose icon is named button, by its number in the window.</summary>
    public void Click(string icon, string button) =>
        Window.Click(int.Parse(Card(icon).Single(b => b.EndsWith(" " + button + "]")).Split(' ')[0][1..]));

    public string Modifier(PropertyId<Percent> id, string key) => PropertiesDb.GetProperty(id).Modifiers[key].ToString();

    public void Dispose() => m_mod.Dispose();
}

[CollectionDefinition("Loaded mod", DisableParallelization = true)]
public sealed class LoadedModCollection : ICollectionFixture<LoadedMod>;
