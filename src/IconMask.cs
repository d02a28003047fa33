/*
 * Recolours an icon through a hue-shifting shader material. Awake replaces the mask texture with a
 * copy whose pixels hold HSV values in their RGB channels, so the mask texture must be a readable
 * Texture2D. SetIcon measures the hue difference between yellow and the product colour, builds a
 * window of 30 degrees either side of yellow's hue, and passes both to a new material along with
 * the product's saturation and brightness.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO {
public class IconMask : MonoBehaviour {
	
	public Texture sourceTex;
	public Texture maskTexture;
	private UITexture maskTex;
	
	void Awake()
	{
		GetComponent<UITexture>().mainTexture = maskTexture;
		maskTex = GetComponent<UITexture>();
		Texture2D tex = maskTex.mainTexture as Texture2D;
		Texture2D newTex = new Texture2D(tex.width, tex.height, tex.format, false);
		for(int y = 0;y < newTex.height;y++)
		{
			for(int x = 0;x < newTex.width;x++)
			{
				Color originColor = tex.GetPixel(x,y);
				Color newColor = Utility.RGBtoHSV(originColor);
				newTex.SetPixel(x, y, newColor);
			}
		}
		newTex.Apply();
		maskTex.mainTexture = newTex;
	}
	
	public void SetIcon(int rgb)
	{
		Color32 yellow = Color.yellow;
		Color productColor = Utility.StringColorToColor(rgb);
		
		Color yellowHSV = Utility.RGBtoHSV(yellow);
		Color productHSV = Utility.RGBtoHSV(productColor);
		
		int standardH = Mathf.FloorToInt(yellowHSV.r * 360);
		
		int hTarget = Mathf.FloorToInt(productHSV.r * 360);
		// Degrees are wrapped into 0 to 360. For example, if yellow is at 60 and the product is at
		// 0, the shift of -60 becomes 300 and the window runs from 30 to 90.
		int hShift = hTarget - standardH;
		int begin = standardH - 30;
		int end = standardH + 30;
		if(hShift < 0) hShift += 360;
		else if(hShift > 360) hShift -= 360;
		if(begin < 0) begin += 360;
		else if(begin > 360) begin -= 360;
		if(end < 0) end += 360;
		else if(end > 360) end -= 360;
		
		// Each call creates a new material from the texture's shader.
		Material mat = new Material(maskTex.shader);
		mat.SetTexture("_RGBTex", sourceTex);
		mat.SetTexture("_Mask", maskTexture);
		mat.SetFloat("_Shift", hShift);
		// Begin and end go to the shader as fractions of the full circle, while the shift is
		// passed in degrees.
		mat.SetFloat("_Begin", begin / 360.0f);
		mat.SetFloat("_End", end / 360.0f);
		mat.SetFloat("_Sat", productHSV.g);
		mat.SetFloat("_Bright", productHSV.b);
		maskTex.material = mat;
	}
}
}
