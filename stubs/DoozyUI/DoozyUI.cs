// Stand-in for DoozyUI: the UI element and effect hold the values the game sets.
using UnityEngine;

namespace DoozyUI
{
    public class UIElement : MonoBehaviour { }

    public class UIEffect : MonoBehaviour
    {
        public UIElement targetUIElement;
        public bool useCustomOrderInLayer;
        public bool useCustomSortingLayerName;
        public string customSortingLayerName;
        public int customOrderInLayer;
        public void RegisterToUIManager() { }
    }
}
