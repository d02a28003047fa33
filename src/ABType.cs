/*
 * Names the asset groups passed to Loader.Resource and AssetRequest.LoadAsync; values run from 0
 * to 16, and Count, 17, is the number of groups.
 */
namespace RALNEZO
{
    public enum ABType
    {
        Table = 0,
        Prefab_BGM = 1,
        Prefab_Environment = 2,
        Prefab_FX = 3,
        Prefab_FX2 = 4,
        Prefab_GachaMachine = 5,
        Prefab_Landmark = 6,
        Prefab_Object = 7,
        Prefab_System = 8,
        Prefab_UI = 9,
        Prefab_Vehicle = 10,
        Raw_Etc = 11,
        Raw_BGM = 12,
        Raw_Track = 13,
        Raw_UITexture = 14,
        Raw_Vehicle_Decal = 15,
        Raw_Weather = 16,
        Count = 17,
    }
}
