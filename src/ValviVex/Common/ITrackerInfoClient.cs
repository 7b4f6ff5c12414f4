/*
 * Interface that reports an ad's eCPM, network id, ad unit ids and ad type.
 */
namespace ValviVex.Common
{
	public interface ITrackerInfoClient
	{
		float GeteCPM();
		int GetNetworkId();
		string GetLineitemAdUnitId();
		string GetAdUnitId();
		int GetAdType();
	}
}
