/*
 * Spawns pooled reward pickups (diamonds and coins) under the gameplay root and credits the reward
 * to GameData. It also turns TimerControllMgr's one-shot flags for the flying gift and the free
 * diamond into actual rewards when a caller passes a position. The fly-target properties only
 * store positions for other code to read.
 */
using Qarth;
using UnityEngine;
namespace SydaTia.Game
{
    [TMonoSingleton("[Game]/SpawnMgr")]
    public class SpawnMgr : TMonoSingleton<SpawnMgr>
    {
        /// <summary>
        /// Half the screen width from GameCamMgr, computed once at init.
        /// </summary>
        private float m_MaxPosX;
        private float m_MaxPosY;
        /// <summary>
        /// Set by Init and never read in the code shown here.
        /// </summary>
        private bool m_StartCreateEnermy;

        private Vector3 m_FlyCoinTarget;
        private Vector3 m_FlyPiggyTarget;
        private Vector3 m_FlyDiamondTarget;
        private Vector3 m_DiePosition;
        private Vector3 m_FlyBoxTarget;

        public Vector3 FlyBoxTarget
        {
            get { return m_FlyBoxTarget; }
            set { m_FlyBoxTarget = value; }
        }

        public Vector3 DiePosition
        {
            get { return m_DiePosition; }
            set { m_DiePosition = value; }
        }

        /// <summary>
        /// Write-only; the stored value is not read in the code shown here.
        /// </summary>
        public Vector3 FlyPiggyTarget {
            set {
                m_FlyPiggyTarget = value;
            }
        }

        public Vector3 FlyCoinTarget {
            set { m_FlyCoinTarget = value; }
            get { return m_FlyCoinTarget; }
        }
        public Vector3 FlyDiamondTarget {
            set { m_FlyDiamondTarget = value; }
            get { return m_FlyDiamondTarget; }
        }

        public override void OnSingletonInit()
        {
            base.OnSingletonInit();
            TSingleton<EventSystem>.S.Register<EventID>(EventID.UpdateGrade, UpdateGrade);
            m_MaxPosX = GameCamMgr.S.ScreenWidth / 2f;
            m_MaxPosY = GameCamMgr.S.ScreenHeight / 2f;
        }

        /// <summary>
        /// Registered for UpdateGrade but has no body, so grade changes have no effect here.
        /// </summary>
        private void UpdateGrade(int key, params object[] para) {
        }

        public void Init() {
            m_StartCreateEnermy = true;
        }


        /// <summary>
        /// Check if the gifts flie is avaliable
        /// </summary>
        /// <param name="pos"></param>
        public void FreeGiftBoxCheck(Vector3 pos) {
            // Consumes the flag before sending the event, so at most one gift is shown each time
            // TimerControllMgr re-arms it. The position travels as a single comma-separated
            // "x,y,z" string.
            if (TSingleton<TimerControllMgr>.S.FlyGiftAvailable) {
                TSingleton<TimerControllMgr>.S.FlyGiftAvailable = false;
                TSingleton<EventSystem>.S.Send<EventID>(EventID.ShowFlyGift, string.Format("{0},{1},{2}", pos.x, pos.y, pos.z));
            }
        }

        /// <summary>
        /// Check and create free diamond
        /// </summary>
        /// <param name="pos"></param>
        public void FreeDiamondCheck(Vector3 pos) {
            // Grants exactly one pickup worth one diamond, then clears the flag until the timer
            // sets it again.
            if (TSingleton<TimerControllMgr>.S.FreeDiamond) {
                CreateDiamond(pos, 1, 1);
                TSingleton<TimerControllMgr>.S.FreeDiamond = false;
            }
        }

        /// <summary>
        /// Create Diamond
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="count"></param>
        public void CreateDiamond(Vector3 pos, int count, int reward) {
            // The whole reward is credited once, no matter how many pickups are spawned. count
            // only controls the visuals, and a count of 0 credits the reward with nothing shown.
            DataClassHandler<GameData>.data.AddDiamond(reward);
            for (int i = 0; i < count; i++) {
                GameObject go = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("FlyDiamond");
                go.transform.parent = GameplayMgr.S.trsRootEntity;
                // Pickups stack upward from 1 unit above pos in 0.2 steps. For example, i = 0, 1,
                // 2 gives heights +1, +1.2 and +1.4.
                go.transform.position = pos + new Vector3(0, 0.2f * i + 1, 0);
                go.transform.eulerAngles = new Vector3(RandomHelper.Range(0, 360), RandomHelper.Range(0, 360), RandomHelper.Range(0, 360));
                // A small random horizontal offset in [-0.4, 0.4] on x and z, combined with y = 1,
                // scatters the drops when CoinDrop starts.
                float x = RandomHelper.Range(-0.4f, 0.4f);
                float z = RandomHelper.Range(-0.4f, 0.4f);
                go.GetComponent<CoinDrop>().Init(new Vector3(x, 1, z), CoinType.Gem);
            }
        }

        /// <summary>
        /// Create Coin
        /// </summary>
        /// <param name="pos"></param>
        public void CreateCoins(Vector3 pos, int count, BigInteger reward, CoinType type = CoinType.Coin) {
            // Gold is only credited for CoinType.Coin. Other types spawn pickups without adding
            // anything here.
            if (type == CoinType.Coin) {
                DataClassHandler<GameData>.data.AddGoldCount(reward);
            }
            for (int i = 0; i < count; i++) {
                GameObject go = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("CoinDrop");
                go.transform.parent = GameplayMgr.S.trsRootEntity;
                go.transform.position = pos + new Vector3(0, 0.2f * i + 1, 0);
                go.transform.eulerAngles = new Vector3(RandomHelper.Range(0, 360), RandomHelper.Range(0, 360), RandomHelper.Range(0, 360));
                float x = RandomHelper.Range(-0.4f, 0.4f);
                float z = RandomHelper.Range(-0.4f, 0.4f);
                go.GetComponent<CoinDrop>().Init(new Vector3(x, 1, z), type);
            }
        }
    }
}
