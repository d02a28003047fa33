/*
 * Base row for a friend-style account. Open fills the name, level, last-seen text and character
 * sprite from an OtherAccount, and Init clears them and hides the row. When the account has a
 * Facebook id, a UITexture is prepared on the sprite's object and the picture is requested; the
 * matching FacebookPictureLoaded event swaps it in for the sprite. Static comparers, used as
 * UIGrid sort functions, order rows by state, last date, level and name, each falling back to the
 * next.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
	public class FriendWidget : MonoBehaviour, EventManager.IHandler
	{
		/// <summary>
		/// Null until Open is called. While it is null, OnEvent ignores picture events.
		/// </summary>
		protected IContent iContent;
		
		public UISprite characterImage;
		public UILabel accountName;
		public UILabel level;
		public UILabel lbLastDate;

		long lastDate;
		string facebookID;
		UITexture facebookPick;
		bool isPicUpdate;

		#region Monobehaviour
		void Awake()
		{
			Evaluation.ASSERT(this.characterImage);
			Evaluation.ASSERT(this.accountName);
			Evaluation.ASSERT(this.level);
			Evaluation.ASSERT(this.lbLastDate);

			FacebookPictureLoaded.Register(this);

			// Subclasses hook in here instead of overriding Awake.
			_OnAwake();
		} 

		void OnDestroy()
		{
			_OnDestroy();

			RALNEZO.FacebookPictureLoaded.Unregister(this);
			Init();
		} 
		#endregion
		protected virtual void _OnAwake()
		{
		}
		
		protected virtual void _OnDestroy()
		{
		}
		
		#region IHandler implementation
		public virtual void OnEvent (IEvent iEvent)
		{
			if (this.iContent == null) {
				return;
			}

			if (iEvent is RALNEZO.FacebookPictureLoaded) {
				RALNEZO.FacebookPictureLoaded evt = iEvent as RALNEZO.FacebookPictureLoaded;
				// Each row receives every loaded picture, so only the row whose Facebook id
				// matches uses it.
				if(evt.id.CompareTo(facebookID) != 0) {
					return;
				}

				UseFacebookImage(true);
				facebookPick.mainTexture = evt.texture;
				facebookPick.MakePixelPerfect ();
			}
		}
		#endregion

		public virtual void Init()
		{
			this.iContent = null;
			this.characterImage.spriteName = string.Empty;
			this.accountName.text = string.Empty;
			this.level.text = string.Empty;
			this.lbLastDate.text = string.Empty;

			lastDate = 0;
			SetActive(false);
		}
		
		public virtual void Open (IContent _iContent)
		{
			this.iContent = _iContent;
			// Switches back to the sprite first, so a reused row never shows the previous
			// account's picture. Before the first InitFacebookImage this does nothing.
			UseFacebookImage(false);
			RALNEZO.Content.Instance.OtherAccount account = iContent as RALNEZO.Content.Instance.OtherAccount;
			if (account != null) {
				SetActive(true);
				accountName.text = account.stock.nickName;
 
				lastDate = account.stock.lastDate;
				lbLastDate.text = Singleton<DCTime>.Inst.LastDate2String(lastDate);

				// Without a character, the sprite and level stay blank, and an empty level text
				// sorts after every level in SortByLevel.
				if (account.character == null) {
					characterImage.spriteName = string.Empty;
					this.level.text = string.Empty;
				} else {
					characterImage.spriteName = account.character.stock.flyweight.Image;
					level.text = string.Format ("Lv. {0}", account.character.stock.level);
				}

				facebookID = account.stock.facebookID;
				if(!string.IsNullOrEmpty(facebookID)) {
					InitFacebookImage();
					FacebookHelper.INST.LoadPicture(facebookID);
				}
			}
		}
		
		/// <summary>
		/// The now parameter is not read here; FriendNode passes it on to CanISendMitron.
		/// </summary>
		public virtual void Open (IContent _iContent, System.DateTime now)
		{
			this.iContent = _iContent;
			UseFacebookImage(false);
			RALNEZO.Content.Instance.OtherAccount account = iContent as RALNEZO.Content.Instance.OtherAccount;
			if (account != null) {
				SetActive(true);
				accountName.text = account.stock.nickName;

				lastDate = account.stock.lastDate;
				lbLastDate.text = Singleton<DCTime>.Inst.LastDate2String(lastDate);

				if (account.character == null) {
					characterImage.spriteName = string.Empty;
					this.level.text = string.Empty;
				} else {
					characterImage.spriteName = account.character.stock.flyweight.Image;
					level.text = string.Format ("Lv. {0}", account.character.stock.level);
				}

				facebookID = account.stock.facebookID;
				if(!string.IsNullOrEmpty(facebookID)) {
					InitFacebookImage();
					FacebookHelper.INST.LoadPicture(facebookID);
				}
			}
		}
		
		public virtual void OnClick ()
		{
			RALNEZO.Content.Instance.OtherAccount account = iContent as RALNEZO.Content.Instance.OtherAccount;
			if (account == null) {
				return;
			}
			
			// A click opens the account's info viewer by GID. Rows without an account ignore the
			// click.
			UserInfoViewer.Create (account.stock.GID);
		}
		
		public virtual void SetActive(bool active)
		{
			this.gameObject.SetActive(active);
		}

		protected virtual void InitFacebookImage()
		{
			GameObject obj = characterImage.gameObject;
			// Reuses a UITexture already on the sprite's object, or adds one. It starts hidden, at
			// the sprite's depth, until the picture arrives.
			facebookPick = obj.GetComponent<UITexture>();
			if(null == facebookPick) {
				facebookPick = obj.AddComponent<UITexture>();
			}
			facebookPick.enabled = false;
			facebookPick.depth = characterImage.depth;
		}

		public virtual void UseFacebookImage(bool use)
		{
			if(null == facebookPick) {
				return;
			}
			characterImage.enabled = !use;
			facebookPick.enabled = use;
		}

		public static int SortByState (Transform a, Transform b)
		{
			FriendWidget aScript = a.GetComponent<FriendWidget> ();
			FriendWidget bScript = b.GetComponent<FriendWidget> ();

			RALNEZO.Content.Instance.OtherAccount aElement = aScript.iContent as RALNEZO.Content.Instance.OtherAccount;
			RALNEZO.Content.Instance.OtherAccount bElement = bScript.iContent as RALNEZO.Content.Instance.OtherAccount;

			// Lower state comes first. Equal states fall back to level.
			if (aElement.stock.state < bElement.stock.state) {
				return -1;
			} else if (aElement.stock.state > bElement.stock.state) {
				return 1;
			}

			return SortByLevel (a, b);
		}

		public static int SortByDate (Transform a, Transform b)
		{
			FriendWidget aScript = a.GetComponent<FriendWidget> ();
			FriendWidget bScript = b.GetComponent<FriendWidget> ();
			
			// Newer lastDate comes first.
			if (aScript.lastDate < bScript.lastDate) {
				return 1;
			} else if (aScript.lastDate > bScript.lastDate) {
				return -1;
			}
			
			return SortByLevel (a, b);
		}
		
		public static int SortByLevel (Transform a, Transform b)
		{
			FriendWidget aScript = a.GetComponent<FriendWidget> ();
			FriendWidget bScript = b.GetComponent<FriendWidget> ();
			
			// Comparing text length before the text makes "Lv. 10" rank above "Lv. 9", which a
			// plain string compare would reverse. The sign is then flipped so the highest level
			// comes first.
			int result = aScript.level.text.Length.CompareTo (bScript.level.text.Length);
			if (result == 0) {
				result = aScript.level.text.CompareTo (bScript.level.text);
			}
			
			if (result < 0) {
				return 1;
			} else if (0 < result) {
				return -1;
			}
			
			return SortByName (a, b);
		}
		
		public static int SortByName (Transform a, Transform b)
		{
			FriendWidget aScript = a.GetComponent<FriendWidget> ();
			FriendWidget bScript = b.GetComponent<FriendWidget> ();
			
			// Last fallback: names in ascending string order.
			return aScript.accountName.text.CompareTo (bScript.accountName.text);
		}
	}
}
