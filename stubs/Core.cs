// Stand-in of the game API (namespaces Mafi.Core.*): mods, the properties database and the
// population's health manager, as far as the mod calls them.
using System.Collections.Generic;

namespace Mafi.Core
{
    /// <summary>A game property; modifiers are kept by key.</summary>
    public sealed class Property(string id)
    {
        public string Id => id;
        public Dictionary<string, Percent> Modifiers { get; } = new();

        public void AddOrSetModifier(string key, Percent value, Option<string> owner) => Modifiers[key] = value;
    }
}

namespace Mafi.Core.PropertiesDb
{
    public readonly struct PropertyId<T>(string id)
    {
        public string Id => id;
    }

    public interface IPropertiesDb
    {
        Property GetProperty(PropertyId<Percent> id);
    }

    /// <summary>One property per id, made on first use.</summary>
    public sealed class PropertiesDatabase : IPropertiesDb
    {
        private readonly Dictionary<string, Property> m_properties = new();

        public IEnumerable<Property> Properties => m_properties.Values;

        public Property GetProperty(PropertyId<Percent> id)
        {
            if (!m_properties.TryGetValue(id.Id, out var property))
                m_properties[id.Id] = property = new Property(id.Id);
            return property;
        }
    }
}

namespace Mafi.Core.IdsCore
{
    using Mafi.Core.PropertiesDb;

    public static class PropertyIds
    {
        public static readonly PropertyId<Percent> TrucksCapacityMultiplier = new(nameof(TrucksCapacityMultiplier));
        public static readonly PropertyId<Percent> TrainsCapacityMultiplier = new(nameof(TrainsCapacityMultiplier));
        public static readonly PropertyId<Percent> ResearchEfficiencyMultiplier = new(nameof(ResearchEfficiencyMultiplier));
        public static readonly PropertyId<Percent> MaintenanceProductionMultiplier = new(nameof(MaintenanceProductionMultiplier));
        public static readonly PropertyId<Percent> FarmYieldMultiplier = new(nameof(FarmYieldMultiplier));
        public static readonly PropertyId<Percent> RecyclingRatioDiff = new(nameof(RecyclingRatioDiff));
        public static readonly PropertyId<Percent> FoodConsumptionMultiplier = new(nameof(FoodConsumptionMultiplier));
        public static readonly PropertyId<Percent> SettlementConsumptionMultiplier = new(nameof(SettlementConsumptionMultiplier));
        public static readonly PropertyId<Percent> UnityProductionMultiplier = new(nameof(UnityProductionMultiplier));
        public static readonly PropertyId<Percent> ContractsProfitMultiplier = new(nameof(ContractsProfitMultiplier));
        public static readonly PropertyId<Percent> ContractsUnityCostMultiplier = new(nameof(ContractsUnityCostMultiplier));
        public static readonly PropertyId<Percent> WorldMinesEfficiency = new(nameof(WorldMinesEfficiency));
        public static readonly PropertyId<Percent> DiseaseEffectsMultiplier = new(nameof(DiseaseEffectsMultiplier));
        public static readonly PropertyId<Percent> BaseHealthDiffEdicts = new(nameof(BaseHealthDiffEdicts));
        public static readonly PropertyId<Percent> VehiclesFuelConsumptionMultiplier = new(nameof(VehiclesFuelConsumptionMultiplier));
        public static readonly PropertyId<Percent> ShipsFuelConsumptionMultiplier = new(nameof(ShipsFuelConsumptionMultiplier));
        public static readonly PropertyId<Percent> MaintenanceConsumptionMultiplier = new(nameof(MaintenanceConsumptionMultiplier));
        public static readonly PropertyId<Percent> FarmWaterConsumptionMultiplier = new(nameof(FarmWaterConsumptionMultiplier));
        public static readonly PropertyId<Percent> SolarPowerMultiplier = new(nameof(SolarPowerMultiplier));
    }
}

namespace Mafi.Core.Population
{
    public enum BirthRateCategories { Edicts }

    public sealed class PopsHealthManager
    {
        public bool IsPopulationGrowthPaused { get; set; }
        public List<(BirthRateCategories Category, Percent Increase)> BirthIncreases { get; } = new();

        public void AddBirthIncrease(BirthRateCategories category, Percent increase, string? reason) =>
            BirthIncreases.Add((category, increase));
    }
}

namespace Mafi.Core.Game
{
    public interface IConfig;
}

namespace Mafi.Core.Prototypes
{
    public sealed class ProtosDb;
}

namespace Mafi.Core.Mods
{
    using System;

    public sealed class ModManifest(string rootDirectoryPath)
    {
        public string RootDirectoryPath => rootDirectoryPath;
    }

    public sealed class ModJsonConfig(IMod mod);

    public sealed class ProtoRegistrator;

    /// <summary>What the game calls on a mod it loads.</summary>
    public interface IMod : IDisposable
    {
        void Initialize(DependencyResolver resolver, bool gameWasLoaded);
    }
}
