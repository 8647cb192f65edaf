/*
 * Runs the core's level, toggle and lookup rules straight through ModCoreApi's static calls, with
 * no window involved. The state persists for the whole collection, so each test either drives a
 * value to a known bound or puts it back as it found it.
 */
using System;
using Xunit;
using static NewOfficeMod.ModCoreApi;

namespace NewOfficeMod.Tests;

/// <summary>The core's rules, through ModCoreApi, on the core that the collection's loaded mod initialised.</summary>
[Collection("Loaded mod")]
public class ModCoreRulesTests
{
    [Fact]
    public void LevelStopsAtMaximumAndAtZero()
    {
        // Twenty raises exceed the cap, so the level reaches its maximum whatever earlier tests
        // left; the twenty lowers then leave it at zero.
        for (int i = 0; i < 20; i++) IncreaseFocusLevel("WorldMinesEfficiency");
        Assert.Equal(10, GetFocusLevel("WorldMinesEfficiency"));
        // 50 at level 10 means each level is expected to add 5, the same step the focus plus
        // button shows as +5%.
        Assert.Equal(50f, GetFocusTotalBonus("WorldMinesEfficiency"));
        for (int i = 0; i < 20; i++) DecreaseFocusLevel("WorldMinesEfficiency");
        Assert.Equal(0, GetFocusLevel("WorldMinesEfficiency"));
    }

    [Fact]
    public void ToggleTotalIsItsBaseWhenOnWhateverItsLevel()
    {
        // The window test on the Quarantine card toggles this same edict, and the two tests may
        // run in either order, so the starting state is read first.
        bool wasOn = IsEdictToggled("DisableDisease");
        IncreaseEdictLevel("DisableDisease");
        ToggleEdict("DisableDisease");
        Assert.Equal(!wasOn, IsEdictToggled("DisableDisease"));
        // The raised level must not count: on gives -100, off gives 0.
        Assert.Equal(wasOn ? 0f : -100f, GetEdictTotalBonus("DisableDisease"));
        // Toggling back and lowering once restore the state.
        ToggleEdict("DisableDisease");
        DecreaseEdictLevel("DisableDisease");
    }

    [Fact]
    public void UnknownIdAndIndexOutOfRangeReadNothing()
    {
        // Writes on an unknown id must do nothing rather than throw.
        IncreaseEdictLevel("NoSuchEdict");
        ToggleEdict("NoSuchEdict");
        Assert.Equal(0, GetEdictLevel("NoSuchEdict"));
        Assert.Equal(0f, GetEdictTotalBonus("NoSuchEdict"));
        Assert.False(IsEdictToggled("NoSuchEdict"));
        // An index equal to the count is one past the last industry edict, so it yields a null
        // pointer.
        Assert.Equal(IntPtr.Zero, GetIndustryEdictId(GetIndustryEdictsCount()));
        Assert.Equal(0f, GetPopulationEdictBaseBonus(-1));
    }
}
