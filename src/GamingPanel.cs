/*
 * Runs the main gameplay HUD. On init it wires each button to open another panel or play an ad. It
 * then builds the spawn grid and gives SpawnMgr scene-space targets for flying coins, diamonds and
 * boxes. On open it registers event handlers and calls each once with key 0, so the HUD paints the
 * current GameData and manager state. Most handlers read that shared state rather than their
 * payload; AutoMerge and OnTaskEventTrigger read para[0]. The task description is shown through a
 * sub-element and hidden again by a timer, and FindGrid lets other code locate an occupied spawn
 * cell.
 */
using DG.Tweening;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class GamingPanel : AbstractAnimPanel
    {
        [SerializeField] private Button m_BtnAutoMerge;
        [SerializeField] private Image m_ImgAutoMergeFill;
        [SerializeField] private Image m_ImgGrade;
        [SerializeField] private Text m_TxtGradeCount;
        [SerializeField] private Text m_TxtCoin;
        [SerializeField] private Text m_TxtDiamond;
        [SerializeField] private UpgradeButton m_BtnBuyPlane;
        [SerializeField] private Button m_BtnDiamond;
        [SerializeField] private Image m_ImgDiamond;
        [SerializeField] private Button m_BtnSetting;
        [SerializeField] private Image m_ImgSetting;
        [SerializeField] private Button m_BtnSign;
        [SerializeField] private Button m_BtnWheel;
        [SerializeField] private Button m_BtnSpeedUp;
        [SerializeField] private Button m_BtnCar;
        [SerializeField] private Button m_BtnShop;
        [SerializeField] private Image m_ImgCoin;
        [SerializeField] private FlyGiftItem m_BtnFlyGift;
        [SerializeField] private Transform m_TransGridParentSpawn;
        [SerializeField] private PlanePrefab m_PlanePrefab;
        [SerializeField] private Transform m_TransLevelItems;
        [SerializeField] private Image m_ImgExpFill;
        [SerializeField] private Image m_ImgShootCountFill;
        [SerializeField] private Text m_TxtShootCount;
        [SerializeField] private Button m_BtnGroundUp;
        [SerializeField] private Button m_BtnBoxPrice;
        [SerializeField] private Image m_ImgBoxTips;
        [SerializeField] private Text m_TxtBoxTips;
        [SerializeField] private BonusItem m_BonusItem;
        [SerializeField] private Button m_BtnFillBullect;
        [SerializeField] private Text m_TxtRewardRate;
        [SerializeField] private Image m_ImgGuide;
        [SerializeField] private Button m_BtnTask;
        [SerializeField] private Text m_TxtDesTask;
        [SerializeField] private Image m_ImgFillTask;
        [SerializeField] private Text m_TxtReward;
        [SerializeField] private Image m_ImgTipsTask;

        private UpgradeHandler m_HandlerPlaneBuyLevel;
        /// <summary>
        /// Spawn cells in hierarchy order; the array index is the id each cell is initialised with,
        /// and FindGrid scans it from either end.
        /// </summary>
        private GridItem[] m_ItemSpawn;
        /// <summary>
        /// Set once the plane pool and spawn cells are initialised, so later calls from OnUIInit or
        /// FindGrid do nothing.
        /// </summary>
        private bool m_LoadGrid = false;

        private Sequence m_PiggyBtnAnim;
        private Tweener m_PiggyShakeAnim;

        /// <summary>
        /// World position of the wheel button, read by code outside this panel.
        /// </summary>
        public Vector3 WheelBtnPos { get { return m_BtnWheel.transform.position; } }

        /// <summary>
        /// True while the task description sub-element is shown; ClickTask flips it when the
        /// current task is not yet complete.
        /// </summary>
        private bool m_TaskShowFlag = true;
        /// <summary>
        /// Id of the pending auto-hide timer, or -1 before any has been posted; SetTaskSubState
        /// cancels it before every change.
        /// </summary>
        private int m_IntHideTaskDes = -1;

        protected override void OnUIInit()
        {
            base.OnUIInit();

            // Wheel and task buttons start hidden until UpdateGrade sets them from the grade;
            // UpdateGrade's first-show check relies on the task button starting inactive.
            m_BtnWheel.gameObject.SetActive(false);
            m_BtnSign.gameObject.SetActive(true);

            m_BtnTask.gameObject.SetActive(false);

            m_BtnAutoMerge.onClick.AddListener(() =>
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.AutoMergePanel);
            });
            m_BtnDiamond.onClick.AddListener(() =>
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.GetDiamondPanel);
            });
            m_BtnSetting.onClick.AddListener(() =>
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.SettingPanel);
                // Killing the previous tween first stops repeated clicks from stacking rotations;
                // each click turns the icon a further 180 degrees from its current angle over 0.8.
                m_ImgSetting.transform.DOKill();
                m_ImgSetting.transform.DORotate(m_ImgSetting.transform.eulerAngles + new Vector3(0, 0, 180), 0.8f, RotateMode.FastBeyond360);
            });
            m_BtnSign.onClick.AddListener(() =>
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.SignPanel);
            });
            m_BtnWheel.onClick.AddListener(() =>
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.WheelPanel);
            });
            m_BtnSpeedUp.onClick.AddListener(() =>
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.DoubleCoinPanel);
            });
            m_BtnCar.onClick.AddListener(() =>
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.SpeedUpPanel);
            });
            m_BtnShop.onClick.AddListener(() =>
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.ShopPanel);
            });
            m_BtnGroundUp.onClick.AddListener(() =>
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.GroundUpPanel);
            });
            m_BtnBoxPrice.onClick.AddListener(() =>
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.PriceBoxPanel);
            });
            m_BtnFillBullect.onClick.AddListener(() =>
            {
                // Shoot count is refilled to Define.SHOOT_COUNT only inside the ad callback, so
                // nothing changes if that callback never runs.
                GameExtensions.PlayAd("FillBullectBtn", () =>
                {
                    DataClassHandler<GameData>.data.UpdateShootCount(Define.SHOOT_COUNT);
                });
            });
            m_BtnTask.onClick.AddListener(() =>
             {
                 ClickTask();
             });

            // Level items first, then the grid: the grid step initialises the plane pool that
            // cells need when they restore a stored plane.
            InitLevelItem();
            GetLstGridSpawnItems();
            // Each target is the HUD icon's position converted from the UI camera into the
            // gameplay camera's scene space, so flying pickups land on the matching counter.
            TMonoSingleton<SpawnMgr>.S.FlyCoinTarget = GameExtensions.UIPosToScenePos(TMonoSingleton<GameCamMgr>.S.gameplayCamera, TMonoSingleton<UIMgr>.S.uiRoot.uiCamera, m_ImgCoin.transform.position);
            TMonoSingleton<SpawnMgr>.S.FlyDiamondTarget = GameExtensions.UIPosToScenePos(TMonoSingleton<GameCamMgr>.S.gameplayCamera, TMonoSingleton<UIMgr>.S.uiRoot.uiCamera, m_ImgDiamond.transform.position);
            TMonoSingleton<SpawnMgr>.S.FlyBoxTarget = GameExtensions.UIPosToScenePos(TMonoSingleton<GameCamMgr>.S.gameplayCamera, TMonoSingleton<UIMgr>.S.uiRoot.uiCamera, m_BtnBoxPrice.transform.position);

            // Bonus item is initialised after the grid and the fly targets are set.
            m_BonusItem.Init();
        }

        void InitLevelItem()
        {
            var arr = m_TransLevelItems.GetComponentsInChildren<LevelItem>();
            for (int i = 0; i < arr.Length; i++)
            {
                // Each level item gets its position among the children as its index.
                arr[i].Init(i);
            }
        }

        void GetLstGridSpawnItems()
        {
            if (m_LoadGrid) return;
            // Must precede the cell Init calls, because GridItem.Init passes stored info to
            // SetInfo, which takes a plane from MergeMgr's pool.
            TSingleton<MergeMgr>.S.InitPlanePool(m_PlanePrefab.gameObject);

            // Flag is set before the loop, so a second call cannot re-register cells.
            m_LoadGrid = true;
            m_ItemSpawn = m_TransGridParentSpawn.GetComponentsInChildren<GridItem>();

            for (int i = 0; i < m_ItemSpawn.Length; i++)
            {
                // Every cell here is a spawn-type cell and is registered with MergeMgr under that
                // id.
                m_ItemSpawn[i].Init(i, GridType.Spwan);
                TSingleton<MergeMgr>.S.AddDicGridItem(m_ItemSpawn[i]);
            }
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            RegisterEvent(EventID.UpdateGrade, UpdateGrade);
            RegisterEvent(EventID.UpdateExp, UpdateExp);
            RegisterEvent(EventID.OnCoinsAdd, OnCoinsAdd);
            RegisterEvent(EventID.OnDiamondAdd, OnDiamondAdd);
            RegisterEvent(EventID.UpdatePlaneBuyLevel, UpdatePlaneBuyLevel);

            RegisterEvent(EventID.ShowFlyGift, (int key, object[] paras) =>
            {
                // A fly-gift event only resets the gift button's position.
                m_BtnFlyGift.InitPos();
            });
            RegisterEvent(EventID.AutoMerge, AutoMerge);
            RegisterEvent(EventID.UpdateSubDestoryCount, UpdateSubDestoryCount);
            RegisterEvent(EventID.UpdateShootCount, UpdateShootCount);
            RegisterEvent(EventID.UpdateBoxCount, UpdateBoxCount);

            RegisterEvent(EventID.UpgradeGroundRate, UpgradeGroundRate);
            RegisterEvent(EventID.MoveTowerGuide, MoveTowerGuide);

            RegisterEvent(EventID.OnTaskEventTrigger, OnTaskEventTrigger);
            RegisterEvent(EventID.TaskStateChanged, TaskStateChanged);

            // Each handler runs once with no real event, so the HUD reflects saved state at open.
            // AutoMerge(0, 0) passes 0 as para[0], so rate is 0: the button is interactable and
            // the fill is empty. OnTaskEventTrigger(0) has no para and changes nothing. UpdateExp
            // does not read the bool passed to it.
            UpdateSubDestoryCount(0);
            UpdateGrade(0);
            UpdateExp(0, new BigInteger(DataClassHandler<GameData>.data.currentExp) >= new BigInteger(TDLevelSubUpTable.GetData(DataClassHandler<GameData>.data.grade).needExp));
            OnCoinsAdd(0);
            OnDiamondAdd(0);
            AutoMerge(0, 0);
            UpdatePlaneBuyLevel(0);
            UpdateShootCount(0);
            UpdateBoxCount(0);
            TaskStateChanged(0);
            OnTaskEventTrigger(0);
        }

        void TaskStateChanged(int key, params object[] para)
        {
            // Task data is looked up by the current task's id; e.g. a reward of 50 shows as "+50".
            var data = TDTaskTable.GetData(TSingleton<TaskMgr>.S.GetCurrentTask().id);
            m_TxtReward.text = string.Format("+{0}", data.rewardValue);
            m_ImgFillTask.DOKill();
            // CheckComplete returns a progress fraction used directly as the fill amount; a value
            // of 1 or more counts as complete, which shows the tip image.
            m_ImgFillTask.DOFillAmount(TSingleton<TaskMgr>.S.GetCurrentTask().CheckComplete(), 0.2f);

            // des is a format string that receives the goal as {0} and the current count as {1}.
            m_TxtDesTask.text = string.Format(data.des, TSingleton<TaskMgr>.S.GetCurrentTask().goal, TSingleton<TaskMgr>.S.GetCurrentTask().current);

            m_ImgTipsTask.gameObject.SetActive(TSingleton<TaskMgr>.S.GetCurrentTask().CheckComplete() >= 1);
        }

        void OnTaskEventTrigger(int key, params object[] para)
        {
            if (para != null && para.Length > 0)
            {
                // para[0] must be a TaskRecorder or the cast throws. The fill uses that task's
                // progress, while the text uses the current task's goal and count.
                TaskRecorder task = (TaskRecorder)para[0];
                m_ImgFillTask.DOKill();
                m_ImgFillTask.DOFillAmount(task.CheckComplete(), 0.2f);

                m_TxtDesTask.text = string.Format(TDTaskTable.GetData(task.id).des, TSingleton<TaskMgr>.S.GetCurrentTask().goal, TSingleton<TaskMgr>.S.GetCurrentTask().current);

                m_ImgTipsTask.gameObject.SetActive(task.CheckComplete() >= 1);
            }
        }

        void MoveTowerGuide(int key, params object[] para)
        {
            // A stored "SliderGuide" of 0 opens the guide panel anchored to m_ImgGuide; any other
            // value closes it.
            if (PlayerPrefs.GetInt("SliderGuide", 0) == 0)
            {
                TMonoSingleton<UIMgr>.S.OpenPanel(UIID.MyGuidePanel, m_ImgGuide.rectTransform());
            }
            else
            {
                TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(UIID.MyGuidePanel);
            }
        }

        void UpgradeGroundRate(int key, params object[] para)
        {
            // Shows the product of the two reward rates; e.g. 2 and 1.5 give "X3".
            m_TxtRewardRate.text = string.Format("X{0}", (TMonoSingleton<GroundMgr>.S.GroundRewardRate * TMonoSingleton<GroundMgr>.S.RewardRate));
        }

        void UpdateShootCount(int key, params object[] para)
        {
            m_ImgShootCountFill.DOKill();
            // Multiplying by 1f forces float division; integer division would give a fill of 0
            // until the count is full.
            m_ImgShootCountFill.DOFillAmount(1f * DataClassHandler<GameData>.data.shootCount / Define.SHOOT_COUNT, 0.1f);
            m_TxtShootCount.text = string.Format("{0}/{1}", DataClassHandler<GameData>.data.shootCount, Define.SHOOT_COUNT);
            // Refill button is shown only at 30 shots or fewer.
            m_BtnFillBullect.gameObject.SetActive(DataClassHandler<GameData>.data.shootCount <= 30);
        }

        void UpdateBoxCount(int key, params object[] para)
        {
            // Box button and tip are active only with at least one stored box; the tip shows the
            // count, e.g. 2 gives "2", and 4 or more gives "Max".
            m_BtnBoxPrice.interactable = (DataClassHandler<GameData>.data.lstBoxPrice.Count > 0);
            m_ImgBoxTips.gameObject.SetActive(DataClassHandler<GameData>.data.lstBoxPrice.Count > 0);
            m_TxtBoxTips.text = DataClassHandler<GameData>.data.lstBoxPrice.Count >= 4 ? "Max" : DataClassHandler<GameData>.data.lstBoxPrice.Count.ToString();
        }

        void UpdateExp(int key, params object[] para)
        {
            // Exp values are stored as strings and parsed to float for the ratio, e.g. 150 of 600
            // gives 0.25; float.Parse throws on non-numeric text.
            float rate = float.Parse(DataClassHandler<GameData>.data.currentExp) / float.Parse(TDLevelSubUpTable.GetData(DataClassHandler<GameData>.data.grade).needExp );
            m_ImgExpFill.DOKill();
            m_ImgExpFill.DOFillAmount(rate, 0.2f);
        }

        void UpdateSubDestoryCount(int key, params object[] para)
        {
            // Indexes the grade's target list by levelSub, which throws if levelSub is past the
            // end of the list.
            int c = TDGradeTable.GetData(DataClassHandler<GameData>.data.grade).LstTargetGoals[DataClassHandler<GameData>.data.levelSub];
        }

        void AutoMerge(int key, params object[] para)
        {
            if (para != null && para.Length > 0)
            {
                // para[0] is parsed from its string form, so any boxed number works. While rate is
                // above 0 the button is disabled; at 0 it re-enables and the fill empties.
                float rate = float.Parse(para[0].ToString());
                m_BtnAutoMerge.interactable = (rate <= 0);
                m_ImgAutoMergeFill.DOKill();
                m_ImgAutoMergeFill.DOFillAmount(rate, 0.1f);
            }
        }

        void UpdateGrade(int key, params object[] para)
        {
            // grade is zero-based, so grade 0 shows "1".
            m_TxtGradeCount.text = (DataClassHandler<GameData>.data.grade + 1).ToString();

            m_BtnWheel.gameObject.SetActive(DataClassHandler<GameData>.data.grade > 0);
            m_BtnSign.gameObject.SetActive(DataClassHandler<GameData>.data.grade > 0);

            // Records whether the task button was inactive before this call, even when it stays
            // inactive. At grade 0 on first open the flag is still true, so the description is
            // shown and its hide timer starts.
            bool taskActiveChange = false;
            if(!m_BtnTask.gameObject.activeSelf)
            {
                taskActiveChange = true;
            }

            m_BtnTask.gameObject.SetActive(DataClassHandler<GameData>.data.grade > 0);

            // Broadcasts OnPanelUpdate after the button visibility changes.
            TSingleton<EventSystem>.S.Send(EngineEventID.OnPanelUpdate);

            if(taskActiveChange)
            {
                SetTaskSubState(true);
            }
        }

        void OnCoinsAdd(int key, params object[] para)
        {
            // Coins are shown in the shortened big-number form.
            m_TxtCoin.text =BigIntToShortHelper.BigToShortString(PlayerInfoMgr.playerCoins, string.Empty, BigIntToShortHelper.ShortType.ShortLine);	
        }

        void OnDiamondAdd(int key, params object[] para)
        {
            m_TxtDiamond.text = PlayerInfoMgr.playerDiamond.ToString();
        }

        void UpdatePlaneBuyLevel(int key, params object[] para)
        {
            // Looks up the unlock entry for the next plane level. Past the end of the table it
            // falls back to the entry keyed by the table count, and level_main is reduced by one
            // before it is used as the handler level.
            var planeConfig = TDCannonUnlockTable.GetData(DataClassHandler<GameData>.data.maxPlaneLevel + 1);
            if (planeConfig == null)
            {
                planeConfig = TDCannonUnlockTable.GetData(TDCannonUnlockTable.count);
            }
            int level = planeConfig.level_main - 1;

            m_BtnBuyPlane.SetHandler(DataClassHandler<GameData>.data.GetPlaneHandlerByLevel(level), level);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            // Panel closes itself once its hide animation has finished.
            CloseSelfPanel();
        }

        public RectTransform FindShootGrid(string index)
        {
            // Returns null for any index.
            return null;
        }

        public RectTransform FindGrid(string index)
        {
            // Builds the cells on demand if this is called before OnUIInit.
            if (m_ItemSpawn == null)
            {
                GetLstGridSpawnItems();
            }

            // A positive index returns the first occupied cell from the front; zero or negative
            // returns the last occupied cell from the back; null if none is occupied. int.Parse
            // throws on non-numeric input.
            if (int.Parse(index) > 0)
            {
                for (int i = 0; i < m_ItemSpawn.Length; i++)
                {
                    if (m_ItemSpawn[i].PlanePrefab != null)
                    {
                        return m_ItemSpawn[i].rectTransform();
                    }
                }
            }
            else
            {
                for (int i = m_ItemSpawn.Length - 1; i >= 0; i--)
                {
                    if (m_ItemSpawn[i].PlanePrefab != null)
                    {
                        return m_ItemSpawn[i].rectTransform();
                    }
                }
            }

            return null;
        }

        void ClickTask()
        {
            // An unfinished task only toggles the description; a finished one claims the daily
            // reward and then shows it.
            if (TSingleton<TaskMgr>.S.GetCurrentTask().CheckComplete() < 1)
            {
                SetTaskSubState(!m_TaskShowFlag);
            }
            else
            {
                TSingleton<TaskMgr>.S.GetReward(TaskType.Daily);
                SetTaskSubState(true);
            }
        }

        void SetTaskSubState(bool isShow)
        {
            // Only one auto-hide timer is kept, so showing again restarts the countdown.
            TMonoSingleton<Timer>.S.Cancel(m_IntHideTaskDes);
            if (isShow)
            {
                m_TaskShowFlag = true;
                ShowSubElements("Gamingpanel_TaskDes");
                // Timer hides the description after a delay of 5.
                m_IntHideTaskDes = TMonoSingleton<Timer>.S.Post2Scale((int count) =>
                 {
                     SetTaskSubState(false);
                 }, 5);
            }
            else
            {
                m_TaskShowFlag = false;
                HideSubElements("Gamingpanel_TaskDes");
            }
        }
    }
}
