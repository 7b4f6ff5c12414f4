/*
 * Stores the daily sign-in state. passDay is the GameData day number of the last claimed gift, and
 * signId counts claims. CheckPassDay opens the sign panel when today's number is past the last
 * claim. GetGift records the claim, marks the data dirty and sends GetSignReward.
 */
using System;
using QuickEngine.Extensions;
using UnityEngine;
using UnityEngine.Scripting;
using Qarth;

namespace SydaTia.Game
{
    public class SignData : DataDirtyHandler
    {

        public string firstStartTime = string.Empty;
        public int passDay = -1;
        /// <summary>
        /// Starts at -1, so the first GetGift makes it 0.
        /// </summary>
        public int signId = -1;

        public SignData()
        {

            firstStartTime = DateTime.Now.ToLongDateString();
        }

        // 进入游戏时检测
        public void CheckPassDay()
        {
            int currentDay = DataClassHandler<GameData>.data.GetPassDay();
            // 如果进入游戏的时间大于上次领奖的时间就弹窗
            if (currentDay > passDay)
            {
                UIMgr.S.OpenPanel(UIID.SignPanel);
            }
        }

        /// <summary>
        /// 是否领取了每日礼物
        /// </summary>
        public bool isGetDaily()
        {
            return DataClassHandler<GameData>.data.GetPassDay() == passDay;
        }

        public void GetGift()
        {
            int currentDay = DataClassHandler<GameData>.data.GetPassDay();
            signId++;
            passDay = currentDay;
            SetDataDirty();
            EventSystem.S.Send(EventID.GetSignReward);
        }

    }
}
