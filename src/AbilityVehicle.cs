/*
 * Fills a vehicle info panel from an UpdateAbilityBar event: name, level, skill, grade icon, a
 * riding marker and a three-stat ability bar. Apply filters the event by content type and then
 * takes one of two paths. The shop page reads a catalogue flyweight at level 1. Every other page
 * resolves an owned vehicle instance, either directly or from an account, and ViewInfo draws it at
 * its stored level. Both paths fall back to SetEmpty when no vehicle is found, and label writes go
 * through the null-tolerant helpers inherited from CommonAbilityInfo.
 */
using UnityEngine;
using System;
using RALNEZO;
using RALNEZO.Content.Instance;
using RALNEZO.Content.Flyweight;

namespace RALNEZO
{
[Serializable]
public class AbilityVehicle : CommonAbilityInfo
{
    public UILabel vehicleName;
    public UILabel vehicleLevel;
    public UILabel vehicleSkill;
    public UISprite gradeIcon;
    public UISprite drivingOn;
    /// <summary>
    /// Used without a null check in both the fill path and SetEmpty, so it must be assigned, unlike
    /// drivingOn.
    /// </summary>
    public AbilityBar ability;

    public AbilityVehicle()
    {
    }

    public void Apply(Define.AbilityPage page, UpdateAbilityBar evt)
    {
        // 컨텐츠 타입이 Vehicles 가 아니면 처리에서 배제
        if (evt.contents != Define.Contents.Vehicle &&
            evt.contents != Define.Contents.VehicleList &&
            evt.contents != Define.Contents.MyAccount &&
            evt.contents != Define.Contents.OtherAccount)
        {
            // Returning here leaves whatever the panel already shows untouched rather than
            // clearing it.
            return;
        }

        // 각각 타입에 맞게 처리
        if (page == Define.AbilityPage.ShopVehicle)
        {
			// A failed cast yields null, which SetFlyweightAbility turns into an empty panel.
			RALNEZO.Content.Flyweight.Vehicle fV = evt.iContent as RALNEZO.Content.Flyweight.Vehicle;
            SetFlyweightAbility(page, fV);
        }
        else
        {
            // VehicleList passes the filter above but has no branch in SetInstanceAbility, so it
            // ends with a null vehicle and an empty panel.
            SetInstanceAbility(page, evt.contents, evt.iContent);
        }
    }

    void SetFlyweightAbility(Define.AbilityPage page, RALNEZO.Content.Flyweight.Vehicle flyweight)
    {
        if (flyweight == null)
        {
            SetEmpty();
        }
        else
        {
			RALNEZO.Content.Flyweight.VehicleUpgrade vu = null;
			// The upgrade lookup only acts as a gate. When no upgrade entry exists for this ID the
			// method returns without writing anything, so the previous values stay on screen.
			if(RALNEZO.Content.Flyweight.VehicleUpgrade.POOL.Get(flyweight.ID, out vu) == false)
            {
                return;
            }

            // 차량 이름
            SetText(vehicleName, flyweight.Name);

			// 차량 Lv
			SetText(vehicleLevel, 1);

			// 차량 Grade 아이콘
			SetImage(gradeIcon, Utility.GetVehicleGradeIconName(1, false));

		    // 차량 스킬
		    string skill = (null == flyweight.MaxSkill.optionFly) ? string.Empty : flyweight.MaxSkill.ToString();
		    // A missing skill option writes an empty string and blanks the label, whereas ViewInfo
		    // shows "None".
		    SetText(vehicleSkill, skill);

            // 차량 3종 능력치
			Status stat = flyweight.GetStatWithoutSkill(1);
            // Shop stats are taken at level 1 and scaled against MaxVehicleStatus, while owned
            // vehicles are scaled against MaxVehicleAndItemStatus instead.
            ability.Apply(stat, Status.MaxVehicleStatus());
        }
    }

    void SetInstanceAbility(Define.AbilityPage page, Define.Contents content, IContent iContent)
    {
		RALNEZO.Content.Instance.Vehicle vehicle = null;
		
        if (content == Define.Contents.Vehicle)
        {
            vehicle = iContent as RALNEZO.Content.Instance.Vehicle;
        }
        else if (content == Define.Contents.MyAccount)
        {
			MyAccount inst = iContent as MyAccount;
			if (inst != null && inst.vehicle != null)
            {
                vehicle = inst.vehicle;
            }
        }
        else if (content == Define.Contents.OtherAccount)
        {
			OtherAccount user = iContent as OtherAccount;
			if (user != null && user.vehicle != null)
            {
                vehicle = user.vehicle;
            }
        }

        ViewInfo(vehicle);
    }

    void ViewInfo(RALNEZO.Content.Instance.Vehicle vehicle)
    {
        if (vehicle != null && vehicle.stock.flyweight != null)
        {
            RALNEZO.Content.Flyweight.Vehicle vFly = vehicle.stock.flyweight;
            SetText(vehicleName, vFly.Name);

			RALNEZO.Content.Flyweight.VehicleUpgrade vUpgrade = vFly.UpgradeFly;
			// The upgrade level entry is chosen by the full stored level, not by the value modulo
			// 20 shown on the label.
			RALNEZO.Content.Flyweight.VehicleUpgrade.Level vLevel = vUpgrade.Get( vehicle.stock.level );

            string skill = vLevel.skill.ToString();
			if( String.IsNullOrEmpty(skill) ) skill = "None";
		    SetText(vehicleSkill, skill);

            SetIsRiding(vehicle.stock.GID);

			// The level label counts within a grade: a stored level of 25 gives "Lv. 5", while 20
			// or 40 give 0 and show "MAX".
			int level = vehicle.stock.level % 20;
			if(level == 0) SetText(vehicleLevel, "MAX");
			else SetText(vehicleLevel, "Lv. " + level.ToString());	// 20레벨이 넘으면 다음 비행기 Grade 로 전환

			// The grade icon is chosen from the full stored level, so it changes every 20 levels
			// while the label restarts.
			SetImage(gradeIcon, Utility.GetVehicleGradeIconName(vehicle.stock.level, false));

			Status stat = vehicle.GetStatWithoutSkill(vehicle.stock.level);
            ability.Apply(stat, Status.MaxVehicleAndItemStatus());
        }
        else
        {
            SetEmpty();
        }
    }

    /// <summary>
    /// Shows the riding marker only when GID equals the GID of the vehicle the local player
    /// currently has, and hides it when the player has none.
    /// </summary>
    void SetIsRiding(long GID)
    {
        if (null == drivingOn)
        {
            return;
        }

        if (MyAccount.Inst.vehicle == null)
        {
            SetActive(drivingOn.gameObject, false);
        }
        else
        {
            if (GID == MyAccount.Inst.vehicle.stock.GID)
            {
                SetActive(drivingOn.gameObject, true);
            }
            else
            {
                SetActive(drivingOn.gameObject, false);
            }
        }
    }

    /// <summary>
    /// Clears all three labels, sets the grade sprite name to null through SetImage's empty-name
    /// case, hides the riding marker and disables the bar.
    /// </summary>
    void SetEmpty()
    {
        SetText(vehicleName, string.Empty);
        SetText(vehicleSkill, string.Empty);
        SetText(vehicleLevel, string.Empty);
        SetImage(gradeIcon, string.Empty);

        if (null != drivingOn)
        {
            SetActive(drivingOn.gameObject, false);
        }

        ability.Disable();
    }
}
}
