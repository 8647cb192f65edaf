/*
 * Builds a two-tab game window whose cards let the player raise, lower or switch the mod's focus
 * effects and edicts, then pushes the resulting bonuses into the game. Effect lists, levels and
 * totals all come from the static ModCoreApi functions. The window reads them, asks ModCoreApi to
 * change a level, and reads the total again. Each click runs the same sequence: change the level,
 * apply the new total to a game property or to the population health manager, then rewrite that
 * card's total label. The static maps link effect ids to game property ids, and the label
 * dictionaries let a handler find the card it must refresh.
 */
using System;
using Mafi;
using Mafi.Collections;
using Mafi.Core.PropertiesDb;
using Mafi.Core.IdsCore;
using Mafi.Localization;
using Mafi.Core.Population;
using Mafi.Unity.UiToolkit;
using Mafi.Unity.UiToolkit.Component;
using Mafi.Unity.UiToolkit.Library;
using static NewOfficeMod.ModCoreApi;

namespace NewOfficeMod
{
	/// <summary>
	/// Cards are created in the constructor; afterwards the click handlers rewrite total labels and
	/// game values.
	/// </summary>
	public class CustomWindow : Window
	{
		private readonly IPropertiesDb m_propertiesDb;
		private readonly PopsHealthManager m_popsHealthManager;
		/// <summary>
		/// Total-bonus label of each focus card, keyed by focus id, so UpdateFocusValueLabel can
		/// find it after a click.
		/// </summary>
		private readonly Dict<string, Label> m_focusValueLabels = new Dict<string, Label>();
		private readonly Dict<string, Label> m_edictValueLabels = new Dict<string, Label>();
		/// <summary>
		/// Growth boost last pushed to the population manager, in percent points; it starts at 0
		/// for each new window, so the first boost click adds the full total.
		/// </summary>
		private float m_appliedGrowthBoost;
		/// <summary>
		/// Links focus and edict ids to game properties; an id missing here gets the default
		/// PropertyId, and its total is shown but not applied.
		/// </summary>
		private static readonly Dict<string, PropertyId<Percent>> s_focusPropertyMap;
		private static readonly Dict<string, PropertyId<Percent>> s_edictPropertyMap;
		private static readonly Dict<string, string> s_iconPathFixes;

		/// <summary>
		/// Picks the icon to show: a fixed edict icon when the path is null or empty, the mapped
		/// value when the path is a key in s_iconPathFixes, and the path unchanged otherwise.
		/// </summary>
		private static string FixIconPath(string iconPath)
		{
			if (string.IsNullOrEmpty(iconPath))
			{
				return "Assets/Base/Icons/Edicts/UnityIncreased.svg";
			}
			if (s_iconPathFixes.ContainsKey(iconPath))
			{
				return s_iconPathFixes[iconPath];
			}
			return iconPath;
		}

		/// <summary>
		/// popsHealthManager may be null, in which case growth-pause and growth-boost edicts still
		/// change their level and label but have no game effect; a null propertiesDb likewise skips
		/// property-based focuses and edicts.
		/// </summary>
		public CustomWindow(IPropertiesDb propertiesDb, PopsHealthManager popsHealthManager = null) : base(ModTranslation.Loc(PtrToStringUtf8(GetModTitle())), false)
		{
			m_propertiesDb = propertiesDb;
			m_popsHealthManager = popsHealthManager;
			WindowSize(1000.px(), 600.px());
			MakeMovable();
			EnablePinning();

			// Each tab body is filled before it is added, and each tab scrolls vertically.
			var tabContainer = new TabContainer();

			var officeColumn = new Column();
			FillOfficeTab(officeColumn);
			tabContainer.Add(ModTranslation.Loc(PtrToStringUtf8(GetOfficeTabName())), officeColumn, Scroll.Vertical);

			var captainColumn = new Column();
			FillCaptainOfficeTab(captainColumn);
			tabContainer.Add(ModTranslation.Loc(PtrToStringUtf8(GetCaptainOfficeTabName())), captainColumn, Scroll.Vertical);

			// The outer TabContainer becomes the whole window body.
			AddBodySingle(null, tabContainer);
		}

