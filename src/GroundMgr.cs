/*
 * Builds and rebuilds the playable lawn: a ground prefab chosen by the saved ground level, a grid
 * of pooled grass pieces laid on its top mesh, a surprise box every fifth load, and a mower car
 * that exists only while speed-up time remains. Grass enters m_LstGrass through AddGrass and
 * leaves through RemoveGrass, and emptying that list loads the next ground. Grade, speed-up and
 * double-coin events reach the handlers registered in OnSingletonInit. Boss mode reuses the same
 * loading path but adds a one-second countdown shown on BossPanel. The round ends in success when
 * the lawn is cleared, or in failure through BossLevelFail.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Qarth;

namespace SydaTia.Game
{
    public class GroundMgr : TMonoSingleton<GroundMgr>
    {
        /// <summary>
        /// The ground instance on screen; LoadGround destroys it before instantiating the next one.
        /// </summary>
        private GameObject m_CurGround = null;
        /// <summary>
        /// Living grass pieces; LoadGround returns every entry to the pool.
        /// </summary>
        private List<GrassBase> m_LstGrass = new List<GrassBase>();
        /// <summary>
        /// Allocated in OnSingletonInit; LoadGround and LoadCar load prefabs through it
        /// synchronously, so both need the singleton initialized first.
        /// </summary>
        private ResLoader m_Loader;
        /// <summary>
        /// Non-null only from a speed-up event with time left until one with none.
        /// </summary>
        private CarBase m_LoadCar = null;
        public bool IsGroundLoaded
        {
            get { return m_IsGroundLoaded; }
        }
        public float GroundRewardRate
        {
            get { return m_GroundRewardRate; }
        }
        /// <summary>
        /// Pooled surprise box on the current ground, or null; recycled at the start of every
        /// LoadGround.
        /// </summary>
        private GameObject m_BoxPrice;

        /// <summary>
        /// Counts finished ground loads; only multiples of five get a box.
        /// </summary>
        private int m_GroundLoadCount;
        public Vector3[,] GrassPos
        {
            get { return m_GrassPos; }
        }
        /// <summary>
        /// World positions of the grass grid, indexed [column, row], rewritten on every
        /// LoadGrass(true); before the first load all entries are zero vectors.
        /// </summary>
        private Vector3[,] m_GrassPos = new Vector3[Define.GRASS_WIDTH_COUNT, Define.GRASS_HEIGHT_COUNT];
        /// <summary>
        /// Keyed by exact world position, so a lookup needs the same Vector3 that was stored, such
        /// as one read from GrassPos; a later lawn with the same positions overwrites the entries
        /// instead of adding new ones.
        /// </summary>
        private Dictionary<Vector3, GrassBase> m_DicGrassPos = new Dictionary<Vector3, GrassBase>();

        private List<CarCutTime> m_LstCarCutTime = new List<CarCutTime>();
        private bool m_IsBossMode;
        /// <summary>
        /// Timer id of the boss countdown, -1 until the first StartBossTime.
        /// </summary>
        private int m_IntTimerBoss = -1;
        private int m_BossTimeLeft;
        /// <summary>
        /// Reset only when StartBossTime gets isNew, so an extension keeps the original total for
        /// the progress ratio.
        /// </summary>
        private int m_BossTimeTotal;
        private bool m_IsGroundLoaded;
        private float m_GroundRewardRate = 1;
        /// <summary>
        /// Refreshed only when the double-coin event fires: 2 while time remains, else 1.
        /// </summary>
        private int m_RewardRate = 1;
        public int RewardRate
        {
            get
            {
                return m_RewardRate;
            }
        }

        public override void OnSingletonInit()
        {
            base.OnSingletonInit();
            m_Loader = ResLoader.Allocate("Ground");
            TSingleton<EventSystem>.S.Register(EventID.UpdateGrade, UpdateGrade);
            TSingleton<EventSystem>.S.Register(EventID.UpdateSpeedUpTime, UpdateSpeedUpTime);
            TSingleton<EventSystem>.S.Register(EventID.UpdateDoubleCoinTime, UpdateDoubleCoinTime);
        }

        private void UpdateDoubleCoinTime(int key, params object[] para)
        {
            if(DataClassHandler<GameData>.data.GetDoubleCoinLeftTime() > 0)
            {
                m_RewardRate = 2;
            }else
            {
                m_RewardRate = 1;
            }
        }

        /// <summary>
        /// Repeated events with time left do not create a second car, because LoadCar is skipped
        /// while one exists.
        /// </summary>
        private void UpdateSpeedUpTime(int key, params object[] para)
        {
            if (DataClassHandler<GameData>.data.GetSpeedUpLeftTime() > 0)
            {
                if(m_LoadCar == null)
                {
                    LoadCar();
                }
            }
            else
            {
                if (m_LoadCar)
                {
                    Destroy(m_LoadCar.gameObject);
                    m_LoadCar = null;
                }
            }
        }

        private void UpdateGrade(int key, params object[] para)
        {
            // A grade change rebuilds the ground so the grass type and hp of the new grade's row
            // apply.
            LoadGround(true);
        }

        private void Update()
        {
            for (int i = 0; i < m_LstCarCutTime.Count; i++)
            {
                m_LstCarCutTime[i].Update(Time.deltaTime);
            }
        }

        /// <summary>
        /// IsGroundLoaded stays false from the first line until the rise tween completes, so
        /// callers can poll it.
        /// </summary>
        public void LoadGround(bool firstInit = false)
        {
            m_IsGroundLoaded = false;
            if (m_BoxPrice != null)
            {
                TMonoSingleton<GameObjectPoolMgr>.S.Recycle(m_BoxPrice);
                m_BoxPrice = null;
            }
            // The car drops its grass references before those pieces go back to the pool.
            if (m_LoadCar)
            {
                m_LoadCar.ClearGrassLst();
            }
            // Walks from the end so the loop stays in bounds if recycling a timer takes it out of
            // the list.
            for (int i = m_LstCarCutTime.Count - 1; i >= 0; i--)
            {
                m_LstCarCutTime[i].Recycle2Cache();
            }
            if (m_LstGrass.Count > 0)
            {
                for (int i = 0; i < m_LstGrass.Count; i++)
                {
                    TMonoSingleton<GameObjectPoolMgr>.S.Recycle(m_LstGrass[i].gameObject);
                }
                m_LstGrass.Clear();
            }
            if (m_CurGround)
            {
                Destroy(m_CurGround);
            }

            // Reward rate and prefab name come from the same TDGroundUpTable row for groundLevel.
            m_GroundRewardRate = TDGroundUpTable.GetData(DataClassHandler<GameData>.data.groundLevel).moneyRate;
            GameObject ground = m_Loader.LoadSync(TDGroundUpTable.GetData(DataClassHandler<GameData>.data.groundLevel).groundName) as GameObject;

            m_CurGround = GameObject.Instantiate<GameObject>(ground);

            m_CurGround.transform.parent = GameplayMgr.S.trsRootEntity;
            // Turned 45 degrees about Y, scaled 1.5 and placed at -5, which is 3.5 below the -1.5
            // the tween ends at.
            m_CurGround.transform.localEulerAngles = new Vector3(0, 45, 0);
            
            m_CurGround.transform.localPosition = new Vector3(0, -5f, 0);
            m_CurGround.transform.localScale = Vector3.one * 1.5f;

            
            // Positions stored by LoadGrass are world positions taken now, with the ground still
            // at its lowered start height.
            LoadGrass(true);

            // Only after the 0.6 s rise does the box get a chance to appear and IsGroundLoaded
            // turn true.
            m_CurGround.transform.DOLocalMoveY(-1.5f, 0.6f).OnComplete(() =>
            {
                LoadBoxPrice();
                m_IsGroundLoaded = true;
            });
        }

        private void LoadBoxPrice()
        {
            Vector3 size = m_CurGround.GetComponent<GroundBase>().topMesh.sharedMesh.bounds.size;
            m_GroundLoadCount++;
            if (m_GroundLoadCount % 5 == 0)
            {
                m_BoxPrice = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("BoxSurprise");
                m_BoxPrice.transform.parent = m_CurGround.transform;
                m_BoxPrice.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                m_BoxPrice.transform.localEulerAngles = new Vector3(0, RandomHelper.Range(0, 180), 0);
                // Random spot kept 0.4 in from each edge of the top mesh at local height 1.22; a
                // mesh 10 wide gives x between -4.6 and 4.6.
                Vector3 pos = new Vector3(RandomHelper.Range(-size.x / 2 + 0.4f, size.x / 2 - 0.4f), 1.22f, RandomHelper.Range(-size.z / 2 + 0.4f, size.z / 2 - 0.4f));
                // Starts 10 units above the spot and drops onto it over one second.
                m_BoxPrice.transform.localPosition = pos + new Vector3(0, 10, 0);
                m_BoxPrice.transform.DOLocalMove(pos, 1.0f);
                m_BoxPrice.GetComponent<BoxPirceBase>().Init();
            }
        }

        /// <summary>
        /// Every piece comes from the pool named by the current grade's TDLevelSubUp row and starts
        /// with that row's grassHp.
        /// </summary>
        private void LoadGrass(bool firstInit = false)
        {
            TDLevelSubUp levelUp = TDLevelSubUpTable.GetData(DataClassHandler<GameData>.data.grade);
            Vector3 size = m_CurGround.GetComponent<GroundBase>().topMesh.sharedMesh.bounds.size;
            // Cell size comes from the width alone and is reused for depth; a top 10.8 wide with
            // 10 columns gives cells of 1.0 and a first center at x = -5.4 + 0.5 + 0.4 = -4.5.
            float oneSize = (size.x - 0.8f) / Define.GRASS_WIDTH_COUNT;
            Vector3 startPos = new Vector3(-size.x / 2 + oneSize / 2 + 0.4f, 1f, -size.z / 2 + oneSize / 2 + 0.4f);
            for (int i = 0; i < Define.GRASS_WIDTH_COUNT; i++)
            {
                for (int j = 0; j < Define.GRASS_HEIGHT_COUNT; j++)
                {
                    Vector3 pos = startPos + new Vector3(oneSize * i, 0, oneSize * j);
                    GameObject grass = TMonoSingleton<GameObjectPoolMgr>.S.Allocate(levelUp.grassName);
                    // An isRotate of zero or less gives every piece the same 135 degree yaw; a
                    // positive value gives each a random yaw.
                    if(levelUp.isRotate <= 0)
                    {
                        grass.transform.eulerAngles = new Vector3(0, 135, 0);
                    }else
                    {
                        grass.transform.eulerAngles = new Vector3(0, RandomHelper.Range(0, 360), 0);
                    }
                    // The parent is set before localPosition, so the grid coordinates are applied
                    // in the ground's rotated and scaled space.
                    grass.transform.parent = m_CurGround.transform;
                    grass.transform.localPosition = pos;
                    GrassBase baseGrass = grass.GetComponent<GrassBase>();
                    baseGrass.Init(new BigInteger(levelUp.grassHp));
                    if (firstInit)
                    {
                        m_GrassPos[i, j] = grass.transform.position;
                    }
                    // Updating through the indexer keeps Add from throwing when a new lawn puts
                    // grass on a position left from an earlier one.
                    if(m_DicGrassPos.ContainsKey(grass.transform.position))
                    {
                        m_DicGrassPos[grass.transform.position] = grass.GetComponent<GrassBase>();
                    }else
                    {
                        m_DicGrassPos.Add(grass.transform.position, grass.GetComponent<GrassBase>());
                    }
                    
                }
            }
        }

        public void LoadCar()
        {
            GameObject car = m_Loader.LoadSync("LawnMower_00") as GameObject;
            GameObject loadCar = GameObject.Instantiate<GameObject>(car);
            loadCar.transform.parent = GameplayMgr.S.trsRootEntity;
            // Sits at height 0 under the first grid cell's x and z; before any ground has loaded
            // that cell is the origin.
            loadCar.transform.position = new Vector3(m_GrassPos[0, 0].x, 0, m_GrassPos[0, 0].z);
            loadCar.GetComponent<CarBase>().Init();
            m_LoadCar = loadCar.GetComponent<CarBase>();
        }

        public void AddGrass(GrassBase grass)
        {
            m_LstGrass.Add(grass);
        }

        /// <summary>
        /// When the last piece goes, a running boss round ends as a success, the next ground starts
        /// loading, and only then is CheckGroundCutCount sent.
        /// </summary>
        public void RemoveGrass(GrassBase grass)
        {
            m_LstGrass.Remove(grass);
            if (m_LstGrass.Count <= 0)
            {
                if (m_IsBossMode)
                {
                    ChangeBossMode(false);
                    TSingleton<EventSystem>.S.Send(EventID.ChangeBossState, (int)BossLevelState.Success);
                }
                LoadGround();
                TSingleton<EventSystem>.S.Send(EventID.CheckGroundCutCount);
            }
        }

        public bool HasGrassLeft()
        {
            return m_LstGrass.Count > 0;
        }

        /// <summary>
        /// Returns the first grass in the list, or null when none remain.
        /// </summary>
        public GrassBase GetRandomGrass()
        {
            if (m_LstGrass.Count > 0)
            {
                return m_LstGrass[0];
            }
            else
            {
                return null;
            }
        }

        public void AddCarTimer(CarCutTime timer)
        {
            m_LstCarCutTime.Add(timer);
        }

        public void RemoveCarTimer(CarCutTime timer)
        {
            m_LstCarCutTime.Remove(timer);
        }

        /// <summary>
        /// Throws KeyNotFoundException for a position never stored; otherwise true only for a piece
        /// that exists, is not dead and is active and enabled.
        /// </summary>
        public bool PosIsGrass(Vector3 pos)
        {
            return m_DicGrassPos[pos] != null && !m_DicGrassPos[pos].IsDie() && m_DicGrassPos[pos].isActiveAndEnabled;
        }

        public GrassBase GetGrassByPos(Vector3 pos)
        {
            return m_DicGrassPos[pos];
        }

        /// <summary>
        /// Boss mode lays a new lawn to be cut within the grade's boss time.
        /// </summary>
        public void ChangeBossMode(bool isBoss)
        {
            m_IsBossMode = isBoss;
            // Any running countdown is cancelled both when entering and when leaving boss mode.
            TMonoSingleton<Timer>.S.Cancel(m_IntTimerBoss);
            if (isBoss)
            {
                LoadGround();
                // Length comes from the bpssTime field of the current grade's row, and isNew true
                // makes it the new total.
                StartBossTime(TDLevelSubUpTable.GetData(DataClassHandler<GameData>.data.grade).bpssTime, true);
            }
        }

        /// <summary>
        /// Counts the boss time down once a second on BossPanel; at zero ContinueBossPanel offers
        /// more time.
        /// </summary>
        public void StartBossTime(int time, bool isNew)
        {
            m_BossTimeLeft = time;
            if (isNew)
            {
                m_BossTimeTotal = time;
            }
            // Cancelling first keeps only one countdown ticking.
            TMonoSingleton<Timer>.S.Cancel(m_IntTimerBoss);
            UpdateBossTime();
            m_IntTimerBoss = TMonoSingleton<Timer>.S.Post2Scale((count) =>
            {
                // With a total of 60, after 15 ticks 45 seconds are left and the ratio is 0.75.
                m_BossTimeLeft--;
                UpdateBossTime();
                if (m_BossTimeLeft <= 0)
                {
                    // At zero the countdown stops and ContinueBossPanel opens.
                    TMonoSingleton<Timer>.S.Cancel(m_IntTimerBoss);
                    TMonoSingleton<UIMgr>.S.OpenPanel(UIID.ContinueBossPanel);
                }
            }, 1, -1);
        }

        private void UpdateBossTime()
        {
            // Does nothing when BossPanel is not found.
            BossPanel panel = TMonoSingleton<UIMgr>.S.FindPanel(UIID.BossPanel) as BossPanel;
            if (panel != null)
            {
                panel.SetBossTime(m_BossTimeLeft, m_BossTimeLeft / (float)m_BossTimeTotal);
            }
        }

        public void BossLevelFail()
        {
            // Leaving boss mode cancels the countdown but keeps the current ground.
            ChangeBossMode(false);
            TSingleton<EventSystem>.S.Send(EventID.ChangeBossState, (int)BossLevelState.Fail);
        }
    }
}
