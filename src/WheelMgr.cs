/*
 * Picks a wheel reward by weight from TDWheelTable. The ranges are rebuilt on every call, so table
 * changes are picked up at once.
 */
using Qarth;
using System;
using System.Collections.Generic;
using UnityEngine;
using SydaTia.Game;

namespace SydaTia.Game
{
    public class WheelMgr : TSingleton<WheelMgr>
    {
        private Dictionary<int, List<int>> m_DicRandomWheel;

        public override void OnSingletonInit() {
            base.OnSingletonInit();
            m_DicRandomWheel = new Dictionary<int, List<int>>();

        }

        /// <summary>
        /// Each row gets the half-open range [start, start + weight), with starts taken from a
        /// running total. For example, weights 10 and 30 give [0, 10) and [10, 40). A zero weight
        /// gives an empty range that is never picked, and a duplicate ID throws on Add.
        /// </summary>
        public int GetRandomRewardId() {
            int totalRate = 0;
            m_DicRandomWheel.Clear();
            for (int i = 0; i < TDWheelTable.count; i++) {
                List<int> rateList = new List<int>();
                // Both branches add the same pair, because totalRate is still 0 for the first row.
                if (i == 0) {
                    rateList.Add(0);
                    rateList.Add(totalRate + TDWheelTable.dataList[i].weight);
                } else {
                    rateList.Add(totalRate);
                    rateList.Add(totalRate + TDWheelTable.dataList[i].weight);
                }
                totalRate += TDWheelTable.dataList[i].weight;
                m_DicRandomWheel.Add(TDWheelTable.dataList[i].id, rateList);
            }
            int random = RandomHelper.Range(0, totalRate);
            foreach (int id in m_DicRandomWheel.Keys) {
                if (random >= m_DicRandomWheel[id][0] && random < m_DicRandomWheel[id][1]) {
                    return id;
                }
            }
            // Returned when the draw falls outside every range.
            return 0;
        }
    }
}