		private void FillOfficeTab(Column mainColumn)
		{
			// Reads every focus effect by index, from 0 to count-1, into an array first; a count
			// of 0 leaves the grid empty, and a negative count makes the array allocation throw.
			int count = GetFocusEffectsCount();
			var effects = new UIFocusEffect[count];
			for (int i = 0; i < count; i++)
			{
				string id = PtrToStringUtf8(GetFocusEffectId(i));
				effects[i] = new UIFocusEffect
				{
					Id = id,
					Name = PtrToStringUtf8(GetFocusEffectName(i)),
					BaseBonus = GetFocusEffectBaseBonus(i),
					IconPath = PtrToStringUtf8(GetFocusEffectIconPath(i)),
					PropertyId = s_focusPropertyMap.ContainsKey(id) ? s_focusPropertyMap[id] : default(PropertyId<Percent>)
				};
			}

			var grid = new Grid(3, 1.pt(), 1.pt());

			foreach (var effect in effects)
			{
				// Card layout: a header row with icon, base bonus and name, then the total label,
				// then the minus and plus buttons.
				var column = new Column().Add(c => c.AlignItemsStretch());

				var row1 = new Row(1.pt()).Add(r => r.AlignItemsStart().PaddingBottom(1.pt()).PaddingLeftRight(2.pt()).Class(Cls.groupHeader));
				var icon = new Icon(FixIconPath(effect.IconPath)).NoTint().Large().MarginRight(1.pt()).MarginTop(8.px());
				row1.Add(icon);

				var effectColumn = new Column().Add(c => c.AlignItemsStretch().Fill());

				// Zero and positive values get an explicit plus, while negatives already carry
				// their minus: 5 shows "+5%", 0 shows "+0%" and -5 shows "-5%".
				string bonusText = effect.BaseBonus >= 0 ? $"+{effect.BaseBonus}%" : $"{effect.BaseBonus}%";
				var baseBonus = new Label(new LocStrFormatted(bonusText)).Height(48.px()).TextLeftMiddle();
				effectColumn.Add(baseBonus);

				var name = new Label(ModTranslation.Loc(effect.Name)).TextLeftMiddle();
				effectColumn.Add(name);

				row1.Add(effectColumn);

				column.Add(row1);

				var row2 = new Row().Add(r => r.AlignItemsCenter().JustifyItemsCenter());
				var subRow = new Row(1.pt()).Add(r => r.Padding(2.pt()).PaddingBottom(1.pt()));

				// The card starts with the current total read from ModCoreApi, so a newly built
				// window shows the levels already set.
				float totalBonus = GetFocusTotalBonus(effect.Id);
				string totalBonusText = totalBonus >= 0 ? $"+{totalBonus}%" : $"{totalBonus}%";
				var totalBonusLabel = new Label(new LocStrFormatted(totalBonusText)).FontBold().Width(40.px()).TextCenterMiddle().MarginRight(1.pt());
				m_focusValueLabels.Add(effect.Id, totalBonusLabel);
				subRow.Add(totalBonusLabel);

				row2.Add(subRow);

				var row3 = new Row(1.pt());
				// Each lambda captures its own effect from the foreach, so each button changes
				// only its own card's focus.
				row3.Add(new ButtonIcon(Button.IconOnly, "Assets/Unity/UserInterface/General/Minus128.png").FillRow()
					.OnClick(e => OnDecreaseClick(effect)));
				row3.Add(new ButtonIcon(Button.IconOnly, "Assets/Unity/UserInterface/General/PlusThin.svg").FillRow()
					.OnClick(e => OnIncreaseClick(effect)));
				row2.Add(row3);

				column.Add(row2);
				grid.Add(column);
			}

			mainColumn.Add(grid.Component.AlignSelfStretch());
		}

