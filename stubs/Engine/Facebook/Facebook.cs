// Stand-in for the Facebook SDK for Unity: the Facebook namespace's HttpMethod and callback delegates.
namespace Facebook
{
	public enum HttpMethod
	{
		GET
	}

	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public delegate void FacebookDelegate(FBResult result);
}
