// NewOfficeModCore: the mod's native core. It holds the tables of focus effects and edicts, their
// levels and toggles, and the window's titles. Texts are English; the managed side translates them.
#include <algorithm>
#include <map>
#include <string>

#ifdef _WIN32
#define API extern "C" __declspec(dllexport)
#else
#define API extern "C" __attribute__((visibility("default")))
#endif

namespace {

// Values match the managed EdictType enum.
enum EdictType { Normal = 0, PopulationGrowthPause = 1, DiseaseDisable = 2, PopulationGrowthBoost = 3 };

struct Entry {
    const char* id;
    const char* name;
    const char* icon;
    float baseBonus;  // percent points per level, or the whole bonus of a toggle that is on
    int type;
};

const int kMaxLevel = 10;

const Entry kFocus[] = {
    {"TrucksCapacity", "Trucks capacity", "Assets/Base/Icons/Focus/TrucksCapacity.svg", 5, Normal},
    {"TrainsCapacity", "Trains capacity", "Assets/Base/Icons/Focus/TrainsCapacity.svg", 5, Normal},
    {"ResearchEfficiency", "Research efficiency", "Assets/Base/Icons/Focus/ResearchEfficiency.svg", 5, Normal},
    {"MaintenanceProduction", "Maintenance production", "Assets/Base/Icons/Focus/MaintenanceProduction.svg", 5, Normal},
    {"CropYield", "Crop yield", "Assets/Base/Icons/Focus/CropYield.svg", 5, Normal},
    {"RecyclingEfficiency", "Recycling efficiency", "Assets/Base/Icons/Focus/RecyclingEfficiency.svg", 2, Normal},
    {"FoodConsumption", "Food consumption", "Assets/Base/Icons/Focus/FoodConsumption.svg", -5, Normal},
    {"SettlementConsumption", "Settlement consumption", "Assets/Base/Icons/Focus/SettlementConsumption.svg", -5, Normal},
    {"UnityProduction", "Unity production", "Assets/Base/Icons/Focus/UnityProduction.svg", 5, Normal},
    {"ContractsProfit", "Contracts profit", "Assets/Base/Icons/Focus/ContractsProfit.svg", 5, Normal},
    {"ContractsUnityCost", "Contracts Unity cost", "Assets/Base/Icons/Focus/ContractsUnityCost.svg", -5, Normal},
    {"WorldMinesEfficiency", "World mines efficiency", "Assets/Base/Icons/Focus/WorldMinesEfficiency.svg", 5, Normal},
};

const Entry kPopulation[] = {
    {"PopulationGrowthPause", "Population growth pause", "Assets/Base/Icons/Edicts/PopGrowthPause.svg", 0, PopulationGrowthPause},
    {"PopulationGrowthBoost", "Population growth boost", "Assets/Base/Icons/Edicts/PopGrowthBoost.svg", 10, PopulationGrowthBoost},
    {"DisableDisease", "Disable disease", "Assets/Base/Icons/Edicts/Quarantine.svg", -100, DiseaseDisable},
    {"HealthEnhancement", "Health enhancement", "Assets/Base/Icons/Edicts/HealthEnhancement.svg", 5, Normal},
    {"FoodConsumptionReduction", "Food rationing", "Assets/Base/Icons/Edicts/FoodConsumptionReduction.svg", -10, Normal},
    {"FoodConsumptionIncrease", "Generous food rations", "Assets/Base/Icons/Edicts/FoodConsumptionIncrease.svg", 10, Normal},
    {"HouseholdConsumption", "Household goods saving", "Assets/Base/Icons/Edicts/HouseholdConsumption.svg", -5, Normal},
    {"ApplianceConsumption", "Appliances saving", "Assets/Base/Icons/Edicts/ApplianceConsumption.svg", -5, Normal},
    {"ElectronicsConsumption", "Electronics saving", "Assets/Base/Icons/Edicts/ElectronicsConsumption.svg", -5, Normal},
};

const Entry kIndustry[] = {
    {"VehicleFuelSaving", "Vehicle fuel saving", "Assets/Base/Icons/Edicts/VehicleFuelSaving.svg", -10, Normal},
    {"ShipFuelSaving", "Ship fuel saving", "Assets/Base/Icons/Edicts/ShipFuelSaving.svg", -10, Normal},
    {"OverloadedTruck", "Overloaded trucks", "Assets/Base/Icons/Edicts/OverloadedTruck.svg", 10, Normal},
    {"ReducedMaintenance", "Reduced maintenance", "Assets/Base/Icons/Edicts/ReducedMaintenance.svg", -10, Normal},
    {"IncreasedRecycling", "Increased recycling", "Assets/Base/Icons/Edicts/IncreasedRecycling.svg", 5, Normal},
    {"AgriculturalAid", "Agricultural aid", "Assets/Base/Icons/Edicts/AgriculturalAid.svg", 10, Normal},
    {"WaterSavingPolicy", "Water saving policy", "Assets/Base/Icons/Edicts/WaterSavingPolicy.svg", -10, Normal},
    {"CleanPanels", "Clean solar panels", "Assets/Base/Icons/Edicts/CleanPanels.svg", 10, Normal},
    {"ResearchEfficiency", "Research grants", "Assets/Base/Icons/Edicts/ResearchEfficiency.svg", 10, Normal},
};

template <size_t N>
const Entry* At(const Entry (&table)[N], int index) {
    return index >= 0 && index < (int)N ? &table[index] : nullptr;
}

bool IsToggle(const Entry& e) { return e.type == PopulationGrowthPause || e.type == DiseaseDisable; }

struct Slot {
    const Entry* entry;
    int level;
    bool on;
};

// Focus and edict levels are kept apart: an id may stand in both (ResearchEfficiency).
struct State {
    std::map<std::string, Slot> focus, edicts;
};

State* g_state = nullptr;

Slot* Find(std::map<std::string, Slot> State::*slots, const char* id) {
    if (!g_state || !id) return nullptr;
    auto it = (g_state->*slots).find(id);
    return it == (g_state->*slots).end() ? nullptr : &it->second;
}

template <size_t N>
void Fill(std::map<std::string, Slot>& slots, const Entry (&table)[N]) {
    for (const Entry& e : table) slots[e.id] = Slot{&e, 0, false};
}

int Level(const Slot* s) { return s ? s->level : 0; }
void Raise(Slot* s) { if (s) s->level = std::min(s->level + 1, kMaxLevel); }
void Lower(Slot* s) { if (s) s->level = std::max(s->level - 1, 0); }

float Total(const Slot* s) {
    if (!s) return 0;
    if (IsToggle(*s->entry)) return s->on ? s->entry->baseBonus : 0;
    // Level 0 gives 0, not the -0 that a negative base times 0 would give (shown as "+-0%").
    return s->level == 0 ? 0 : s->entry->baseBonus * s->level;
}

}  // namespace

