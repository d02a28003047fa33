/*
 * Shows the build version as BinaryProperty.buildVersion, the BuildVersionCode text asset and the
 * asset bundle version, joined with dots.
 */
using UnityEngine;

namespace RALNEZO
{
	public class ShowBuildVersion : MonoBehaviour
	{
		public UILabel label;
		void Start()
		{
			Evaluation.ASSERT(label);

			TextAsset asset = Resources.Load<TextAsset>("BuildVersionCode");
			// Without a label or the asset, the object destroys itself.
			if( null == label || null == asset)
			{
				Destroy(gameObject);
				return;
			}

			label.text = BinaryProperty.buildVersion + "." + asset + "." + BinaryProperty.assetBundleVersion;
		}
	}
}
