/*
 * Adds a toolbar button for the mod and supplies its window, a CustomWindow built from the
 * properties database and population health manager passed in at construction.
 */
using Mafi.Core.Population;
using Mafi.Core.PropertiesDb;
using Mafi.Unity.InputControl;
using Mafi.Unity.Ui.Hud;
using Mafi.Unity.UiStatic.Toolbar;
using System;

namespace NewOfficeMod;

public class NewOfficeModToolbarController : WindowController<CustomWindow>, IToolbarItemController
{
    private readonly IPropertiesDb _propertiesDb;
    private readonly PopsHealthManager _popsHealthManager;

    public bool IsVisible { get; set; }

    public NewOfficeModToolbarController(
        ControllerContext context,
        ToolbarHud toolbar,
        IPropertiesDb propertiesDb,
        PopsHealthManager popsHealthManager) : base(context)
    {
        _propertiesDb = propertiesDb;
        _popsHealthManager = popsHealthManager;
        IsVisible = true;

        // Registers this controller as the button's handler, labelled with the translated mod name
        // and using an alphabet decal texture as its icon.
        toolbar.AddToolButton(
            ModTranslation.Loc("NewOfficeMod"),
            this,
            "Assets/Base/Terrain/Surfaces/Decals/Alphabet/A.png");
    }

    public event Action<IToolbarItemController>? VisibilityChanged;
    public bool DeactivateShortcutsIfNotVisible => false;

    protected override CustomWindow CreateWindow()
    {
        return new CustomWindow(_propertiesDb, _popsHealthManager);
    }
}