		/// <summary>
		/// Reads population and industry edicts through two parallel index loops, then lays each
		/// list out as cards in its own sub-tab inside this tab. EdictType comes from an integer
		/// cast. PropertyId comes from s_edictPropertyMap and is left at its default when the id is
		/// absent.
		/// </summary>
		private void FillCaptainOfficeTab(Column mainColumn)
		{
			int edictsCount = GetPopulationEdictsCount();
			var populationEdicts = new UIEdictEffect[edictsCount];
			for (int i = 0; i < edictsCount; i++)
			{
				string edictId = PtrToStringUtf8(GetPopulationEdictId(i));
				populationEdicts[i] = new UIEdictEffect
				{
					Id = edictId,
					Name = PtrToStringUtf8(GetPopulationEdictName(i)),
					BaseBonus = GetPopulationEdictBaseBonus(i),
					IconPath = PtrToStringUtf8(GetPopulationEdictIconPath(i)),
					IsToggle = IsPopulationEdictToggle(i),
					EdictType = (EdictType)GetPopulationEdictEdictType(i),
					PropertyId = s_edictPropertyMap.ContainsKey(edictId) ? s_edictPropertyMap[edictId] : default(PropertyId<Percent>)
				};
			}

			int industryCount = GetIndustryEdictsCount();
			var industryEdicts = new UIEdictEffect[industryCount];
			for (int i = 0; i < industryCount; i++)
			{
				string edictId = PtrToStringUtf8(GetIndustryEdictId(i));
				industryEdicts[i] = new UIEdictEffect
				{
					Id = edictId,
					Name = PtrToStringUtf8(GetIndustryEdictName(i)),
					BaseBonus = GetIndustryEdictBaseBonus(i),
					IconPath = PtrToStringUtf8(GetIndustryEdictIconPath(i)),
					IsToggle = IsIndustryEdictToggle(i),
					EdictType = (EdictType)GetIndustryEdictEdictType(i),
					PropertyId = s_edictPropertyMap.ContainsKey(edictId) ? s_edictPropertyMap[edictId] : default(PropertyId<Percent>)
				};
			}

			var edictsTabContainer = new TabContainer();

			var populationEdictsColumn = new Column();
			var populationEdictsGrid = new Grid(3, 2.pt(), 2.pt());
			foreach (var edict in populationEdicts)
			{
				AddEdictCard(populationEdictsGrid, edict);
			}
			populationEdictsColumn.Add(populationEdictsGrid.Component.AlignSelfStretch());
			edictsTabContainer.Add(ModTranslation.Loc(PtrToStringUtf8(GetPopulationEdictsTabName())), populationEdictsColumn, Scroll.Vertical);

			var industryEdictsColumn = new Column();
			var industryEdictsGrid = new Grid(3, 2.pt(), 2.pt());
			foreach (var edict in industryEdicts)
			{
				AddEdictCard(industryEdictsGrid, edict);
			}
			industryEdictsColumn.Add(industryEdictsGrid.Component.AlignSelfStretch());
			edictsTabContainer.Add(ModTranslation.Loc(PtrToStringUtf8(GetIndustryEdictsTabName())), industryEdictsColumn, Scroll.Vertical);

			mainColumn.Add(edictsTabContainer);
		}

