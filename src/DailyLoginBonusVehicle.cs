/*
 * Gives the vehicle texture its own material and passes its shader three things: a hue shift from
 * green to a target colour (white here), a hue window around green, and that colour's saturation
 * and brightness. RGBtoHSV's r is read as a fraction of 360 degrees.
 */
using UnityEngine;

namespace RALNEZO {
	public class DailyLoginBonusVehicle : MonoBehaviour {
		UITexture vehicleTex = null;
		void Awake() {
			vehicleTex = GetComponent<UITexture>();
			Color origin = Color.white;
			// The copy means the shader values set below change only this texture, not others
			// sharing the material.
			Material mat = new Material(vehicleTex.material);
			vehicleTex.material = mat;

			Color factor = Utility.RGBtoHSV(origin);
			int range = 60 + 1;
			int origin_angle = 360;

			int green_angle = Mathf.FloorToInt(Utility.RGBtoHSV(Color.green).r * origin_angle);
			int color_angle = Mathf.FloorToInt(factor.r * origin_angle);
			int shift = color_angle - green_angle;
			// The window spans 61 degrees on each side of green. For example, a green hue of 120
			// gives begin 59 and end 181, sent to the shader as 59/360 and 181/360.
			int begin = green_angle-range;
			int end = green_angle+range;

			// 최소범위 조정
			if (shift < 0) {
				shift += origin_angle;
			} else if (origin_angle < shift) {
				shift -= origin_angle;
			}
			
			if (begin < 0) {
				begin += origin_angle;
			} else if (origin_angle < begin) {
				begin -= origin_angle;
			}
			if (end < 0) {
				end += origin_angle;
			} else if (origin_angle < end) {
				end -= origin_angle;
			}

			Material material = vehicleTex.material;
			material.SetTexture("_MainTex", vehicleTex.mainTexture);
			material.SetFloat("_Shift", (float)shift);
			material.SetFloat("_Begin", (float)begin / origin_angle);
			material.SetFloat("_End", (float)end / origin_angle);
			material.SetFloat("_Sat", factor.g);
			material.SetFloat("_Bright", factor.b);
		}
	}
}