API void InitModCore() {
    delete g_state;
    g_state = new State();
    Fill(g_state->focus, kFocus);
    Fill(g_state->edicts, kPopulation);
    Fill(g_state->edicts, kIndustry);
}

API void DestroyModCore() {
    delete g_state;
    g_state = nullptr;
}

API int GetFocusLevel(const char* id) { return Level(Find(&State::focus, id)); }
API void IncreaseFocusLevel(const char* id) { Raise(Find(&State::focus, id)); }
API void DecreaseFocusLevel(const char* id) { Lower(Find(&State::focus, id)); }
API float GetFocusTotalBonus(const char* id) { return Total(Find(&State::focus, id)); }

API int GetEdictLevel(const char* id) { return Level(Find(&State::edicts, id)); }
API void IncreaseEdictLevel(const char* id) { Raise(Find(&State::edicts, id)); }
API void DecreaseEdictLevel(const char* id) { Lower(Find(&State::edicts, id)); }
API float GetEdictTotalBonus(const char* id) { return Total(Find(&State::edicts, id)); }

API void ToggleEdict(const char* id) {
    if (Slot* s = Find(&State::edicts, id)) s->on = !s->on;
}

API bool IsEdictToggled(const char* id) {
    Slot* s = Find(&State::edicts, id);
    return s && s->on;
}

// Storage accessors: one set per table, each reading 0, false or a null pointer out of range.
#define TABLE_ACCESSORS(Prefix, Table)                                                              \
    API const char* Get##Prefix##Id(int i) { const Entry* e = At(Table, i); return e ? e->id : nullptr; } \
    API const char* Get##Prefix##Name(int i) { const Entry* e = At(Table, i); return e ? e->name : nullptr; } \
    API float Get##Prefix##BaseBonus(int i) { const Entry* e = At(Table, i); return e ? e->baseBonus : 0; } \
    API const char* Get##Prefix##IconPath(int i) { const Entry* e = At(Table, i); return e ? e->icon : nullptr; } \
    API int Get##Prefix##EdictType(int i) { const Entry* e = At(Table, i); return e ? e->type : 0; }

TABLE_ACCESSORS(FocusEffect, kFocus)
TABLE_ACCESSORS(PopulationEdict, kPopulation)
TABLE_ACCESSORS(IndustryEdict, kIndustry)

API int GetFocusEffectsCount() { return (int)(sizeof(kFocus) / sizeof(Entry)); }
API int GetPopulationEdictsCount() { return (int)(sizeof(kPopulation) / sizeof(Entry)); }
API int GetIndustryEdictsCount() { return (int)(sizeof(kIndustry) / sizeof(Entry)); }

API bool IsPopulationEdictToggle(int i) { const Entry* e = At(kPopulation, i); return e && IsToggle(*e); }
API bool IsIndustryEdictToggle(int i) { const Entry* e = At(kIndustry, i); return e && IsToggle(*e); }

API const char* GetModTitle() { return "New Office"; }
API const char* GetOfficeTabName() { return "Office"; }
API const char* GetCaptainOfficeTabName() { return "Captain's Office"; }
API const char* GetPopulationEdictsTabName() { return "Population edicts"; }
API const char* GetIndustryEdictsTabName() { return "Industry edicts"; }
