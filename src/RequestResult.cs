/*
 * Holds the parsed result of a Facebook app-request dialog.
 */
namespace RALNEZO
{
public class RequestResult
{
	public bool cancelled;
	public string request;
	public string[] to;
}
}
