/*
 * Names the edict kinds, each pinned to a fixed integer value.
 */
namespace NewOfficeMod;

public enum EdictType
{
    Normal = 0,
    PopulationGrowthPause = 1,
    DiseaseDisable = 2,
    PopulationGrowthBoost = 3
}
