/*
 * Runs a Google Play license check through the Android bridge and reacts to its string result by
 * setting licensed, offering the store or a retry, or quitting.
 */
using UnityEngine;
using System;
namespace RALNEZO {
	public class GoogleLicenseChecker : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake and cleared in OnDestroy, so it is null while no checker exists.
		/// </summary>
		public static GoogleLicenseChecker Inst;

		[NonSerialized]
		public bool licensed;

		private void Awake()
		{
			Inst = this;
		}

		private void OnDestroy()
		{
			Inst = null;
		}

		public void Check()
		{
			// 개발 편의상 체크를 우회할 수 있는 방법
			if( BinaryProperty.debugVars.ContainsKey("DisableLicenseCheck") ) { licensed = true; return;}

			// The shield shown here is removed at the start of OnLicenseResult. On a retry, Check
			// runs again and shows it anew.
			LoadingCon.Inst.InstantShield(true);
			RALNEZO.Android.AndroidManager.INST.CheckGoogleLicense( OnLicenseResult );
		}

		private void OnLicenseResult( string result ) {
			Dev.Log.Warning("Google License result : " + result);
			LoadingCon.Inst.InstantShield(false);
			// Only LICENSED sets licensed. RETRY can call Check again, and any unrecognised result
			// offers only quitting.
			if( "LICENSED" == result ) {
				licensed = true;
			}
			else if ( "NOT_LICENSED" == result ) {
				MessageBox.Open("DC_Mobile", "You have no License.\nPlease download from Google Play Store.", "Store", "Quit", 
				                OpenStore,  () =>
				                {
					Utility.Quit();
				}, MessageBox.Type.Message );
			}
			else if ( "RETRY" == result ) {
				MessageBox.Open("DC_Mobile", "Cannot verify license.", "Retry", "Quit",Check,
				                () => {
					Utility.Quit();
				}, MessageBox.Type.Message );
			}
			else { // error
				Dev.Log.Error("License Verification Error : " + result);
				MessageBox.Open("DC_Mobile", "Google license verification failed.\n(" + result + ")", "Quit",
				                () => {
					Utility.Quit();
				}, MessageBox.Type.Warning );
			}
		}

		public void OpenStore()
		{
			UnityEngine.Application.OpenURL(BinaryProperty.googlePlayStore);
		}
	}
}
