using System.Security;

namespace RALNEZO {
	public class Delegator {	
		/// <summary>
		/// 인포 액션 (프로세스 추가 등록용)
		/// </summary>
		/// <note>
		/// 각 씬마다 로딩될 때, 해당씬의 PanelManager I.Start를 IsLoadingComplete에 추가해 줌
		/// </note>	
		public delegate void VOID();

		/// <summary>
		/// 조건 반환 액션
		/// </summary>
		public delegate bool BOOL();

		public delegate void LoadingStep(Loading.Step step);

		public delegate int INT();

		public delegate void CSV(CSVRow row);

		/// <summary>
		/// An empty handler to use where a VOID delegate is needed.
		/// </summary>
		public static void DoNothing() {

		}

	}
}
