/*
 * A component that holds a public OK button for a guide item.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class GuideWordItem : MonoBehaviour
    {
        public Button buttonOk;

        public void OnShow()
        {
        }
    }
}
