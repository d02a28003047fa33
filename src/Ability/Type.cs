/*
 * Lists sixteen ability kinds, from Speed = 0 to Shield = 15; Count = 16 equals the number of
 * kinds listed before it.
 */
namespace RALNEZO.Ability
{
    public enum Type
    {
        Speed = 0,
        Accel = 1,
        Crash = 2,
        Boost = 3,
        AllStat = 4,
        MitoAmp = 5,
        ScoreAmp = 6,
        ComboAmp = 7,
        EmergencyFuel = 8,
        TurboOnImpact = 9,
        QualityFuel = 10,
        BoosterFull = 11,
        BoosterCharge = 12,
        SkidRush = 13,
        Magnetic = 14,
        Shield = 15,
        Count = 16,
    }
}
