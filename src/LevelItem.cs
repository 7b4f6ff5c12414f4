/*
 * Shows one dot of a five-step level progress bar. Init stores the dot's index, subscribes to
 * UpdateLevelSub and draws once. Only the dot matching data.levelSub shows its circle, scaled in
 * from zero. Its label numbers levels across grades.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using Qarth;
using Log = Qarth.Log;
using SydaTia.Game;

namespace SydaTia.Game
{
    public class LevelItem : MonoBehaviour
    {
        [SerializeField]
        private Image m_ImgLevelFill;
        [SerializeField]
        private Image m_Circle;
        [SerializeField]
        private Text m_TxtLevel;

        private int m_Index;

        public void Init(int index)
        {
            m_Index = index;
            TSingleton<EventSystem>.S.Register<EventID>(EventID.UpdateLevelSub, UpdateLevelSub);
            UpdateLevelSub();
        }

        /// <summary>
        /// Dots before or after the current sub-level both hide the circle. Only the equal index
        /// animates it in over 0.3 seconds.
        /// </summary>
        private void UpdateLevelSub(int key = 0, params object[] para)
        {
            if (m_Index < DataClassHandler<GameData>.data.levelSub)
            {
                m_Circle.gameObject.SetActive(false);
            }
            else if (m_Index == DataClassHandler<GameData>.data.levelSub)
            {
                m_Circle.gameObject.SetActive(true);
                m_Circle.transform.localScale = Vector3.zero;
                m_Circle.transform.DOScale(Vector3.one, 0.3f);
            }
            else
            {
                m_Circle.gameObject.SetActive(false);
            }

            if (m_TxtLevel != null)
            {
                // The label is 1 + index + 5 × grade. For example, index 2 at grade 3 shows 18.
                m_TxtLevel.text = (1 + m_Index + 5 * DataClassHandler<GameData>.data.grade).ToString();
            }
        }
    }
}
