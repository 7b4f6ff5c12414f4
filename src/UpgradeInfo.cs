/*
 * Saved level of one upgrade item. At Init it is linked to its table row and to an UpgradeHandler
 * created from that row's handler name. The handler is given the row and this object. Its Price is
 * cached as a string after Init and after each level gain, and GetPrice parses it back into a
 * BigInteger.
 */
using Qarth;
using UnityEngine.Scripting;

namespace SydaTia.Game
{
    public class UpgradeInfo : IDataClass
    {

        public int m_ItemID;
        public int m_ItemLevel = -1;
        private string m_Price;
        private TDUpgradeItem m_Data;
        private UpgradeHandler m_Handler;
        //数据处理类


        public UpgradeInfo()
        {

            // The dirty recorder is set here and again in Init, so changes are tracked whether or
            // not Init has run.
            SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
        }

        //数据初始化
        public void Init(bool newPlayer)
        {
            SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
            this.m_Data = TDUpgradeItemTable.GetData(m_ItemID);
            // An unknown id is logged and Init stops, leaving no handler and no price.
            if (m_Data == null)
            {
                Log.e("Invalid UpgradeItem:" + m_ItemID);
                return;
            }
            // A missing or negative stored level starts at 0; the field defaults to -1.
            if (m_ItemLevel < 0)
            {
                m_ItemLevel = 0;
            }

            m_Handler = GameExtensions.CreateHandler<UpgradeHandler>(m_Data.handler);
            m_Handler.SetInfo(m_Data, this);

            CalculatePrice();
        }

        public UpgradeHandler GetHandler()
        {
            return m_Handler;
        }

        public TDUpgradeItem GetData()
        {
            return m_Data;
        }

        public int GetItemID()
        {
            return m_ItemID;
        }

        public void SetItemID(int id)
        {
            m_ItemID = id;
            SetDataDirty();
        }

        /// <summary>
        /// 添加等级
        /// </summary>
        /// <param name="level"></param>
        public void AddItemLevel(int level)
        {
            // Zero or negative amounts change nothing, so this call can only raise the level.
            if (level <= 0)
            {
                return;
            }
            m_ItemLevel += level;
            // The price is computed after the level rises, so it is the next level's price.
            CalculatePrice();
            SetDataDirty();
        }

        /// <summary>
        /// 获得等级
        /// </summary>
        public int GetItemLevel()
        {
            return m_ItemLevel;
        }
        /// <summary>
        /// 增加一级的价格
        /// </summary>
        /// <returns></returns>
        public BigInteger GetPrice()
        {
            // Parsed from the cached string on each call.
            return new BigInteger(m_Price);
        }
        private void CalculatePrice()
        {
            m_Price = m_Handler.Price.ToString();
        }
    }
}
