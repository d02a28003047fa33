/*
 * Recolours an icon through a shader: Awake replaces the icon's texture with an HSV copy, and
 * Update passes the original texture plus a hue shift, a hue window, saturation and brightness
 * derived from rgb to the draw call's material.
 */
namespace RALNEZO
{
    using UnityEngine;

    public class IconColorCustomizing : MonoBehaviour
    {
        private UITexture iconTex;
        private Texture2D sourceTex;
        public int rgb;

        void Awake()
        {
            iconTex = GetComponent<UITexture>();
            sourceTex = iconTex.mainTexture as Texture2D;
            // Pixels are converted one by one with GetPixel, so the source texture must be
            // readable.
            Texture2D hsvTex = new Texture2D(sourceTex.width, sourceTex.height, sourceTex.format, false);
            for (int y = 0; y < hsvTex.height; y++)
            {
                for (int x = 0; x < hsvTex.width; x++)
                {
                    UnityEngine.Color rgb1 = sourceTex.GetPixel(x, y);
                    UnityEngine.Color hsv1 = Utility.RGBtoHSV(rgb1);
                    hsvTex.SetPixel(x, y, hsv1);
                }
            }
            hsvTex.Apply();
            iconTex.mainTexture = hsvTex;
        }

        public void Update()
        {
            if (null == iconTex || null == iconTex.drawCall)
                return;

            float fluc  = 20.0f;
            Color32 hsvOrigin = UnityEngine.Color.yellow;
            UnityEngine.Color rgbColor = Utility.StringColorToColor(rgb);
            UnityEngine.Color hsvColor = Utility.RGBtoHSV(rgbColor);

            // Hues are whole degrees; the window spans 20 degrees either side of yellow's hue.
            int origin = Mathf.FloorToInt(Utility.RGBtoHSV(hsvOrigin).r * 360.0f);
            int hue    = Mathf.FloorToInt(hsvColor.r * 360.0f);

            int shift = hue - origin;
            float begin = origin - fluc;
            float end = origin + fluc;

            // Wraps into 0 to 360: with an origin of 60 and a target hue of 30, shift is -30 and
            // becomes 330.
            if (shift < 0) shift += 360;
            else if (360 < shift) shift -= 360;

            if (begin < 0.0f) begin += 360.0f;
            else if (360.0f < begin) begin -= 360.0f;

            if (end < 0) end += 360;
            else if (360 < end) end -= 360;

            var material = iconTex.drawCall.dynamicMaterial;
            material.SetTexture("_RGBTex", sourceTex);
            material.SetFloat("_Shift", shift);
            material.SetFloat("_Begin", begin / 360.0f);
            material.SetFloat("_End", end / 360.0f);
            material.SetFloat("_Sat", hsvColor.g);
            material.SetFloat("_Bright", hsvColor.b);
        }
    }
}
