using UnityEngine;
namespace RALNEZO
{
	/// <summary>
	/// One helper row: shows another player's character, level, skills and friend points, and
	/// whether they can be picked.
	/// </summary>
	public class HelperNode : MonoBehaviour
	{
		/** 캐릭터 아이콘 */
		public UISprite charIcon;

		/** 레벨 Text */
		public UILabel levelLB;

		/** 이름 Text */
		public UILabel nameLB;

		/** 기술 설명 Text */
		public UILabel skillDesc;

		/** 친구 포인트 */
		public UILabel friendPoint;

		/** 선택 여부 체크 */
		public GameObject checkBox;

		/** 친구 표시 */
		public GameObject friendMark;

		/** 모르는 사람 표시 */
		public GameObject strangerMark;

		/** 내정보 */
		private Content.Instance.OtherAccount account;

		private bool isHelp;

		UIWidget widget;
		
		/** 내정보 getter */
		public Content.Instance.OtherAccount Account { get { return account; } }

		/** 도움요청 가능여부 */
		public bool IsHelp { get { return isHelp; } }

		void Awake()
		{
			Evaluation.ASSERT(charIcon);
			Evaluation.ASSERT(levelLB);
			Evaluation.ASSERT(nameLB);
			Evaluation.ASSERT(skillDesc);
			Evaluation.ASSERT(friendPoint);
			Evaluation.ASSERT(checkBox);
			Evaluation.ASSERT(friendMark);
			Evaluation.ASSERT(strangerMark);

			this.widget = gameObject.GetComponent<UIWidget>();
			Evaluation.ASSERT(widget);
		}

		void OnDestroy()
		{
			account = null;
		}

		/** 초기화 */
		public void Init(bool active)
		{
			account = null;
			nameLB.text = string.Empty;
			levelLB.text = string.Empty;
			charIcon.spriteName = string.Empty;
			skillDesc.text = string.Empty;
			isHelp = false;

			strangerMark.gameObject.SetActive(false);
			friendMark.gameObject.SetActive(false);
			checkBox.gameObject.SetActive(false);

			gameObject.SetActive(active);
		}

		/** 기본정보 추가 */
		public void Open(Content.Instance.OtherAccount newAccount, System.DateTime now)
		{
			account = newAccount;

			Content.Flyweight.Character charFly = account.character.stock.flyweight;
			int charLv = account.character.stock.level;

			//캐릭터 이름 텍스트 설정해 줍니다.
			nameLB.text = account.stock.nickName;
			//캐릭터의 레벨 텍스트를 설정합니다. Lv.1 같은 형식
			levelLB.text = "Lv." + charLv.ToString();
			//캐릭터의 이미지 스프라이트로 캐릭터이미지 설정해 줍니다.
			charIcon.spriteName = charFly.Image;

			//스킬 텍스트 설정
			Content.Flyweight.CharacterUpgrade.Level fLv = charFly.UpgradeFly.Get(charLv);
			// Skill text comes from the upgrade data for the character's current level.
			skillDesc.text = fLv.skill1.ToString() + "  " + fLv.skill2.ToString();

			//친구 포인트의 상위표시를 켜줍니다.
			bool isFriend = newAccount.stock.isFriend;
			friendMark.gameObject.SetActive(isFriend);

			strangerMark.gameObject.SetActive(!isFriend);
			// Friends give 10 points and strangers 5.
			if (isFriend)
			{
				friendPoint.text = "10pt";
			}
			else
			{
				friendPoint.text = "5pt";
			}

			//상위 항목의 도움요청 여부에따라 알파값 변경
			isHelp = newAccount.CanIHelp(now);
			// Players who cannot help are drawn at half alpha and still shown.
			widget.alpha = isHelp ? 1f : 0.5f;

			//상위 항목을 표시 시켜줍니다.
			gameObject.SetActive(true);
		}

		/** 선택 여부 체크해제 */
		public void UnSelected()
		{
			// Rows that cannot help never show a check mark, so selecting them has no visible
			// effect.
			if (false == isHelp)
				return;

			checkBox.gameObject.SetActive(false);
		}

		/** 선택 여부 체크 */
		public void Selected()
		{
			if (false == isHelp)
				return;

			checkBox.gameObject.SetActive(true);
		}
	}
}
