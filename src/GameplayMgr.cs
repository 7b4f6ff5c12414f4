/*
 * Boots and runs the gameplay session. InitGameplay creates the player info and resource loader,
 * fills object pools, settles any offline-time reward and loads the ground, shooters, towers and
 * tasks. It also hooks app pause, focus and rate events and opens the main panels; a short delayed
 * step then starts music and closes the logo. While running, the last play time is written to
 * saved data at start and on a 60-second timer. On resume, the gap since that saved time decides
 * whether the offline reward panel opens.
 */
using UnityEngine;
using Qarth;
using DoozyUI;
using HedgehogTeam.EasyTouch;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class GameplayMgr : TMonoSingleton<GameplayMgr>
	{
		private PlayerInfoMgr m_PlayInfoMgr;
		private ResLoader m_Loader;
		public ResLoader ResLoader
		{
			get { return m_Loader; }
		}
		
		private SpritesHandler m_SprHandler;
		public SpritesHandler GameSprHandler
		{
			get { return m_SprHandler; }
		}

		public Transform trsRootEffect;
		public Transform trsRootEntity;
		
		private int m_GameplayTimer;
		int m_IntTimerOffPanel=-1;
		
		private bool m_Inited;

		private GameObject obj;
		
		public bool isPlaying
		{
			get { return m_IsPlaying; }
			set { m_IsPlaying = value; }
		}

		private bool m_IsPlaying;
		
		public void InitGameplay()
		{
			Input.multiTouchEnabled = false;
			m_PlayInfoMgr = new PlayerInfoMgr();
			EasyTouch.On_TouchStart += OnTouchStart;

			m_Loader = ResLoader.Allocate("Game");
			m_SprHandler = new SpritesHandler();

			InitGamePool();

			// This must run before the recording timer starts, because CheckTimeReward reads the
			// saved last play time and then calls StartTimeRecord, which overwrites it with now.
			CheckTimeReward();

			GroundMgr.S.LoadGround(false);
			ShooterMgr.S.LoadShooter();
			TowerMgr.S.Init();
			TaskMgr.S.Init();
			
			TimerControllMgr.S.StartTimeCheck();
			
			TSingleton<Qarth.EventSystem>.S.Register(EngineEventID.OnApplicationPauseChange, OnGamePauseChange);
			TSingleton<Qarth.EventSystem>.S.Register(EngineEventID.OnApplicationFocusChange, OnGameFocusChange);
			TSingleton<Qarth.EventSystem>.S.Register(EventID.OnRate, OpenRatePanel); 
			
			UIMgr.S.OpenPanel(UIID.GamingPanel);
			UIMgr.S.OpenTopPanel(UIID.WorldUIPanel);
			
			//打点
			DataAnalysisMgr.S.CustomEventDailySingle(Define.START_GAME);
			
			InitAudio();
			// After 0.3 s, music and the default click sound are set up, then the logo panel is
			// closed and m_Inited is set.
			this.CallWithDelay(() =>
			{
				//背景音乐销毁的时候会停止播放,需要绑定在合适的听东西上.
				int id = AudioMgr.S.PlayBg("BGMusic", true);
				AudioMgr.S.SetVolume(id, 0.5f);
				
				SoundButton.defaultClickSound = TDConstTable.QueryString(ConstType.SOUND_DEFAULT_BUTTON);
				
				UIMgr.S.ClosePanelAsUIID(UIID.LogoPanel);
				
				m_Inited = true;

				
				// A passDay of -1 skips the sign-in day check.
				if(DataClassHandler<GameData>.data.signData.passDay!=-1)
					DataClassHandler<GameData>.data.signData.CheckPassDay();
				
			}, .3f);
			
			EffectControl.S.InitEffectControl(m_Loader);
		}

		void OnTouchStart(Gesture ges)
		{
			// Every UI hit under the touch is checked, so one sound plays for each Button or
			// Toggle found in the stack.
			if(ges.isOverGui || ges.IsOverUIElement())
			{
				UnityEngine.EventSystems.EventSystem ev = UnityEngine.EventSystems.EventSystem.current;
				var cas = new PointerEventData(ev);
				cas.position = ges.position;
				List<RaycastResult> hitGUIs = new List<RaycastResult>();
				ev.RaycastAll(cas, hitGUIs);
				for (int i = 0; i < hitGUIs.Count; i++)
				{
					if (hitGUIs[i].gameObject.GetComponent<Button>())
					{
						AudioMgr.S.PlaySound("button");
					}
					else if (hitGUIs[i].gameObject.GetComponent<Toggle>())
					{
						AudioMgr.S.PlaySound("button");
					}
				}
            }
		}

		void OpenRatePanel(int key, params object[] param)
		{
			// The panel opens only while the HasRate preference is unset or zero.
			if (PlayerPrefs.GetInt("HasRate", 0) == 0)
			{
				UIMgr.S.OpenTopPanel(UIID.RatePanel);
			}
		}

		void InitAudio()
		{
			SoundButton.defaultClickSound = TDConstTable.QueryString(ConstType.SOUND_DEFAULT_BUTTON);
		}
		
		protected void InitGamePool()
		{
			GameObject prefab = m_Loader.LoadSync("Enermy") as GameObject;
			GameObjectPoolMgr.S.AddPool("Enermy", prefab, -1, 10);
			prefab = m_Loader.LoadSync("Bullect") as GameObject;
			GameObjectPoolMgr.S.AddPool("Bullect", prefab, -1, 4);
			
			prefab = m_Loader.LoadSync("FlyCoins") as GameObject;
			GameObjectPoolMgr.S.AddPool("FlyCoins", prefab, 50, 4);
			
			prefab = m_Loader.LoadSync("FlyDiamond") as GameObject;
			GameObjectPoolMgr.S.AddPool("FlyDiamond", prefab, 5, 1);
			
			prefab = m_Loader.LoadSync("Grass0") as GameObject;
			GameObjectPoolMgr.S.AddPool("Grass0", prefab, -1, 5);
			prefab = m_Loader.LoadSync("Shooter0") as GameObject;
			GameObjectPoolMgr.S.AddPool("Shooter0", prefab, -1, 5);
			
			prefab = m_Loader.LoadSync("BoxSurprise") as GameObject;
			GameObjectPoolMgr.S.AddPool("BoxSurprise", prefab, 2, 1);
			prefab = m_Loader.LoadSync("CoinDrop") as GameObject;
			GameObjectPoolMgr.S.AddPool("CoinDrop", prefab, -1, 1);
			
			for (int i = 0; i < 9; i++)
			{
				// The index is padded to two digits, so the loop pools Weapon00 through Weapon08
				// under their resource names.
				prefab = m_Loader.LoadSync("Weapon"+i.ToString().PadLeft(2,'0')) as GameObject;
				GameObjectPoolMgr.S.AddPool("Weapon"+i.ToString().PadLeft(2,'0'), prefab, -1, 5);
			}
			
			// This relies on TDLevelSubUpTable already being loaded; each level's grass prefab is
			// pooled under its own name.
			for (int i = 0; i < TDLevelSubUpTable.count; i++)
			{
				prefab = m_Loader.LoadSync(TDLevelSubUpTable.dataList[i].grassName) as GameObject;
				GameObjectPoolMgr.S.AddPool(TDLevelSubUpTable.dataList[i].grassName, prefab, -1, 5);
			}
			
			EffectControl.S.InitEffectControl(m_Loader);
		}

		public void StartTimeRecord()
		{
			// Records once immediately, then again on each 60-second tick.
			OnGameTimeRecord(0);
			m_GameplayTimer = Timer.S.Post2Really(OnGameTimeRecord, 60f, -1);
		}

		void Update()
		{
		}

		#region 游戏暂废

		void OnGamePauseChange(int key,params object[] args)
		{
			var isPaused = (bool) args[0];
			if (!isPaused)
			{
				Log.i("Game Unpause.");
				// With the pause flag set, CheckTimeReward only refreshes the saved time instead
				// of starting a second recording timer.
				CheckTimeReward(true);
			}
		}

		void OnGameFocusChange(int key, params object[] args)
		{
			var hasFocus = (bool) args[0];
			if (hasFocus)
			{
				return;
			}
			
			// Data is saved only when focus is lost; regaining focus does nothing here.
			DataClassHandler<GameData>.Save();
		}
		
		private void OnGameTimeRecord(int count)
		{
			DataClassHandler<GameData>.data.SetLastPlayTime(GameExtensions.GetTimeStamp());
			DataClassHandler<GameData>.Save();
		}
		
		private void CheckTimeReward(bool isPauseCheck = false)
		{
			var lastTime = DataClassHandler<GameData>.data.lastPlayTimeString;
			// A value of "0" means no time has been saved yet, so a first launch skips the offline
			// check.
			if (lastTime != "0")
			{
				var startTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
				var currentTimeStamp = GameExtensions.GetTimeStamp();
				if (!string.IsNullOrEmpty(currentTimeStamp))
				{
					var nowTime = long.Parse(currentTimeStamp);
					long lastLogin = nowTime;
					long.TryParse(lastTime, out lastLogin);
					// Saved times are milliseconds since the Unix epoch.
					var lastPlayTime = startTime.AddMilliseconds(lastLogin);

					// The gap is truncated to whole minutes, so 90 s away gives 1 and no panel; at
					// least 2 minutes are needed.
					var offMinutes = (int)(System.DateTime.UtcNow - lastPlayTime).TotalMinutes;
					Log.i(offMinutes);
					if (offMinutes > 1)
					{
						// The offline panel needs positive merge damage plus either guide 1
						// finished or a grade above zero.
						if (TSingleton<MergeMgr>.S.GetDmg() > 0)
						{
							if (GuideMgr.S.IsGuideFinish(1) || DataClassHandler<GameData>.data.grade>0)
							{
								OpenOffPanel(lastTime);
							}
						}
						if(isPauseCheck)
							PlayOffTimeInter();
						Log.i("from last time played: " + offMinutes);
					}
				}
			}

			if (isPauseCheck)
			{
				DataClassHandler<GameData>.data.SetLastPlayTime(GameExtensions.GetTimeStamp());
			}
			else
			{
				StartTimeRecord();
			}
		}

		private void OpenOffPanel(string lastTime)
		{
			Timer.S.Cancel(m_IntTimerOffPanel);
			// Any earlier poll is cancelled first. A 1-second poll then waits until Reward0 is
			// ready, and if it never is, the panel opens on count 30 anyway; either way the saved
			// time is passed to the panel.
			m_IntTimerOffPanel=Timer.S.Post2Really((count) =>
			{
				if(GameExtensions.IsRewardReady("Reward0"))
				{
					Timer.S.Cancel(m_IntTimerOffPanel);
					m_IntTimerOffPanel = -1;
					UIMgr.S.OpenTopPanel(UIID.OffPanel, null,lastTime);
				}
				else if (count >= 30)
				{
					UIMgr.S.OpenTopPanel(UIID.OffPanel, null,lastTime);
					m_IntTimerOffPanel = -1;
				}
			},1f,30);
		}
		
		
		//联网检查
		public bool CheckisOnline()
		{
			// This reflects only the device's reachability flag, not whether a server answers.
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		private void PlayOffTimeInter()
		{

		}

		#endregion
	}
}
