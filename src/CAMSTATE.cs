namespace RALNEZO
{
	/// <summary>
	/// State of the cinematic director's camera: Photograph while it frames a shot.
	/// </summary>
	public enum CAMSTATE
	{
		None,
		Photograph,
	}
}
