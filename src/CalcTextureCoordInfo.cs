/*
 * At Start, reads the track build-time settings and logs where the sidewalks, road edges and lane
 * lines fall in pixels across a texture of the given width; height is only printed.
 */
using UnityEngine;

namespace RALNEZO
{
    public class CalcTextureCoordInfo : MonoBehaviour {
        private TrackPref.BuildTime info;

        public int width = 512;
        public int height = 512;

    	void Start () {
            info = Pref.Inst.track.buildtime;
            printInfo();
    	}

        void printInfo()
        {
            int roadCount = info.laneCount * 2;

            float roadWidth = roadCount * info.laneWidth;
            float laneWidth = info.laneWidth;
            float sideWidth = info.sideWidth;

            float maxWidth = (roadWidth + (sideWidth * 2f));

            // Each width is scaled by its share of the full road-plus-sidewalks width over width -
            // 1 pixels and truncated. Example: laneCount 2, laneWidth 3, sideWidth 2, width 512
            // give roadCount 4, maxWidth 16, road 383, lane 95, side 63, so edges at 63 and 446.
            int maxRoadWidth = (int)((roadWidth / maxWidth) * (width - 1));
            int pixelLaneWidth = (int)((laneWidth / maxWidth) * (width - 1));
            int pixelSideWalkWidth = (int)((sideWidth / maxWidth) * (width - 1));
            int centerLine = (width - 1) / 2;
            int roadLeftBoundaryLine = pixelSideWalkWidth;
            int roadRightBoundaryLine = pixelSideWalkWidth + maxRoadWidth;

            string strL = "[RALNEZO] Lines Start Left(0) -> right(" + width + ")" + "\n";
            int linePos = roadLeftBoundaryLine;
            strL += "0 : " + linePos + "\n";
            // Lines step by the truncated lane width, so they drift from the right edge: the
            // example above logs 63, 158, 253, 348, 443.
            for (int i = 1; i <= roadCount; ++i)
            {
                linePos += pixelLaneWidth;
                strL += i + " : " + linePos + "\n";
            }

            
            string debugStrP = string.Format("[RALNEZO] TexturePixelCalculate\nTexture : {0} * {1}\nRoadCount : {2}\nMaxRoadWidth(pixel) : {3}\nRoadWidth(pixel) : {4}\nSideWalkWidth(pixel) : {5}\n",
                width, height, roadCount, maxRoadWidth, pixelLaneWidth, pixelSideWalkWidth);
            string debugStrL = string.Format("[RALNEZO] Line (Pixel Position)\nCenterLine : {0} \nRoad Left BondaryLine : {1}\nRoad Right BoundaryLine : {2}\n",
                centerLine, roadLeftBoundaryLine, roadRightBoundaryLine);

            Dev.Log.Normal(debugStrP);
            Dev.Log.Normal(debugStrL);
            Dev.Log.Normal(strL);
        }

        void OnDestroy()
        {
            info = null;
        }
    }
}