		/// <summary>
		/// Builds one edict card. Unlike a focus card, the name sits above the base bonus, and a
		/// toggle edict gets one switch button instead of minus and plus buttons.
		/// </summary>
		private void AddEdictCard(Grid grid, UIEdictEffect edict)
		{
			var column = new Column().Add(c => c.AlignItemsStretch());

			var row1 = new Row(1.pt()).Add(r => r.AlignItemsStart().PaddingBottom(1.pt()).PaddingLeftRight(2.pt()).Class(Cls.groupHeader));
			var icon = new Icon(FixIconPath(edict.IconPath)).NoTint().Large().MarginRight(1.pt()).MarginTop(8.px());
			row1.Add(icon);

			var edictColumn = new Column().Add(c => c.AlignItemsStretch().Fill());
			var name = new Label(ModTranslation.Loc(edict.Name)).TextLeftMiddle();
			edictColumn.Add(name);

			string bonusText = edict.BaseBonus >= 0 ? $"+{edict.BaseBonus}%" : $"{edict.BaseBonus}%";
			var baseBonus = new Label(new LocStrFormatted(bonusText)).Height(24.px()).TextLeftMiddle();
			edictColumn.Add(baseBonus);
			row1.Add(edictColumn);

			column.Add(row1);

			var row2 = new Row().Add(r => r.AlignItemsCenter().JustifyItemsCenter());
			var subRow = new Row(1.pt()).Add(r => r.Padding(2.pt()).PaddingBottom(1.pt()));

			float totalBonus = GetEdictTotalBonus(edict.Id);
			string totalBonusText = totalBonus >= 0 ? $"+{totalBonus}%" : $"{totalBonus}%";
			var totalBonusLabel = new Label(new LocStrFormatted(totalBonusText)).FontBold().Width(40.px()).TextCenterMiddle().MarginRight(1.pt());
			// Edict labels are kept apart from the focus tab's, because "ResearchEfficiency" appears
			// in both maps.
			m_edictValueLabels.Add(edict.Id, totalBonusLabel);
			subRow.Add(totalBonusLabel);

			row2.Add(subRow);

			// The switch icon reflects the toggle state as read when the card is built.
			if (edict.IsToggle)
			{
				string toggleIcon = IsEdictToggled(edict.Id) ? "Assets/Unity/UserInterface/General/ToggleOn.svg" : "Assets/Unity/UserInterface/General/ToggleOff.svg";
				var toggleButton = new ButtonIcon(Button.IconOnly, toggleIcon).FillRow().OnClick(e => OnEdictToggleButtonClick(edict));
				row2.Add(toggleButton);
			}
			else
			{
				var row3 = new Row(1.pt());
				row3.Add(new ButtonIcon(Button.IconOnly, "Assets/Unity/UserInterface/General/Minus128.png").FillRow()
					.OnClick(e => OnEdictDecreaseClick(edict)));
				row3.Add(new ButtonIcon(Button.IconOnly, "Assets/Unity/UserInterface/General/PlusThin.svg").FillRow()
					.OnClick(e => OnEdictIncreaseClick(edict)));
				row2.Add(row3);
			}

			column.Add(row2);
			grid.Add(column);
		}

		/// <summary>
		/// Every edict handler uses the same order. ModCoreApi changes the state first, so
		/// ApplyEdictEffect and UpdateEdictValueLabel both read the new total; applying before the
		/// change would push the old value.
		/// </summary>
		private void OnEdictDecreaseClick(UIEdictEffect edict)
		{
			Log.Info("Decrease edict: " + edict.Id);
			DecreaseEdictLevel(edict.Id);
			ApplyEdictEffect(edict);
			UpdateEdictValueLabel(edict.Id);
		}

		private void OnEdictIncreaseClick(UIEdictEffect edict)
		{
			IncreaseEdictLevel(edict.Id);
			ApplyEdictEffect(edict);
			UpdateEdictValueLabel(edict.Id);
		}

		private void OnEdictToggleButtonClick(UIEdictEffect edict)
		{
			ToggleEdict(edict.Id);
			ApplyEdictEffect(edict);
			UpdateEdictValueLabel(edict.Id);
		}

