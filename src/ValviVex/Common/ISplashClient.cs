using UnityEngine;
using ValviVex.Api;

namespace ValviVex.Common
{
	/// <summary>
	/// Splash ad client.
	/// </summary>
	public interface ISplashClient
	{        
		/// <summary>
		/// Present the splash ad to the user with a specific orientation.
		/// </summary>
		/// <param name="orientation">Orientation.</param>
		void Show(SplashOrientation orientation);
	}
}
