/*
 * Exposes the saved GameData as static balances and guarded add methods. Coins, diamonds and piggy
 * coins each take a signed delta and refuse a spend that would leave a negative balance. Each
 * change is announced with a flag that is true only for gains.
 */
using Qarth;

namespace SydaTia.Game
{
    public class PlayerInfoMgr : DataClassHandler<GameData>
    {
        public static EventSystem itemEventSystem = new EventSystem();
        public static DataDirtyRecorder dataDirtyRecorder = new DataDirtyRecorder();

        public static BigInteger playerCoins
        {
            get { return m_Data.GetCoins(); }
        }

        public static int playerDiamond
        {
            get { return m_Data.diamonds; }
        }

        public static BigInteger playerPiggyCoins
        {
            get { return m_Data.GetPiggyCoins(); }
        }

        /// <summary>
        /// Loads saved data and turns on auto-save when the handler is constructed.
        /// </summary>
        public PlayerInfoMgr()
        {

            Load();
            EnableAutoSave();
        }

        /// <summary>
        /// With 100 coins, -150 returns false and changes nothing, while -40 plays the buy sound
        /// and leaves 60; a count of zero plays the coin sound and sends false.
        /// </summary>
        public static bool AddCoins(BigInteger count)
        {
            if (count < 0)
            {
                if (playerCoins + count < 0)
                {
                    return false;
                }
                TMonoSingleton<AudioMgr>.S.PlaySound("buy");
                m_Data.AddGoldCount(count);
            }
            else
            {
                TMonoSingleton<AudioMgr>.S.PlaySound("coin_1");
                m_Data.AddGoldCount(count);
            }
            TSingleton<EventSystem>.S.Send(EventID.OnCoinsAdd, count > 0);
            return true;
        }

        /// <summary>
        /// Same rule as AddCoins but with no sound; 5 diamonds and a count of -5 leave 0 and
        /// succeed.
        /// </summary>
        public static bool AddDiamond(int count)
        {
            if (count < 0)
            {
                if (playerDiamond + count < 0)
                {
                    return false;
                }
                m_Data.AddDiamond(count);
            }
            else
            {
                m_Data.AddDiamond(count);
            }
            TSingleton<EventSystem>.S.Send(EventID.OnDiamondAdd, count > 0);
            return true;
        }

        /// <summary>
        /// Same guard for piggy coins, also silent.
        /// </summary>
        public static bool AddPiggyCoins(BigInteger count)
        {
            if (count < 0)
            {
                if (playerPiggyCoins + count < 0)
                {
                    return false;
                }
                m_Data.AddPiggyCoins(count);
            }
            else
            {
                m_Data.AddPiggyCoins(count);
            }
            TSingleton<EventSystem>.S.Send(EventID.OnPiggyCoinsAdd, count > 0);
            return true;
        }
    }
}
