// Plays the game's part: sets the language, registers the stand-in's game objects, loads the mod from
// this output folder (a complete mod folder), opens the office window, clicks the buttons given and
// prints what the window and the game show.
// Usage: dotnet run --project example -- [--lang CODE] [--ui-manager] [N ...]
using Mafi;
using Mafi.Core.Mods;
using Mafi.Core.Population;
using Mafi.Core.PropertiesDb;
using Mafi.Localization;
using Mafi.Unity;
using Mafi.Unity.InputControl;
using Mafi.Unity.Ui.Hud;
using NewOfficeMod;

string lang = "en";
bool useUiManager = false;
var clicks = new List<int>();
for (int i = 0; i < args.Length; i++)
{
    if (args[i] == "--lang") lang = args[++i];
    else if (args[i] == "--ui-manager") useUiManager = true;
    else clicks.Add(int.Parse(args[i]));
}

LocalizationManager.CurrentLangInfo = new LangInfo(lang);
var inputMgr = new UnityInputMgr();
var toolbar = new ToolbarHud(inputMgr);
var propertiesDb = new PropertiesDatabase();
var pops = new PopsHealthManager();
var resolver = new DependencyResolver()
    .Register<IUnityInputMgr>(inputMgr)
    .Register(new ControllerContext())
    .Register(toolbar)
    .Register<IPropertiesDb>(propertiesDb)
    .Register(pops);

using (var mod = new NewOfficeMod.NewOfficeMod(new ModManifest(AppContext.BaseDirectory)))
{
    mod.Initialize(resolver, gameWasLoaded: false);
    Console.WriteLine("Toolbar buttons: " + string.Join(", ", toolbar.Buttons.Select(b => b.Label)));

    if (useUiManager)
    {
        var uiManager = new CustomUIManager(resolver);
        uiManager.ShowWindow();
        uiManager.ShowWindow();
    }
    else
    {
        toolbar.Click(0);
    }

    var window = inputMgr.ActiveController!.Window!;
    Console.Write(window.Render());
    if (clicks.Count > 0)
    {
        clicks.ForEach(window.Click);
        Console.WriteLine();
        Console.WriteLine("After clicking " + string.Join(" ", clicks) + ":");
        Console.Write(window.Render());
    }

    Console.WriteLine();
    Console.WriteLine("Property modifiers:");
    foreach (var property in propertiesDb.Properties)
        foreach (var modifier in property.Modifiers)
            Console.WriteLine($"  {property.Id}  {modifier.Key} = {modifier.Value}");
    Console.WriteLine("Population growth paused: " + pops.IsPopulationGrowthPaused);
    foreach (var (category, increase) in pops.BirthIncreases)
        Console.WriteLine($"Birth increase: {category} {increase}");
}