		/// <summary>
		/// Pushes one edict's current total or toggle state into the game, chosen by EdictType: the
		/// pause flag, a birth-rate increase, or a named property modifier for any other type.
		/// </summary>
		private void ApplyEdictEffect(UIEdictEffect edict)
		{
			float bonus = GetEdictTotalBonus(edict.Id);
			bool isToggled = IsEdictToggled(edict.Id);

			switch (edict.EdictType)
			{
				// The pause flag follows the toggle state alone; the bonus is not used here.
				case EdictType.PopulationGrowthPause:
					if (m_popsHealthManager != null)
					{
						m_popsHealthManager.IsPopulationGrowthPaused = isToggled;
					}
					break;

				// Example: totals of 20, then 30, then 10 add 0.20, 0.10 and -0.20, which sum to
				// 0.10 and match the last total.
				case EdictType.PopulationGrowthBoost:
					if (m_popsHealthManager != null)
					{
						// Birth increases add up, so only the change since the last click is added
						// (in percent points, so 20 becomes 0.20) and their sum stays the total.
						var boostPercent = Percent.FromFix32(Fix32.FromDouble((bonus - m_appliedGrowthBoost) / 100f));
						m_popsHealthManager.AddBirthIncrease(BirthRateCategories.Edicts, boostPercent, null);
						m_appliedGrowthBoost = bonus;
					}
					break;

				// Only edicts with a mapped PropertyId reach IPropertiesDb; unmapped ones keep
				// just their label.
				default:
					if (!edict.PropertyId.Equals(default(PropertyId<Percent>)))
					{
						if (m_propertiesDb == null) break;
						try
						{
							var property = m_propertiesDb.GetProperty(edict.PropertyId);
							if (property != null)
							{
								var propValue = Percent.FromFix32(Fix32.FromDouble(bonus / 100f));
								// The full total is passed, with 25 becoming 0.25. The "_Edict_"
								// part keeps the name from equalling a focus modifier's name on
								// the same property, such as FoodConsumptionMultiplier.
								property.AddOrSetModifier("NewOfficeMod_Edict_" + edict.Id, propValue, Option<string>.None);
							}
						}
						catch (Exception ex)
						{
							// A failed property lookup or modifier call is logged and not
							// rethrown, so the caller still updates the label afterwards.
							Log.Error("Failed to apply edict " + edict.Name + ": " + ex.Message);
						}
					}
					break;
			}
		}

		/// <summary>
		/// As with edicts, the level changes first, so the applied value and the label both use the
		/// new total.
		/// </summary>
		private void OnDecreaseClick(UIFocusEffect effect)
		{
			DecreaseFocusLevel(effect.Id);
			ApplyFocusEffect(effect);
			UpdateFocusValueLabel(effect.Id);
		}

		private void OnIncreaseClick(UIFocusEffect effect)
		{
			IncreaseFocusLevel(effect.Id);
			ApplyFocusEffect(effect);
			UpdateFocusValueLabel(effect.Id);
		}

		/// <summary>
		/// Gives this focus's property a modifier holding its full current total rather than a
		/// difference, converting percent points to a fraction, so 12 becomes 0.12.
		/// </summary>
		private void ApplyFocusEffect(UIFocusEffect effect)
		{
			float totalBonus = GetFocusTotalBonus(effect.Id);

			if (!effect.PropertyId.Equals(default(PropertyId<Percent>)))
			{
				if (m_propertiesDb == null) return;
				try
				{
					var property = m_propertiesDb.GetProperty(effect.PropertyId);
					if (property != null)
					{
						var propValue = Percent.FromFix32(Fix32.FromDouble(totalBonus / 100f));
						property.AddOrSetModifier("NewOfficeMod_" + effect.Id, propValue, Option<string>.None);
					}
				}
				catch (Exception ex)
				{
					Log.Error("Failed to apply focus " + effect.Name + ": " + ex.Message);
				}
			}
		}

		/// <summary>
		/// Reads the total again instead of computing it here, so the label matches what ModCoreApi
		/// holds; an id without a stored label is ignored.
		/// </summary>
		private void UpdateFocusValueLabel(string effectId)
		{
			float totalBonus = GetFocusTotalBonus(effectId);
			string bonusText = totalBonus >= 0 ? $"+{totalBonus}%" : $"{totalBonus}%";
			if (m_focusValueLabels.ContainsKey(effectId))
			{
				m_focusValueLabels[effectId].SetValue(new LocStrFormatted(bonusText));
			}
		}

