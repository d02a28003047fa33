/*
 * Holds four raw stat points and derives gameplay values from them, each clamped to at most 200
 * points. Append adds the raw values field by field, so the clamp applies only when a derived
 * value is read. The Max methods combine the max of each upgrade pool into totals. Status is a
 * struct, so every result here is a copy, and Append changes only the copy it is called on.
 */
using UnityEngine;

using RALNEZO.Content.Flyweight;

namespace RALNEZO
{
    public struct Status
    {
        #region abstract values

        private int mSpeedAbstract;
        private int mAccelAbstract;
        private int mCrashAbstract;
        private int mBoostAbstract;

        #endregion

        #region Computed values

        /// <summary>
        /// For example, 250 points reads as 130 + 200 = 330; values below 0 are not clamped.
        /// </summary>
        public float SpeedKM
        {
            // 130 + (0 ~200)
            get { return 130f + Mathf.Min(mSpeedAbstract, 200); }
        }

        public float AccelKM
        {
            get
            {
                // Turns 100 km/h into m/s, divides by AccelSec and converts the result back with
                // Utility.MSec2KMH.
                float calced = Utility.MSec2KMH(Utility.KMH2MSec(100f) / AccelSec);
                return calced;
            }
        }

        public float AccelSec
        {
            get
            {
                // 8.25 - (0 ~ 200) * 0.025
                float calced = 8.25f - Mathf.Min(mAccelAbstract, 200) * 0.025f;
                return calced;
            }
        }

        public int CrashPower
        {
            // Ranges from 70 to 270.
            get { return 70 + Mathf.Min(mCrashAbstract, 200); }
        }

        public float BoostSec
        {
            // Ranges from 2.75 at 0 points to 7.75 at 200 points.
            get { return 2.75f + Mathf.Min(mBoostAbstract, 200) * 0.025f; }
        }

        public int speedAbstract
        {
            get { return mSpeedAbstract; }
            set { mSpeedAbstract = value; }
        }

        public int accelAbstract
        {
            get { return mAccelAbstract; }
            set { mAccelAbstract = value; }
        }

        public int crashAbstract
        {
            get { return mCrashAbstract; }
            set { mCrashAbstract = value; }
        }

        public int boostAbstract
        {
            get { return mBoostAbstract; }
            set { mBoostAbstract = value; }
        }

        #endregion Computed values

        #region interface

        public void Clear()
        {
            this.speedAbstract = 0;
            this.accelAbstract = 0;
            this.crashAbstract = 0;
            this.boostAbstract = 0;
        }

        public void Append(Status rhs)
        {
            // The sum can exceed 200; the derived values cap it when read.
            this.mSpeedAbstract += rhs.mSpeedAbstract;
            this.mAccelAbstract += rhs.mAccelAbstract;
            this.mCrashAbstract += rhs.mCrashAbstract;
            this.mBoostAbstract += rhs.mBoostAbstract;
        }

        #region Max of status

        public static Status MaxCharacterStatus()
        {
            Status ret = RALNEZO.Content.Flyweight.CharacterUpgrade.POOL.max;
            return ret;
        }

        public static Status MaxVehicleStatus()
        {
            Status ret = RALNEZO.Content.Flyweight.VehicleUpgrade.POOL.max;
            return ret;
        }

        public static Status MaxItemStatus()
        {
            Status ret = RALNEZO.Content.Flyweight.Item.POOL.max;
            // The item max is added to itself, so a speed max of 30 becomes 60.
            ret.Append(ret);
            
            return ret;
        }

        public static Status MaxVehicleAndItemStatus()
        {
            Status vehicle = MaxVehicleStatus();
            Status item = MaxItemStatus();

            vehicle.Append(item);
            
            return vehicle;
        }

        public static Status MaxTotal()
        {
            // The total is the vehicle max, plus twice the item max, plus the character max.
            Status carUp = MaxVehicleStatus();
            Status itemUp = MaxItemStatus();
            Status charaUp = MaxCharacterStatus();
            
            carUp.Append(itemUp);
            carUp.Append(charaUp);
            
            return carUp;
        }

        #endregion

        #endregion
    }
}
