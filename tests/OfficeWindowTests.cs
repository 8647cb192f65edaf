using System.Linq;
using System.Text.RegularExpressions;
using Mafi.Core.IdsCore;
using Mafi.Core.Population;
using Xunit;

namespace NewOfficeMod.Tests;

[Collection("Loaded mod")]
public class OfficeWindowTests(LoadedMod mod)
{
    [Fact]
    public void ToolbarButtonOpensWindowWithBothTabsAndAllCards()
    {
        string text = mod.Window.Render();
        // The pattern matches lines that begin, after their indentation, with a tab title written
        // as "== ".
        Assert.Equal(4, Regex.Matches(text, "^ *== ", RegexOptions.Multiline).Count);
        // Only Icon components write their full path as "<path>", while buttons write "[N name]"
        // with just the file name, so these two counts count cards and no buttons.
        Assert.Equal(12, Regex.Matches(text, "<Assets/Base/Icons/Focus/").Count);
        Assert.Equal(18, Regex.Matches(text, "<Assets/Base/Icons/Edicts/").Count);
    }

    [Fact]
    public void ToolbarLabelAndTitleAreTranslated()
    {
        Assert.Equal("Новый офис (мод)", mod.Toolbar.Buttons[0].Label.Value);
        // AppendLine may end a line with "\r\n", and Split('\n') leaves the '\r' behind, so it is
        // trimmed before comparing.
        Assert.Equal("# Новый офис", mod.Window.Render().Split('\n')[0].TrimEnd());
    }

    [Fact]
    public void FocusPlusRaisesTotalAndSetsItsModifier()
    {
        mod.Click("Focus/CropYield", "PlusThin");
        Assert.Equal("+5%", mod.Total("Focus/CropYield"));
        // The card shows a sign ("+5%") but the modifier's Percent text has none ("5%"); the key
        // is "NewOfficeMod_" plus the card's id.
        Assert.Equal("5%", mod.Modifier(PropertyIds.FarmYieldMultiplier, "NewOfficeMod_CropYield"));
    }

    [Fact]
    public void EdictPlusSetsItsEdictModifier()
    {
        mod.Click("Edicts/AgriculturalAid", "PlusThin");
        Assert.Equal("+10%", mod.Total("Edicts/AgriculturalAid"));
        Assert.Equal("10%", mod.Modifier(PropertyIds.FarmYieldMultiplier, "NewOfficeMod_Edict_AgriculturalAid"));
    }

    [Fact]
    public void DisableDiseaseToggleSetsItsBaseThenZero()
    {
        mod.Click("Edicts/Quarantine", "ToggleOff");
        // The Quarantine card's toggle drives the DisableDisease edict's modifier.
        Assert.Equal("-100%", mod.Modifier(PropertyIds.DiseaseEffectsMultiplier, "NewOfficeMod_Edict_DisableDisease"));
        mod.Click("Edicts/Quarantine", "ToggleOff");
        // Switching off sets the modifier to 0% instead of removing it, so the key is still there
        // to read.
        Assert.Equal("0%", mod.Modifier(PropertyIds.DiseaseEffectsMultiplier, "NewOfficeMod_Edict_DisableDisease"));
    }

    [Fact]
    public void GrowthPauseTogglePausesAndResumes()
    {
        mod.Click("Edicts/PopGrowthPause", "ToggleOff");
        Assert.True(mod.Pops.IsPopulationGrowthPaused);
        mod.Click("Edicts/PopGrowthPause", "ToggleOff");
        Assert.False(mod.Pops.IsPopulationGrowthPaused);
    }

    [Fact]
    public void GrowthBoostPlusRecordsBirthIncreaseUnderEdicts()
    {
        mod.Click("Edicts/PopGrowthBoost", "PlusThin");
        var (category, increase) = mod.Pops.BirthIncreases.Last();
        Assert.Equal(BirthRateCategories.Edicts, category);
        Assert.Equal("10%", increase.ToString());
        // Increases add up: after + + -, they sum to the card's +10%, not to 10 + 20 + 10.
        mod.Click("Edicts/PopGrowthBoost", "PlusThin");
        mod.Click("Edicts/PopGrowthBoost", "Minus128");
        // The increases are only readable as text, so each "10%" is trimmed of its sign and
        // parsed.
        Assert.Equal(10, mod.Pops.BirthIncreases.Sum(b => double.Parse(b.Increase.ToString().TrimEnd('%'))));
    }

    [Fact]
    public void MinusAtLevelZeroLeavesTotalAtZero()
    {
        mod.Click("Focus/FoodConsumption", "Minus128");
        // The level is expected to stay at zero, so the total does not go negative.
        Assert.Equal("+0%", mod.Total("Focus/FoodConsumption"));
    }

    [Fact]
    public void ResearchEfficiencyEdictAndFocusCardsShowTheirOwnTotals()
    {
        mod.Click("Edicts/ResearchEfficiency", "PlusThin");
        Assert.Equal("+10%", mod.Total("Edicts/ResearchEfficiency"));
        // Research efficiency has both an edict card and a focus card; Card tells them apart by
        // the "Edicts/" or "Focus/" prefix of the icon path, and each card keeps its own total.
        Assert.Equal("+0%", mod.Total("Focus/ResearchEfficiency"));
        mod.Click("Focus/ResearchEfficiency", "PlusThin");
        Assert.Equal("+5%", mod.Total("Focus/ResearchEfficiency"));
        Assert.Equal("+10%", mod.Total("Edicts/ResearchEfficiency"));
    }
}
