/*
 * Character popup style that accepts a character flyweight or instance. It shows the character's
 * name and picks the visible price widget from the free and cash options.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO {
public class PopupCharacter : DCPopupStyle { 
		public override Define.Contents Content { get { return Define.Contents.Character; } }

		public bool isFree = false;

		override public void SetOption(DCPopup.Optionable option) {
				base.SetOption(option);

				RALNEZO.Content.Flyweight.Character flyweight = option.iContent as RALNEZO.Content.Flyweight.Character;
				isFree = option.isFree;

				// An instance is reduced to its stock flyweight. Content of any other type fails
				// the assert.
				if(flyweight == null) {
					RALNEZO.Content.Instance.Character character = option.iContent as RALNEZO.Content.Instance.Character;
					Evaluation.ASSERT(character);
					flyweight = character.stock.flyweight;
				}
				
				FlyweightHandling (flyweight);
		}

		public void FlyweightHandling(RALNEZO.Content.Flyweight.Character flyweight) {
				
				SetText (nameLabel, flyweight.Name);
				
				// A free character hides both price widgets; otherwise useCash decides which one
				// is visible.
				if (!isFree) {
						if (useCash) {
								mitoPrice.SetActive (false);
								cashPrice.SetActive (true);
								cashPrice.SetPrice (flyweight.PriceCash);
						} else {
								mitoPrice.SetActive (true);
								cashPrice.SetActive (false);
								mitoPrice.SetPrice (flyweight.PriceCash);
						}
				} else {
						cashPrice.SetActive(false);
						mitoPrice.SetActive(false);
				}				
		}		
	}
}
