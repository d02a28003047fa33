/*
 * Base class for one reward row that shows a target count, a gift and a get button. Open stores
 * the data, fills the gift row and shows the button only when the reward is not yet taken. The
 * button is dimmed and unclickable until the current count reaches the target. A click calls the
 * virtual TryGetReward with the target count, which subclasses override to send their request.
 * Awake hides the button and the whole row until Open and subscribes the click, and OnDestroy
 * unsubscribes it.
 */
namespace RALNEZO
{
    using RALNEZO.Content;
    using RALNEZO.Content.Flyweight;
    using UnityEngine;
    public class IFriendReward : MonoBehaviour
    {
        public UILabel		lbTargetCount;
        public GameObject	btnGetButton;
        public GameObject	itemRoot;
        public UILabel		itemName;
        public UISprite		itemIcon;
        public UILabel		itemCount;
        public GameObject	vehicleRoot;
        public UILabel		vehicleName;
        public UITexture	vehicleIcon;
        public UISprite		vehicleGradeIcon;
        public UILabel		vehicleCount;
        
        /// <summary>
        /// Filled by Open. targetCount is also what subclasses compare against the server's reply.
        /// </summary>
        public long targetCount;
        public bool rewarded;
        public Gift gift;

        /// <summary>
        /// Does nothing here. Subclasses send their server request.
        /// </summary>
        protected virtual void TryGetReward( long count ){}
        
        protected virtual void Awake(){
            Evaluation.ASSERT( lbTargetCount );
            Evaluation.ASSERT( btnGetButton );
            Evaluation.ASSERT( itemRoot );
            Evaluation.ASSERT( itemName );
            Evaluation.ASSERT( itemIcon );
            Evaluation.ASSERT( vehicleRoot );
            Evaluation.ASSERT( vehicleName );
            Evaluation.ASSERT( vehicleIcon );
			
            // The row and its button stay hidden until Open supplies data.
            btnGetButton.SetActive( false );
            UIEventListener.Get( btnGetButton ).onClick += this.OnClick;
            gameObject.SetActive( false );
        }
        protected virtual void OnEnable(){
            Dev.Log.Normal( string.Empty );
        }
        protected virtual void OnDisable(){
            Dev.Log.Normal( string.Empty );
        }
        protected virtual void OnDestroy(){
            // Skips unsubscribing when the button reference is missing.
            if( null != btnGetButton ){
                UIEventListener.Get( btnGetButton ).onClick -= this.OnClick;
            }
        }
        public virtual void Open( long _targetCount, long _curCount, bool _rewarded, Gift _gift ){
            targetCount = _targetCount;
            rewarded    = _rewarded;
            gift        = _gift;
            
            lbTargetCount.text = targetCount.ToString();
            SetGiftInfo( gift );
            // A reward already taken hides the button, and no count check is made.
            if( rewarded ){
                btnGetButton.SetActive( false );
            }
            else{
                btnGetButton.SetActive( true );
                UpdateButton( _curCount );
            }
            gameObject.SetActive( true );
        }
        public void OnClick( GameObject go ){
            TryGetReward( targetCount );
        }

        private void UpdateButton( long curCount ){
            // With target 5 and current 5 the button is white and its collider is enabled. With
            // current 3 it is grey (100/255) and the collider is off, so clicks cannot reach it.
            bool isFinished = ( targetCount <= curCount );
            UISprite sprite = btnGetButton.GetComponent<UISprite>();
            if( null != sprite ){
                sprite.color = isFinished ? Color.white : new Color(100.0f/255.0f,100.0f/255.0f,100.0f/255.0f, 1.0f );
            }
            BoxCollider collider = btnGetButton.GetComponent<BoxCollider>();
            if( null != collider ){
                collider.enabled = isFinished;
            }
        }
        
        private void SetGiftInfo( Gift gift ){
            // Both rows are hidden first and only the row matching the gift is shown. A failed
            // pool lookup returns early and leaves both hidden.
            itemRoot.gameObject.SetActive( false );
            vehicleRoot.gameObject.SetActive( false );
			
            switch( gift.content ){
            case Define.Contents.Vehicle:
            {
                Vehicle vehicle;
                if( !Vehicle.POOL.Get( gift.id, out vehicle ) )
                    return;
                vehicleRoot.gameObject.SetActive( true );
                vehicleName.text = vehicle.Name;
                Utility.VehicleIconAssetLoadAsync( vehicle.ID, vehicleIcon, Color.white, null );
                if( null != vehicleGradeIcon ){
                    vehicleGradeIcon.spriteName = Utility.GetVehicleGradeIconName(gift.value, true);
                }
                if( null != vehicleCount ){
                    // Vehicles always show a count of one. gift.value picks the grade icon
                    // instead.
                    vehicleCount.text = "X " + 1;
                }
                break;
            }
            case Define.Contents.Item:
            {
                Item item;
                if( !Item.POOL.Get( gift.id, out item ) )
                    return;
                itemRoot.gameObject.SetActive( true );
                itemName.text = item.Name;
                if( null != itemCount ){
                    // For items, gift.value is the quantity, shown with thousands formatting.
                    itemCount.text = "X " + gift.value.Thousand();
                }
                itemIcon.spriteName = item.ID;
                break;
            }
            case Define.Contents.Stamina:
                // Stamina, Cash and Mito use the item row with a fixed name and icon. Their amount
                // is shown without the "X " prefix.
                itemRoot.gameObject.SetActive( true );
                itemName.text = "Ruby";
                itemIcon.spriteName = "03BigIcon_Life";
                if( itemCount != null ){
                    itemCount.text = gift.value.Thousand();
                }
                break;
			
            case Define.Contents.Cash:
                itemRoot.gameObject.SetActive( true );
                itemName.text = "Cash";
                itemIcon.spriteName = "01BigIcon_Cash";
                if( itemCount != null ){
                    itemCount.text = gift.value.Thousand();
                }
                break;
            case Define.Contents.Mito:
                itemRoot.gameObject.SetActive( true );
                itemName.text = "Mito";
                itemIcon.spriteName = "02BigIcon_Mito";
                if( itemCount != null ){
                    itemCount.text = gift.value.Thousand();
                }
                break;
            default:
                // Unknown content writes the gift id into itemName, but both rows stay hidden.
                itemName.text = gift.id;
                break;
            }
        }
    }
}
