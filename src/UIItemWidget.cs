/*
 * Fills a reward display from a Gift. Open first hides both the item and vehicle sections. It then
 * picks a section by the gift's content kind and fills in a name and a sprite. Vehicles and items
 * are looked up by id in their POOLs; the other listed kinds use the gift's value and fixed sprite
 * names. Each reference is null-checked, so any part can be left unassigned.
 */
using UnityEngine;

namespace RALNEZO {
    public class UIItemWidget : MonoBehaviour {
        public GameObject itemRoot;
        public UILabel itemName;
        public UISprite itemIcon;
        public GameObject vehicleRoot;
        public UILabel vehicleName;
        public UISprite vehicleIcon;

        private void Awake() {
        }

        public void Open(Gift item) {
            // Both roots are hidden first, so a reused widget does not keep the previous gift's
            // section.
            if (null != itemRoot) {
                itemRoot.gameObject.SetActive(false);
            }
            if (null != vehicleRoot) {
                vehicleRoot.gameObject.SetActive(false);
            }

            switch (item.content) {
                case Define.Contents.Vehicle:
                    Content.Flyweight.Vehicle vehicle;
                    // An unknown vehicle id leaves both sections hidden and the labels unchanged.
                    if (!Content.Flyweight.Vehicle.POOL.Get(item.id, out vehicle)) {
                        return;
                    }

                    if (null != vehicleRoot) {
                        vehicleRoot.gameObject.SetActive(true);
                    }
                    if (null != vehicleName) {
                        vehicleName.text = vehicle.Name;
                    }
                    if (null != vehicleIcon) {
                        // The vehicle's ID doubles as its sprite name.
                        vehicleIcon.spriteName = vehicle.ID;
                    }
                    break;
                case Define.Contents.Item:
                    Content.Flyweight.Item t;
                    // An unknown item id likewise leaves both sections hidden.
                    if (!Content.Flyweight.Item.POOL.Get(item.id, out t)) {
                        return;
                    }

                    if (null != itemRoot) {
                        itemRoot.gameObject.SetActive(true);
                    }
                    if (null != itemName) {
                        // The label is the item name, then " x", then the formatted gift value.
                        itemName.text = t.Name + " x" + item.value.Thousand();
                    }
                    if (null != itemIcon) {
                        itemIcon.spriteName = t.ID;
                    }
                    break;
                // Stamina, Cash and Mito share the item section and show only the value, each with
                // its own fixed sprite.
                case Define.Contents.Stamina:
                    if (null != itemRoot) {
                        itemRoot.gameObject.SetActive(true);
                    }
                    if (null != itemName) {
                        itemName.text = item.value.Thousand();
                    }
                    if (null != itemIcon) {
                        itemIcon.spriteName = "03BigIcon_Life";
                    }
                    break;
                case Define.Contents.Cash:
                    if (null != itemRoot) {
                        itemRoot.gameObject.SetActive(true);
                    }
                    if (null != itemName) {
                        itemName.text = item.value.Thousand();
                    }
                    if (null != itemIcon) {
                        itemIcon.spriteName = "01BigIcon_Cash";
                    }
                    break;
                case Define.Contents.Mito:
                    if (null != itemRoot) {
                        itemRoot.gameObject.SetActive(true);
                    }
                    if (null != itemName) {
                        itemName.text = item.value.Thousand();
                    }
                    if (null != itemIcon) {
                        itemIcon.spriteName = "02BigIcon_Mito";
                    }
                    break;
                // Other kinds write the raw id into the item name but leave both roots hidden and
                // the icon unchanged.
                default:
                    if (null != itemName) {
                        itemName.text = item.id;
                    }
                    break;
            }
        }
    }
}
