/*
 * Drives the nickname registration panel from network events. The panel starts hidden, appears
 * when the nickname is reported unregistered, flags a rejected name with red text and a replayed
 * scale tween, and hides on success. A click validates the nickname locally and, if it passes,
 * sends a Register event carrying both typed names.
 */
using UnityEngine;

using RALNEZO.Content.Flyweight;

namespace RALNEZO
{
	public class LoginManager : MonoBehaviour, EventManager.IHandler
	{
		public UIInput inputNickname;
		public UIInput inputFriendNickname;
		public UILabel title;

		private void Awake()
		{
			NetworkStateEvent.Register(this);

			gameObject.SetActive(false);
		}

		private void OnDestroy()
		{
			NetworkStateEvent.Unregister(this);
		}

		public void OnEvent(EventManager.IEvent iEvent)
		{
			System.Type type = iEvent.GetType();

			if (type != typeof(NetworkStateEvent))
			{
				return;
			}

			NetworkStateEvent evt = iEvent as NetworkStateEvent;
			switch (evt.action)
			{
				case Define.NetworkStateAction.NickNameIsNotRegistered:
					gameObject.SetActive(true);
					break;

				case Define.NetworkStateAction.NicknameRegisterFailed:
					title.text = "Please choice another one";
					title.color = Color.red;
					// The tween is optional; without the component only the text and colour
					// change.
					TweenScale tweenScale = title.gameObject.GetComponent<TweenScale>();
					if (null != tweenScale)
					{
						tweenScale.ResetToBeginning();
						tweenScale.PlayForward();
					}
					break;

				case Define.NetworkStateAction.NicknameRegisterSucceed:
					gameObject.SetActive(false);
					break;
			}
		}

		public void OnClick()
		{
			title.text = "Connecting to server..";
			title.color = Color.white;

			// string length check
			int byteLength = Utility.StringLength(inputNickname.label.text);
			// Checks run in order: length, bad word, special characters. The first failure shows
			// its message and returns, so no event is sent and at most one box appears.
			if (16 < byteLength)
			{
				MessageBox.Open("DC_Mobile", "Nickname is too long.", MessageBox.Type.Message);
				return;
			}

			// bad word check
			string badWord = NickFilterPool.INST.GetBadword(inputNickname.label.text);
			if (null != badWord)
			{
				MessageBox.Open("DC_Mobile", "Cannot use \"" + badWord + "\" as a nickname.", MessageBox.Type.Message);
				return;
			}

			// using special characters
			if (Utility.HasSpecialChars(inputNickname.label.text))
			{
				MessageBox.Open("DC_Mobile", "Cannot use special characters.", MessageBox.Type.Message);
				return;
			}

			NetworkStateEvent temp = NetworkStateEvent.Instance();
			temp.action = Define.NetworkStateAction.Register;
			temp.nickName = inputNickname.label.text;
			temp.friendNickname = inputFriendNickname.label.text;
			temp.Execute();
		}
	}
}
