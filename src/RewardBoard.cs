/*
 * Result board revealing the first reward earned in the run. A click on the cover hides it, shows
 * the effect and advances the chain after the delay. The reward's content type selects between the
 * vehicle layout, with an async icon, and the item layout. Stamina, cash and Mito use fixed
 * sprites with a formatted count, and unknown types show the raw id.
 */
using UnityEngine;
namespace RALNEZO
{
public class RewardBoard : IResultBoard
{
	public GameObject cover;
	public GameObject effect;
	public GameObject vehicleRoot;
	public UITexture vehicleIcon;
	public UILabel vehicleName;
	public GameObject itemRoot;
	public UISprite itemIcon;
	public UILabel itemName;

	/// <summary>
	/// Starts covered, with both reward layouts and the effect hidden.
	/// </summary>
	void Start()
	{
		vehicleRoot.SetActive(false);
		itemRoot.SetActive(false);
		cover.SetActive(true);
		effect.SetActive(false);
		gameObject.SetActive(false);
	}

	public override bool IsPlayable()
	{
		// Plays only when at least one reward was recorded.
		return (0 == Singleton<GameRecord>.Inst.rewards.Count)	? false : true;
	}

	public override void Play()
	{
		if(!IsPlayable())
			PlayNextBoard();
		else
			Play(Singleton<GameRecord>.Inst.rewards[0]);
	}

	/// <summary>
	/// Shows only the first reward in the list.
	/// </summary>
	void Play(GameRecord.Reward reward)
	{
		gameObject.SetActive(true);
		// The cover has to be clicked before the board advances.
		UIEventListener.Get(cover).onClick += OnClickCover;

		switch(reward.content)
		{
			case Define.Contents.Vehicle:
			{
				RALNEZO.Content.Flyweight.Vehicle vehicle;
				// If the vehicle id is not found, the method returns before filling the layout,
				// yet clicking the cover still advances.
				if(!RALNEZO.Content.Flyweight.Vehicle.POOL.Get(reward.id, out vehicle))
					return;
				itemRoot.SetActive(false);
				vehicleRoot.SetActive(true);
				vehicleName.text = vehicle.Name;
				// The vehicle icon loads asynchronously into vehicleIcon with a white tint.
				Utility.VehicleIconAssetLoadAsync(vehicle.ID, vehicleIcon, Color.white, null);
			}
			break;

			case Define.Contents.Item:
			{
				RALNEZO.Content.Flyweight.Item item;
				if(!RALNEZO.Content.Flyweight.Item.POOL.Get(reward.id, out item))
					return;
				vehicleRoot.SetActive(false);
				itemRoot.SetActive(true);
				itemName.text = item.Name;
				// The item's ID doubles as its sprite name.
				itemIcon.spriteName = item.ID;
			}
			break;

			case Define.Contents.Stamina:
			{
				vehicleRoot.SetActive(false);
				itemRoot.SetActive(true);
				// The count is formatted by intEx.Thousand for display.
				itemName.text = intEx.Thousand(reward.count);
				itemIcon.spriteName = "03BigIcon_Life";
			}
			break;

			case Define.Contents.Cash:
			{
				vehicleRoot.SetActive(false);
				itemRoot.SetActive(true);
				itemName.text = intEx.Thousand(reward.count);
				itemIcon.spriteName = "01BigIcon_Cash";
			}
			break;

			case Define.Contents.Mito:
			{
				vehicleRoot.SetActive(false);
				itemRoot.SetActive(true);
				itemName.text = intEx.Thousand(reward.count);
				itemIcon.spriteName = "02BigIcon_Mito";
			}
			break;

			default:
			{
				vehicleRoot.SetActive(false);
				itemRoot.SetActive(true);
				// For unhandled content types the id is shown as text, with an empty sprite name.
				itemName.text = reward.id;
				itemIcon.spriteName = string.Empty;
			}
			break;
		}
	}
	
	void OnClickCover(GameObject go)
	{
		cover.SetActive(false);
		effect.SetActive(true);
		// Advances to the next board after the timer delay.
		WaitAndPlayNextBoard();
	}
}
}
