/*
 * Interface that returns configured strings: the app id, ad unit ids looked up by name, the
 * channel, and other named values.
 */
namespace ValviVex.Common
{
	public interface IValviVexConfigUtilClient
	{
		// get app id
		string GetAppId();
		string GetAdUnitId(string name);
		string GetChannel();

		string GetString(string name);
	}
}