		/// <summary>
		/// Same steps as UpdateFocusValueLabel, but the lookup goes to the edict label map.
		/// </summary>
		private void UpdateEdictValueLabel(string edictId)
		{
			float totalBonus = GetEdictTotalBonus(edictId);
			string bonusText = totalBonus >= 0 ? $"+{totalBonus}%" : $"{totalBonus}%";
			if (m_edictValueLabels.ContainsKey(edictId))
			{
				m_edictValueLabels[edictId].SetValue(new LocStrFormatted(bonusText));
			}
		}

		/// <summary>
		/// Runs once, before the first window is created, and fills the three lookup maps that the
		/// instance methods only read.
		/// </summary>
		static CustomWindow()
		{
			s_focusPropertyMap = new Dict<string, PropertyId<Percent>>
			{
				{ "TrucksCapacity", PropertyIds.TrucksCapacityMultiplier },
				{ "TrainsCapacity", PropertyIds.TrainsCapacityMultiplier },
				{ "ResearchEfficiency", PropertyIds.ResearchEfficiencyMultiplier },
				{ "MaintenanceProduction", PropertyIds.MaintenanceProductionMultiplier },
				{ "CropYield", PropertyIds.FarmYieldMultiplier },
				{ "RecyclingEfficiency", PropertyIds.RecyclingRatioDiff },
				{ "FoodConsumption", PropertyIds.FoodConsumptionMultiplier },
				{ "SettlementConsumption", PropertyIds.SettlementConsumptionMultiplier },
				{ "UnityProduction", PropertyIds.UnityProductionMultiplier },
				{ "ContractsProfit", PropertyIds.ContractsProfitMultiplier },
				{ "ContractsUnityCost", PropertyIds.ContractsUnityCostMultiplier },
				{ "WorldMinesEfficiency", PropertyIds.WorldMinesEfficiency },
			};
			// Several edict ids share one property, for example SettlementConsumptionMultiplier.
			// They stay apart because ApplyEdictEffect names each modifier by edict id.
			s_edictPropertyMap = new Dict<string, PropertyId<Percent>>
			{
				{ "DisableDisease", PropertyIds.DiseaseEffectsMultiplier },
				{ "FoodConsumptionReduction", PropertyIds.FoodConsumptionMultiplier },
				{ "HealthEnhancement", PropertyIds.BaseHealthDiffEdicts },
				{ "FoodConsumptionIncrease", PropertyIds.FoodConsumptionMultiplier },
				{ "HouseholdConsumption", PropertyIds.SettlementConsumptionMultiplier },
				{ "ApplianceConsumption", PropertyIds.SettlementConsumptionMultiplier },
				{ "ElectronicsConsumption", PropertyIds.SettlementConsumptionMultiplier },
				{ "VehicleFuelSaving", PropertyIds.VehiclesFuelConsumptionMultiplier },
				{ "ShipFuelSaving", PropertyIds.ShipsFuelConsumptionMultiplier },
				{ "OverloadedTruck", PropertyIds.TrucksCapacityMultiplier },
				{ "ReducedMaintenance", PropertyIds.MaintenanceConsumptionMultiplier },
				{ "IncreasedRecycling", PropertyIds.RecyclingRatioDiff },
				{ "AgriculturalAid", PropertyIds.FarmYieldMultiplier },
				{ "WaterSavingPolicy", PropertyIds.FarmWaterConsumptionMultiplier },
				{ "CleanPanels", PropertyIds.SolarPowerMultiplier },
				{ "ResearchEfficiency", PropertyIds.ResearchEfficiencyMultiplier },
			};
			// Keys are icon paths as read from ModCoreApi; values are what FixIconPath returns for
			// them.
			s_iconPathFixes = new Dict<string, string>
			{
				{ "Assets/Base/Icons/Edicts/PopGrowthPause.svg", "Assets/Base/Icons/Edicts/PopGrowthPause.svg" },
				{ "Assets/Base/Icons/Edicts/Quarantine.svg", "Assets/Base/Icons/Edicts/Quarantine.svg" },
			};
		}
	}
}
