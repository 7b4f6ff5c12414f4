/*
 * Holds the tower price and power multipliers, routes UI double-taps to merges, and keeps one
 * TowerBase per grid ID. Init subscribes to the discount and strength shop handlers, so both rates
 * are recomputed whenever those values change; Init must run before the rates are read. Towers are
 * created by InitTower and later receive their GridInfo through RegistGridInfo.
 */
using HedgehogTeam.EasyTouch;
using Qarth;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using SydaTia.Game;

namespace SydaTia.Game
{
    public class TowerMgr : TSingleton<TowerMgr>
    {
        private float m_DiePositionY;
        private Dictionary<int, TowerBase> m_DicTower = new Dictionary<int, TowerBase>();
        private UpgradeHandler m_TowerPriceHandler;
        private UpgradeHandler m_TowerPowerHandler;
        //power and price
        private float m_PriceRate = 0;
        private float m_PowerRate;
        public float PriceRate { get { return m_PriceRate; } }
        public float PowerRate { get { return m_PowerRate; } }

        public float DiePositionY { set { m_DiePositionY = value; } get { return m_DiePositionY; } }

        public void Init() {
            EasyTouch.On_DoubleTap += OnDoubleTap;
            m_TowerPriceHandler = DataClassHandler<GameData>.data.GetShopHandlerByKey(ShopSpecialType.discount.GetEnumName());
            m_TowerPowerHandler = DataClassHandler<GameData>.data.GetShopHandlerByKey(ShopSpecialType.strengh.GetEnumName());
            m_TowerPriceHandler.On_ActionUpdateValue += UpdatePrice;
            m_TowerPowerHandler.On_ActionUpdateValue += UpdatePower;
            // Computes both rates once at start, because the handlers only call back on later
            // changes.
            UpdatePrice();
            UpdatePower();
        }

        private void OnDoubleTap(Gesture ges) {
            // Acts only when the tap lands on UI. It raycasts every UI element under the point and
            // merges the first one that carries a GridItem.
            if (ges.isOverGui || ges.IsOverUIElement()) {
                UnityEngine.EventSystems.EventSystem current = UnityEngine.EventSystems.EventSystem.current;
                PointerEventData pointerEventData = new PointerEventData(current);
                pointerEventData.position = ges.position;
                List<RaycastResult> list = new List<RaycastResult>();
                current.RaycastAll(pointerEventData, list);
                for (int i = 0; i < list.Count; i++) {
                    if (list[i].gameObject.GetComponent<GridItem>()) {
                        TSingleton<MergeMgr>.S.DoubleTapMerge(list[i].gameObject.GetComponent<GridItem>());
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Update Price Rate
        /// </summary>
        private void UpdatePrice() {
            // The discount handler's value lowers the price. For example, a value of 0.2 gives a
            // rate of 0.8, and listeners are told to refresh their prices.
            m_PriceRate = 1 - m_TowerPriceHandler.Value;
            TSingleton<Qarth.EventSystem>.S.Send(EventID.ForceUpdatePrice);
        }

        /// <summary>
        /// Update Power Rate
        /// </summary>
        private void UpdatePower() {
            // The strength value raises power; for example, 0.2 gives a rate of 1.2. No event is
            // sent, so readers pick up the new value on their next read.
            m_PowerRate = 1 + m_TowerPowerHandler.Value;
        }

        /// <summary>
        /// Init the tower with gridid
        /// </summary>
        /// <param name="id"></param>
        public void InitTower(int id, Vector3 pos) {
            GameObject go = new GameObject("tower");
            TowerBase tower = go.AddMissingComponent<TowerBase>();
            go.transform.parent = GameplayMgr.S.trsRootEntity;
            go.transform.position = pos;
            // Each new tower overwrites this value, so it holds the y position of the last tower
            // created.
            m_DiePositionY = pos.y;
            // Dictionary.Add throws on a duplicate key, so each grid ID can be initialised only
            // once.
            m_DicTower.Add(id, tower);
        }

        /// <summary>
        /// Regist GridInfo
        /// </summary>
        /// <param name="gridId"></param>
        /// <param name="type"></param>
        /// <param name="info"></param>
        public void RegistGridInfo(int gridId, GridType type, GridInfo info) {
            // Grid info only reaches a tower when one exists for that ID and the grid is a Shoot
            // grid. Anything else is ignored.
            if (m_DicTower.ContainsKey(gridId) && type == GridType.Shoot) {
                m_DicTower[gridId].SetInfo(info);
            }
        }
    }
}
