/*
 * Keeps a rolling list of up to four box prices in saved game data and pays out their sum as coins
 * on demand. Each price is the current merge damage times a rate that cycles through m_BoxRate.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    public class BoxPriceMgr : TSingleton<BoxPriceMgr>
    {
        /// <summary>
        /// Rates cycle by reward count: the first box uses 180, and the ninth wraps back to 180.
        /// </summary>
        private int[] m_BoxRate = {180, 100, 140, 120, 80, 150, 200, 160};
        private int m_RewardCount;

        private GameData m_Data;

        public override void OnSingletonInit()
        {
	        base.OnSingletonInit();
	        m_Data = DataClassHandler<GameData>.data;
        }

        public void AddBox()
        {
	        BigInteger baseDmg = TSingleton<MergeMgr>.S.GetDmg();
	        BigInteger boxPrice = baseDmg * m_BoxRate[m_RewardCount % m_BoxRate.Length];
            
	        // Once four prices are stored, the oldest is dropped, so adding a fifth keeps the
	        // newest four.
	        if (m_Data.lstBoxPrice.Count >= 4)
	        {
		        m_Data.lstBoxPrice.RemoveAt(0);
	        }
	        
	        m_Data.lstBoxPrice.Add(boxPrice.ToString());
	        DataClassHandler<GameData>.Save(false);
	        
	        TSingleton<EventSystem>.S.Send(EventID.UpdateBoxCount);
	        // The counter lives only in memory, so the rate cycle starts again at 180 in each
	        // session.
	        m_RewardCount++;
        }

        public void GetAllReward(int rate)
        {
	        BigInteger allReward = new BigInteger(0);
	        for (int i = 0; i < m_Data.lstBoxPrice.Count; i++)
	        {
		        // Prices are stored as strings and parsed back into big integers here before
		        // summing.
		        allReward += new BigInteger(m_Data.lstBoxPrice[i]);
	        }

	        // rate multiplies the whole sum, so prices 100 and 200 with rate 3 pay 900 coins.
	        allReward *= rate;
	        PlayerInfoMgr.AddCoins(allReward);
	        m_Data.lstBoxPrice.Clear();
	        DataClassHandler<GameData>.Save(false);
	        TSingleton<EventSystem>.S.Send(EventID.UpdateBoxCount);
        }
    }
}
