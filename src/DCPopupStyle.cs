/*
 * Base popup content style. It holds optional widget references that subclasses fill from a
 * DCPopup.Optionable through SetOption, and it exposes the typed input through Get. The setters
 * skip null labels, sprites and textures, so a prefab can leave unused fields empty. The vehicle
 * image setter builds a tinted vehicle icon and an optional decal icon, both loaded
 * asynchronously.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO {
	public class DCPopupStyle : MonoBehaviour {

		virtual public Define.Contents Content { get { return Define.Contents.Normal; } }

		public UILabel nameLabel = null;
		public UISprite spriteImage = null;
		public UITexture uiImage = null;
		public UITexture textureImage = null;
		public UITexture decalTex = null;
		public bool useCash = false;
		public DCPrice cashPrice = null;
		public DCPrice mitoPrice = null;
		public UILabel descLabel = null;
		public UILabel inputText = null;
		
		/// <summary>
		/// Returns an empty string when the style has no input label.
		/// </summary>
		virtual public string Get { get { 
				if (null == inputText) { return string.Empty; }
				return inputText.text;
			} 
		}

		virtual public void SetOption(DCPopup.Optionable option) {
			this.useCash = option.useCash;
		}

		/// <summary>
		/// Toggles the target's parent object rather than the target itself; does nothing for a
		/// null target.
		/// </summary>
		protected void SetActiveParent(Transform target, bool active) {
			if (null == target) { return; }
			var parent = target.parent;
			parent.gameObject.SetActive(active);
		}

		public void SetActive(bool active) {
			gameObject.SetActive(active);
		}
		
		virtual protected void SetText(UILabel label, string text) {
			if (null == label) { return; }
			label.text = text;
		}

		virtual protected void SetImage(UISprite sprite, string spriteName) {
			if (null == sprite) {return;}
			sprite.spriteName = spriteName;
		}

		/// <summary>
		/// For a vehicle instance, the icon is tinted with the paint part's colour, or white if
		/// there is no paint part, and an add-decal part switches on decalTex and loads its icon.
		/// For a vehicle flyweight the tint stays white. For any other content the vehicle ID stays
		/// empty.
		/// </summary>
		virtual protected void SetImage(UITexture texture, IContent content) {
			string vehicleID = string.Empty;
			Color hue = Color.white;
			if (content is RALNEZO.Content.Instance.Vehicle){
				RALNEZO.Content.Instance.Vehicle vh = content as RALNEZO.Content.Instance.Vehicle;
				RALNEZO.Content.Instance.Item paint = vh.GetParts(RALNEZO.Content.Flyweight.ItemAttrib.Prefix.Paint);
				hue = (paint != null) ? Utility.StringColorToColor(paint.stock.optionVal) : Color.white;
				vehicleID = vh.stock.flyweight.ID;

				RALNEZO.Content.Instance.Item IAdecal = vh.GetParts(RALNEZO.Content.Flyweight.ItemAttrib.Prefix.AddDecal);
				if(IAdecal != null) {
					decalTex.gameObject.SetActive(true);
					string ia_decal_tex = RALNEZO.Content.Flyweight.ItemAttrib.Decal.POOL.Get(IAdecal.stock.ID).ItemTexture;
					Color ia_hue = Utility.StringColorToColor(IAdecal.stock.optionVal);
					Utility.DecalIconAssetLoadAsync (vehicleID, ia_decal_tex, decalTex, ia_hue);
				}
			} else if(content is RALNEZO.Content.Flyweight.Vehicle) {
				RALNEZO.Content.Flyweight.Vehicle flyweight = content as RALNEZO.Content.Flyweight.Vehicle;
				vehicleID = flyweight.ID;
			}
			Utility.VehicleIconAssetLoadAsync(vehicleID, texture, hue);
		}

		virtual protected void SetImage(UITexture texture, Texture2D texture2d) {
			if (null == texture) { return; }
			texture.mainTexture = texture2d;
		}
	}
}
