/*
 * A single part entry in the parts inventory list, wrapping a draggable widget and an optional
 * highlight sprite. Clicking a filled entry broadcasts PartsSelectOn with its content, which the
 * equipment slots use to highlight matching slots, while clicking an empty entry broadcasts
 * PartsSelectOff. SortByParts is a comparer that orders entries by part type and then by stat.
 */
namespace RALNEZO
{
    using UnityEngine;

    public class GaragePartsWidget : MonoBehaviour
    {
        /// <summary>
        /// Mirrors the enabled state of the selected sprite; with no sprite it reads false and
        /// writes are ignored.
        /// </summary>
        public bool IsSelect
        {
            get
            {
                if (null == selected)
                {
                    return false;
                }
                else
                {
                    return selected.enabled;
                }
            }

            set
            {
                if (null != selected)
                {
                    selected.enabled = value;
                }
            }
        }

        /// <summary>
        /// Optional highlight that IsSelect drives.
        /// </summary>
        public UISprite selected;
        /// <summary>
        /// Required; Awake asserts it and hooks its click.
        /// </summary>
        public DragWidget draggableWidget;

        private void Awake()
        {
            Evaluation.ASSERT(draggableWidget);

            // Subscribed in Awake and removed in OnDestroy.
            UIEventListener.Get(draggableWidget.gameObject).onClick += DraggbleClicked;

            IsSelect = false;
        }

        private void OnDestroy()
        {
            UIEventListener.Get(draggableWidget.gameObject).onClick -= DraggbleClicked;
            draggableWidget = null;
            selected = null;
        }

        public void Init()
        {
            draggableWidget.Init();
            IsSelect = false;
        }

        /// <summary>
        /// Clears the highlight before showing the new content.
        /// </summary>
        public void Set(IContent iContent)
        {
            Init();
            draggableWidget.Open(iContent);        
        }

        public void DraggbleClicked(GameObject go)
        {
            if (null != draggableWidget.IContent)
            {
                GarageButtonEvent evt = GarageButtonEvent.Instance();
                evt.action = Define.GarageAction.PartsSelectOn;
                evt.iConent = draggableWidget.IContent;
                evt.Execute();
            }
        }

        /// <summary>
        /// Only empty entries react here; a filled entry is handled by the draggable's click.
        /// </summary>
        void OnClick()
        {
            if (null == draggableWidget.IContent)
            {
                GarageButtonEvent evt = GarageButtonEvent.Instance();
                evt.action = Define.GarageAction.PartsSelectOff;
                evt.iConent = null;
                evt.Execute();

                return;
            }
        }

        /// <summary>
        /// Entries with no item flyweight sort after those with one, and two such entries are
        /// equal; otherwise SortByItemFly decides.
        /// </summary>
        public static int SortByParts(Transform a, Transform b)
        {
            GaragePartsWidget aWidget = a.GetComponent<GaragePartsWidget>();
            GaragePartsWidget bWidget = b.GetComponent<GaragePartsWidget>();

            Evaluation.ASSERT(aWidget.draggableWidget);
            Evaluation.ASSERT(bWidget.draggableWidget);

            Content.Flyweight.Item aItemFly = Content.Instance.Item.GetFlyweight(aWidget.draggableWidget.IContent);
            Content.Flyweight.Item bItemFly = Content.Instance.Item.GetFlyweight(bWidget.draggableWidget.IContent);

            if (null == aItemFly)
            {
                if (null == bItemFly)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                if (null == bItemFly)
                {
                    return -1;
                }
                else
                {
                    return SortByItemFly(aItemFly, bItemFly);
                }
            }
        }

        /// <summary>
        /// Orders by the type enum first, then ascending by the stat matching the type: two Speed
        /// parts with speedAbstract 5 and 8 return -1, so 5 comes first. Types other than the four
        /// stat types compare equal within their type.
        /// </summary>
        public static int SortByItemFly(Content.Flyweight.Item aItemFly, Content.Flyweight.Item bItemFly)
        {
            if (aItemFly.type < bItemFly.type)
            {
                return -1;
            }
            else if (aItemFly.type > bItemFly.type)
            {
                return 1;
            }
            else
            {
                Content.Flyweight.Item.Type type = aItemFly.type;
                int aStat = 0;
                int bStat = 0;

                switch (type)
                {
                    case Content.Flyweight.Item.Type.Speed:
                        aStat = aItemFly.Stat.speedAbstract;
                        bStat = bItemFly.Stat.speedAbstract;
                        break;

                    case Content.Flyweight.Item.Type.Accel:
                        aStat = aItemFly.Stat.accelAbstract;
                        bStat = bItemFly.Stat.accelAbstract;
                        break;

                    case Content.Flyweight.Item.Type.Crash:
                        aStat = aItemFly.Stat.crashAbstract;
                        bStat = bItemFly.Stat.crashAbstract;
                        break;

                    case Content.Flyweight.Item.Type.Boost:
                        aStat = aItemFly.Stat.boostAbstract;
                        bStat = bItemFly.Stat.boostAbstract;
                        break;
                }

                if (aStat < bStat)
                {
                    return -1;
                }
                else if (aStat > bStat)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }
    }
}
