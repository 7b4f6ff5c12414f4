using UnityEngine;
using UnityEngine.SceneManagement;
using Qarth;

namespace SydaTia.Game
{
	/// <summary>
	/// Holds only a private flag and does nothing else.
	/// </summary>
	public class GameplayRoot : MonoBehaviour
	{
		bool m_IsGame;
	}
}
