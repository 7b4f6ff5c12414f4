/*
 * Displays a grid cell that holds either a plane or a gift box. SetData binds a GridInfo,
 * registers a refresh action on it, and subscribes to plane rotation events. Boxes wobble and get
 * a timer that calls Open. Open turns a box into its plane: it cancels the timer and tween, shows
 * the plane icon, clears the box state in MergeMgr and sends CheckBoxCount. Rotation events turn
 * and kick a plane when its id matches and MergeMgr reports it cannot shoot.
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
    public class PlanePrefab : MonoBehaviour
    {
        [SerializeField]
        private Image m_Icon;
        [SerializeField]
        private Text m_TxtLevel;
        [SerializeField]
        private Image m_ImgLevel;

        private GridInfo m_Info;
        /// <summary>
        /// True for a box created with an empty name. Opening such a box clears
        /// TimerControllMgr.FreeBox.
        /// </summary>
        private bool m_SmallBox;
        private int m_IntTimerOpen = -1;

        public GridInfo Info
        {
            get { return m_Info; }
        }

        public void SetData(GridInfo info, bool isBox, string boxName)
        {
            // Unregistering first keeps a reused prefab from holding the handler twice.
            TSingleton<EventSystem>.S.UnRegister<EventID>(EventID.UpdatePlaneRotation, UpdatePlaneRotation);
            TSingleton<EventSystem>.S.Register<EventID>(EventID.UpdatePlaneRotation, UpdatePlaneRotation);

            m_Info = info;

            // The action redraws the icon and level label from the bound GridInfo's level.
            m_Info.RegistAction(() =>
            {
                m_Icon.sprite = GetIconSprite(DataClassHandler<GameData>.data.GetPlaneHandlerByLevel(info.level).data.icon);
                m_Icon.SetNativeSize();
                m_TxtLevel.text = (m_Info.level + 1).ToString();
            });

            transform.localEulerAngles = Vector3.zero;

            string iconName = string.Empty;

            m_TxtLevel.text = (m_Info.level + 1).ToString();

            m_ImgLevel.gameObject.SetActive(!isBox);

            if (isBox)
            {
                // A null or empty boxName gives the small box with the "boxGift" icon; any other
                // name uses "boxGift2".
                m_SmallBox = string.IsNullOrEmpty(boxName);
                iconName = string.IsNullOrEmpty(boxName) ? "boxGift" : "boxGift2";
                transform.DOPunchRotation(new Vector3(0,0,10), 1f, 4, 1f).SetLoops(-1);

                // Posts a timer with 5f whose callback opens the box. The id is kept so Open can
                // cancel it.
                m_IntTimerOpen = Timer.S.Post2Scale((count) =>
                {
                    Open();

                }, 5f);
            }
            else
            {
                iconName = DataClassHandler<GameData>.data.GetPlaneHandlerByLevel(info.level).data.icon;
            }

            m_Icon.sprite = GetIconSprite(iconName);
            m_Icon.SetNativeSize();
        }

        public void Open()
        {
            AudioMgr.S.PlaySound("box_open");

            TSingleton<EventSystem>.S.Send(EventID.CheckBoxCount);

            m_ImgLevel.gameObject.SetActive(true);

            Timer.S.Cancel(m_IntTimerOpen);
            // Stops the wobble tween and resets the rotation before the plane icon replaces the
            // box.
            transform.DOKill(false);
            transform.localEulerAngles = Vector3.zero;

            string iconName = DataClassHandler<GameData>.data.GetPlaneHandlerByLevel(m_Info.level).data.icon;

            m_Icon.sprite = GetIconSprite(iconName);
            m_Icon.SetNativeSize();

            TSingleton<MergeMgr>.S.SetGridBoxState(m_Info.id, false);

            if(m_SmallBox)
            {
                TSingleton<TimerControllMgr>.S.FreeBox = false;
                m_SmallBox = false;
            }
        }

        private void UpdatePlaneRotation(int key, params object[] para)
        {
            // Only cells of the Plane build type respond to rotation events.
            if (m_Info.type != (int)BuildType.Plane)
            {
                return;
            }

            // para[0] is the target cell id and para[1] the angle, both parsed from their string
            // forms.
            int id = int.Parse(para[0].ToString());
            float angle = float.Parse(para[1].ToString());

            if(id == m_Info.id && !TSingleton<MergeMgr>.S.CanShoot(m_Info.id))
            {

                transform.DOKill(false);
                // Resets the position so the kick below starts from the cell's origin even when
                // tweens overlap.
                transform.localPosition = Vector3.zero;
                transform.DORotate(new Vector3(0 ,0, angle), 0.3f);

                // Punches the plane 10 units against its local up direction over 0.1 seconds.
                transform.DOPunchPosition(transform.up* -10f, 0.1f, 1, 1f);
            }
        }

        private Sprite GetIconSprite(string name)
        {
            Sprite sprite =  TMonoSingleton<GameplayMgr>.S.ResLoader.LoadSync(name) as Sprite;

            // When loading by name returns null, the "surprise" sprite is used instead.
            if(sprite == null)
                sprite = TMonoSingleton<GameplayMgr>.S.ResLoader.LoadSync("surprise") as Sprite;

            return sprite;
        }
    }
}
