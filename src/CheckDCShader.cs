using UnityEngine;

namespace RALNEZO
{
	/// <summary>
	/// Development check that warns about any renderer under this object whose shader name lacks
	/// the RALNEZO prefix.
	/// </summary>
	public class CheckDCShader : MonoBehaviour 
	{	
		void Start () 
		{
			gameObject.Recursive(CheckShaderName);
		}
		
		public void CheckShaderName(GameObject go){
			Renderer renderer = go.renderer;
			
			if( renderer != null ){
				Material[] mats = renderer.sharedMaterials;
				foreach( Material material in mats ){
					if( null == material || null == material.shader )
						continue;
					// The check is case-sensitive and culture-sensitive on the prefix.
					if( false == material.shader.name.StartsWith("RALNEZO") ){
						string log = string.Format("[RALNEZO][ Name : {0} ], [ Material : {1} ], [ Shader : {2} ]\n[ ParentName : {3} ]", go.name, material.name, material.shader.name, gameObject.name);
						Dev.Log.Warning(log);
					}
				}
			}
		}
	}
}
