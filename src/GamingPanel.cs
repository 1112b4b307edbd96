/*
 * Runs the in-game HUD. It wires the side buttons and a row of bottom buttons, listens for game
 * events, and opens or closes a scroll group that lists crew, boat or item entries. Bottom buttons
 * are bound by reflection to public OnClick{name} and OnClickThrough{name} methods. Per-index
 * checkers decide whether each button's shortcut purchase is enabled, what it costs and whether a
 * red dot shows. CheckBoatBtn stores its chosen upgrade target in m_DirectUpId, which
 * CheckBoatPrice and OnClickThroughBoat then read. OnClickThroughBoat acts only after a check has
 * set that field to 0 or higher, and resets it once it has run.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using UnityEngine.Events;
using DG.Tweening;

namespace SydaTia.Game
{
	public class GamingPanel : AbstractAnimPanel
	{
        [SerializeField]
		private Button m_BtnTask;
        [SerializeField]
        private Button m_BtnSign;
        [SerializeField]
		private GameObject m_ObjSign;
        [SerializeField]
        private Button m_BtnFish;
        [SerializeField]
        private RedPoint m_FishRedPoint;
        [SerializeField]
        private Button m_BtnWheel;
        [SerializeField]
        private Text m_TxtTaskProgess;
        [SerializeField]
        private GamingInfoGroup m_InfoGroup;
        [SerializeField]
        private GamingScrollGroup m_ScrollGroup;

        [SerializeField]
        private GamingBottomBtn[] m_bottomBtns;

		/// <summary>
		/// Boat shortcut target. -1 means none, 0 means the carrier's next level, and a positive
		/// value is the id of a carrier skill. CheckBoatBtn writes it and OnClickThroughBoat clears
		/// it.
		/// </summary>
		private int m_DirectUpId = -1;

        private Vector3 m_InfoPos;
		/// <summary>
		/// Allocated in OnUIInit under the key "GamingPanel". It supplies the bottom button sprites
		/// and is passed on to MotivationPanel.
		/// </summary>
		private ResLoader m_Loader;
		private Sequence m_MapAnim;
		/// <summary>
		/// Which bottom menu is open. The Crew, Boat and Item handlers compare against it to
		/// toggle, and ShowScroll(false) resets it to None.
		/// </summary>
		private ShowType m_ShowType;
		private bool m_Guide;

		/// <summary>
		/// Holds the UI id of GameInfoPanel, which is opened as a top panel. Skipping it lets
		/// OnPanelUpdate see the panel underneath.
		/// </summary>
		private int[] m_TopBlackList;

        public int DirectUpId { get { return m_DirectUpId; } }

		#region AbstractPanel
		protected override void OnUIInit ()
		{
			base.OnUIInit ();
			// The fish red dot starts hidden. OnCatchNewFish shows it and OnClickFishB hides it
			// again.
			m_FishRedPoint.gameObject.SetActive (false);
			m_TopBlackList = new int[]{ UIDataTable.PanelName2UIID (UIID.GameInfoPanel.ToString ()) };

			m_BtnTask.onClick.AddListener (OnClickTask);
			m_BtnSign.onClick.AddListener (OnClickSign);
			m_BtnFish.onClick.AddListener (OnClickFishB);
			m_BtnWheel.onClick.AddListener (OnClickWheel);

			Anim.PlayPingPongMoveX (m_BtnTask.transform,5, 1.2f);

			// The same "FirstShowSign" flag also decides in OnOpen whether SignPanel opens by
			// itself. Any value other than 1 hides the sign object.
			if (PlayerPrefs.GetInt ("FirstShowSign", 0) == 1)
				m_ObjSign.SetActive (true);
			else
				m_ObjSign.SetActive (false);

            // Each registration here has a matching UnRegister in BeforDestroy. NewGame shares the
            // SwitchLevelComplete handler, and OnTaskAdd shares OnTaskEventTrigger.
            TSingleton<EventSystem>.S.Register((int)EventID.OnCoinsAdd, UpdateCoins);
            TSingleton<EventSystem>.S.Register((int)EventID.OnMapLevelUp, OnLevelUp);
            TSingleton<EventSystem>.S.Register((int)EventID.SwitchLevelComplete, SwitchLevelComplete);
            TSingleton<EventSystem>.S.Register((int)EventID.NewGame, SwitchLevelComplete);
            TSingleton<EventSystem>.S.Register((int)EventID.OnGoldTimeStart, OnGoldTimeStart);
			TSingleton<EventSystem>.S.Register ((int)EventID.OnGoldTimeOver, OnGoldTimeOver);
			TSingleton<EventSystem>.S.Register ((int)EventID.OnTaskAdd, OnTaskEventTrigger);
			TSingleton<EventSystem>.S.Register ((int)EventID.OnTaskEventTrigger, OnTaskEventTrigger);
            TSingleton<EventSystem>.S.Register((int)EngineEventID.OnPanelUpdate, OnPanelUpdate);
            TSingleton<EventSystem>.S.Register((int)EventID.OnCatchNewFish, OnCatchNewFish);

            m_InfoPos = m_InfoGroup.transform.localPosition;
            m_InfoGroup.Init(this,m_InfoGroup.transform);
            m_ScrollGroup.Init();
            // Hides the scroll group at start and sets m_ShowType to None. The scroll type is
            // ignored when hiding.
            ShowScroll(false, GamingScrollGroup.ScrollType.Crew);

			//Init button back
			m_Loader = ResLoader.Allocate("GamingPanel");
			// The index decides the wiring. 0 is crew, paid in gems with a Diamond shortcut. 1 is
			// boat, paid in coins. 2 is items, which only refreshes its red dot on RefeshEquip. 3
			// is map, which only refreshes its red dot on coin changes. Any further button, such
			// as a fifth one, keeps the defaults below: no checkers and ThroughType.NULL.
			for (int i = 0; i < m_bottomBtns.Length; i++) 
			{
				EventID eventId = EventID.MoneyNotEnough;
				GamingThroughBtn.ThroughChecker checker = null;
				GamingThroughBtn.PriceChecker priceChecker = null;
				RedPoint.RedPointChecker redChecker = null;
				GamingThroughBtn.ThroughType type = GamingThroughBtn.ThroughType.NULL;
				if (i == 0)
				{
					eventId = EventID.OnGemAdd;
					checker = CheckCrewBtn;
					priceChecker = CheckCrewPrice;
					redChecker = CheckCrewRed;
					type = GamingThroughBtn.ThroughType.Diamond;
				}
				else if (i == 1)
				{
					eventId = EventID.OnCoinsAdd;
					checker = CheckBoatBtn;
					priceChecker = CheckBoatPrice;
					redChecker = CheckBoatRed;
					type = GamingThroughBtn.ThroughType.Icon;
				} 
				else if (i == 2) 
				{
					eventId = EventID.RefeshEquip; 
					redChecker = CheckItemRed;
				}
				else if(i == 3)
				{
					eventId = EventID.OnCoinsAdd;
					redChecker = CheckMapRed;
				}
				// The sprite name comes from the lowercased GameObject name. A button named "Crew"
				// loads "ui-XBL-button-crew".
				m_bottomBtns [i].Init (
					m_Loader.FindSprite("GameSpritesData",string.Format("ui-XBL-button-{0}",m_bottomBtns [i].name.ToLower())),
					type,
					eventId,
					checker,
					priceChecker);

				// The red dot is re-evaluated on the same event that refreshes the button.
				m_bottomBtns [i].SetRedChecker (eventId,redChecker);

				// Type.GetMethod(string) finds only public methods, so OnClickCrew and the others
				// must stay public. Renaming a button or its handler silently leaves the button
				// unbound.
				MethodInfo mInfo = this.GetType ().GetMethod (string.Format ("OnClick{0}", m_bottomBtns [i].name));
				if (mInfo != null)
				{
					m_bottomBtns [i].Button.onClick.AddListener (()=>
					{
						mInfo.Invoke(this,null);
						TSingleton<EventSystem>.S.Send((int)EventID.OnChooseGameBottom);
					});
				}

				MethodInfo mInfoThrough = this.GetType ().GetMethod (string.Format ("OnClickThrough{0}", m_bottomBtns [i].name));
				// C# for loops share one variable across closures. Without this copy, every
				// listener would read i after the loop, which equals m_bottomBtns.Length, and
				// would index out of range.
				int index = i;
				if (mInfoThrough != null)
				{
					m_bottomBtns [i].ThroughButton.Button.onClick.AddListener (()=>
					{
						if(m_bottomBtns[index].ThroughButton.ImgIcon!=null)
						{
							Transform transIcon = m_bottomBtns[index].ThroughButton.ImgIcon.transform;
							Vector3 scale = Vector3.one;
							// Gives the price icon a short punch: it scales to 1.25 over 0.1 s and
							// back over 0.1 s while the purchase runs.
							DOTween.Sequence().Append(transIcon.DOScale(scale*1.25f,0.1f)).Append(transIcon.DOScale(scale,0.1f)).SetEase(Ease.InOutBounce).SetLoops(1);
						}
						mInfoThrough.Invoke(this,null);
					});
				}
			}
			
			// Starts in the shown state: no bottom selection, bottom buttons visible and the crew
			// group shown.
			Show (true);
		}

		protected override void OnOpen ()
		{
			base.OnOpen ();
            SetBottomShow(true);
            // The info panel opens as a top panel. This is why OnPanelUpdate has to look past it.
            UIMgr.S.OpenTopPanel<UIID>(UIID.GameInfoPanel, null);
			if (SignSystem.S.weekSignState.isSignAble && PlayerPrefs.GetInt ("FirstShowSign", 0) == 1) 
				UIMgr.S.OpenPanel (UIID.SignPanel);
			ShowOfflintTip ();
            // Key 0 and an empty argument array fill the task label at once, without waiting for a
            // task event.
            OnTaskEventTrigger(0, new object[0]);
        }

        protected override void OnClose ()
		{
			base.OnClose ();
		}

		/// <summary>
		/// Releases the listeners and event registrations made in OnUIInit, and destroys the scroll
		/// and info groups.
		/// </summary>
		protected override void BeforDestroy ()
		{
			base.BeforDestroy ();

			for(int i=0;i<m_bottomBtns.Length;i++)
				m_bottomBtns [i].Button.onClick.RemoveAllListeners ();
            m_ScrollGroup.Destroy();
			m_BtnTask.onClick.RemoveAllListeners ();
            m_BtnSign.onClick.RemoveAllListeners ();
            m_BtnFish.onClick.RemoveAllListeners();
            m_BtnWheel.onClick.RemoveAllListeners();

            TSingleton<EventSystem>.S.UnRegister((int)EventID.OnCoinsAdd, UpdateCoins);
            TSingleton<EventSystem>.S.UnRegister((int)EventID.OnMapLevelUp, OnLevelUp);
            TSingleton<EventSystem>.S.UnRegister ((int)EventID.NewGame,SwitchLevelComplete);
            TSingleton<EventSystem>.S.UnRegister ((int)EventID.SwitchLevelComplete, SwitchLevelComplete);
			TSingleton<EventSystem>.S.UnRegister ((int)EventID.OnGoldTimeOver, OnGoldTimeOver);
            TSingleton<EventSystem>.S.UnRegister((int)EventID.OnGoldTimeStart, OnGoldTimeStart);
			TSingleton<EventSystem>.S.UnRegister ((int)EventID.OnTaskAdd, OnTaskEventTrigger);
			TSingleton<EventSystem>.S.UnRegister ((int)EventID.OnTaskEventTrigger, OnTaskEventTrigger);
            TSingleton<EventSystem>.S.UnRegister((int)EngineEventID.OnPanelUpdate, OnPanelUpdate);
            TSingleton<EventSystem>.S.UnRegister((int)EventID.OnCatchNewFish, OnCatchNewFish);

			m_InfoGroup.BeforeDestroy();
        }

		protected override void OnPanelShowComplete ()
		{
			base.OnPanelShowComplete ();

            // The flag is set before the guide starts, so later show completions do not start the
            // guide again while it stays true.
            if (!TMonoSingleton<GameplayMgr>.S.isGuided)
            {
                TMonoSingleton<GameplayMgr>.S.isGuided = true;
                TMonoSingleton<GuideMgr>.S.StartGuideTrack();
            }
        }
        #endregion

        private void OnClickUpgrade()
		{
			TMonoSingleton<AudioMgr>.S.PlaySound (SoundButton.defaultClickSound);
			TMonoSingleton<UIMgr>.S.OpenPanel (UIID.UpgradePanel,UpgradePanel.UpgradeState.Boat);
		}

		/// <summary>
		/// Closes any open scroll and hides the crew group, then hands BonusPanel this panel as its
		/// argument.
		/// </summary>
		private void OnClickBonus()
		{
			ShowScroll (false,GamingScrollGroup.ScrollType.Item);
			TMonoSingleton<AudioMgr>.S.PlaySound ("Effect_Side");
			TMonoSingleton<UIMgr>.S.OpenPanel (UIID.BonusPanel,this);
			Show (false);
		}

		private void OnClickSetting ()
		{
			TMonoSingleton<AudioMgr>.S.PlaySound (SoundButton.defaultClickSound);
            TMonoSingleton<UIMgr>.S.OpenPanel (UIID.SettingPanel);
        }

        private void OnClickCompass()
		{
			ShowScroll (false, GamingScrollGroup.ScrollType.Item);
            TMonoSingleton<AudioMgr>.S.PlaySound ("Effect_Side");
			TMonoSingleton<UIMgr>.S.OpenPanel (UIID.CompassPanel,this);
			Show (false);
        }

		private void OnClickFishB()
		{
            m_FishRedPoint.gameObject.SetActive(false);
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound, false);
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.ArchivePanel);
        }

        private void OnClickWheel()
		{
            TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound, false);
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.WheelPanel, this);
        }

        /// <summary>
        /// Level-up disables the buttons, and SwitchLevelComplete enables them again.
        /// </summary>
        private void OnLevelUp(int key,params object[] param)
		{
			SetButtonEnable (false);
        }

        private void OnCatchNewFish(int key, params object[] param)
        {
            m_FishRedPoint.gameObject.SetActive(true);
        }

        /// <summary>
        /// Runs on every coin change. It highlights the wheel button while the "Reward0" ad is
        /// ready and returns it to normal otherwise.
        /// </summary>
        private void UpdateCoins(int key,params object[] param)
        {
            if(AdsMgr.S.GetAdInterface("Reward0").isAdReady)
            {
                m_BtnWheel.GetComponent<GamingWheelBtn>().ToHighLight();
            }
            else
            {
                m_BtnWheel.GetComponent<GamingWheelBtn>().ToNormal();
            }
        }

		/// <summary>
		/// Shared by level switch and new game. PlayerPrefs.GetInt returns 0 for a missing
		/// "HasRate" key, so RatePanel opens from level 2 onward until that key is set to something
		/// other than 0.
		/// </summary>
		private void SwitchLevelComplete(int key,params object[] param)
		{
            Show(true);
			SetButtonEnable (true);
            if (PlayerPrefs.GetInt("HasRate") == 0 && DataClassHandler<GameData>.data.nowLevel >= 2)
                UIMgr.S.OpenPanel(UIID.RatePanel);
			ShowOfflintTip ();
		}
		private void OnGoldTimeStart(int key,params object[] param)
		{
			SetMapButtonEnable (false);
		}

		private void OnGoldTimeOver(int key,params object[] param)
		{
			SetMapButtonEnable (true);
		}

		/// <summary>
		/// Every task in the current list writes the same label, so the last task decides what is
		/// shown, and an empty list leaves it unchanged. A progress of 0 shows the 1-based task
		/// number (id 4 gives "#5"). A progress between 0 and 1 shows a whole percent with spaces
		/// removed (0.456 gives "46%"). A progress of 1 or more shows "OK".
		/// </summary>
		private void OnTaskEventTrigger(int key,params object[] param)
		{
			for(int i=0;i<DataClassHandler<GameData>.data.taskData.GetCurrentTaskList().Count;i++)
			{
				var task = DataClassHandler<GameData>.data.taskData.GetCurrentTaskList()[i];
				float progess = task.CheckComplete ();
				if (progess == 0)
				{
					m_TxtTaskProgess.text = string.Format ("#{0}",task.id+1);
				}
				else 
				{
					m_TxtTaskProgess.text = ((progess<1)?string.Format("{0:P0}",progess).Replace(" ",string.Empty):"OK");
				}
			}
		}

		private void SetButtonEnable(bool enable)
		{
			SetMapButtonEnable (enable);
		}

		private void SetMapButtonEnable(bool enable)
		{
		}



		/// <summary>
		/// When hiding, the bottom buttons are turned off only in the completion callback, after
		/// the crew group has finished hiding.
		/// </summary>
		public void Show(bool isShow)
		{
			if (isShow) 
			{
				SetBottomSelect (-1);
                SetBottomShow (true);
				ShowSubElements ("GamingPanel_CrewGroup");
			}
			else
			{
				HideSubElements ("GamingPanel_CrewGroup", new UnityAction(delegate() 
				{
					SetBottomShow(false);
				}));
			}
		}

		private void OnPanelUpdate(int key,params object[] param)
		{
			// The topmost panel other than the info panel decides whether the info panel's settings
			// button works: off while the settings panel is already on top.
			int panelId = UIMgr.S.FindTopPanel<int> (m_TopBlackList);
			// The info panel may not be open, and in that case nothing is changed.
			var infoPanel= UIMgr.S.FindPanel<UIID>(UIID.GameInfoPanel);
			if (infoPanel != null) 
			{
				if (panelId == (int)UIID.SettingPanel)
					(infoPanel as GameInfoPanel).SetSettingState (false);
				else 
					(infoPanel as GameInfoPanel).SetSettingState (true);
			}
		}

		private void SetBottomShow(bool state)
		{
			for (int i = 0; i < m_bottomBtns.Length; i++) 
			{
				m_bottomBtns [i].gameObject.SetActive (state);
			}
		}

		/// <summary>
		/// Called on open and after every level switch, so the message repeats each time while
		/// offline.
		/// </summary>
		private void ShowOfflintTip()
		{
			if (!TMonoSingleton<GameplayMgr>.S.CheckisOnline())
				FloatMessage.S.ShowMsg ("Without the Internet, you'll miss out on a lot of rewards");
		}

		/// <summary>
		/// Showing also logs an "OpenBottomMenu" analytics event with the type name. Hiding sets
		/// m_ShowType to None, so OnClickMap and OnClickShop, which set it first and then hide, end
		/// up with None.
		/// </summary>
		private void ShowScroll(bool isShow,GamingScrollGroup.ScrollType type)
		{
            m_ScrollGroup.gameObject.SetActive(isShow);
            if (isShow)
            {
				TMonoSingleton<DataAnalysisMgr>.S.CustomEvent ("OpenBottomMenu", type.ToString ());
				m_ScrollGroup.Show (type);
			}
			else 
			{
				m_ShowType = ShowType.None;
			}
		}

		/// <summary>
		/// An index of -1, or any index outside the array, deselects every button.
		/// </summary>
		public void SetBottomSelect(int index)
		{
			for (int i = 0; i < m_bottomBtns.Length; i++) 
			{
				m_bottomBtns [i].SetSelect (i == index);
			}
		}

		private void OnClickTask()
		{
			TMonoSingleton<AudioMgr>.S.PlaySound (SoundButton.defaultClickSound);
			// Opens the first current task. Its label uses the 1-based number, so id 0 gives "#1".
			var data = DataClassHandler<GameData>.data.taskData.GetCurrentTaskList () [0];
			TMonoSingleton<UIMgr>.S.OpenPanel (UIID.MotivationPanel, MotivationPanel.MotivationTypeEnum.Task,data,m_Loader,"ui-RightSidebar-7","ui-RightSidebar-7-mition",string.Format("#{0}",data.id+1));
		}

		private void OnClickSign()
		{
			TMonoSingleton<AudioMgr>.S.PlaySound (SoundButton.defaultClickSound);
			TMonoSingleton<UIMgr>.S.OpenPanel (UIID.SignPanel);
		}

		public void OnClickThroughCrew()
		{
			// Hiring is allowed only while fewer crews are owned than the crew table holds.
			// Passing a negative amount to AddGems spends the gems, and the crew is granted only
			// if that call returns true.
			if (CrewMgr.S.GetOwnCrews ().Count < TDCrewTable.count)
			{
				if(PlayerInfoMgr.AddGems (-CrewMgr.S.GetCrewHireCost ()))
				{
					CrewMgr.S.GetRandomCrew ();
                    CheckCrewPrice();
                }
			}
		}

		public void OnClickThroughBoat()
		{
			if (m_DirectUpId == 0) 
			{
				// The carrier row used is coreLvl + 2, the same row that CheckBoatBtn priced.
				var tdCarrier = TDCarrierTable.GetData ((int)DataClassHandler<GameData>.data.coreData.coreLvl+2);
				BigInteger cost = new BigInteger (tdCarrier.unlock);
				if(PlayerInfoMgr.AddCoins(-1*cost))
				{
					BoatMgr.S.LevelUp ();
					TMonoSingleton<AudioMgr>.S.PlaySound ("Effect_LevelUp");
					TSingleton<EventSystem>.S.Send((int)EventID.ShowLevelUpEft);
					// Analytics records the level before AddCoreLvl raises it. OnCoreItemLevelUp
					// is sent only after the raise.
					TMonoSingleton<DataAnalysisMgr>.S.CustomEvent ("UpgradeCarrier", string.Format ("Direct_{0}", DataClassHandler<GameData>.data.coreData.coreLvl));
					DataClassHandler<GameData>.data.coreData.AddCoreLvl ();
					TSingleton<EventSystem>.S.Send((int)EventID.OnCoreItemLevelUp);
				}
			}
			else if (m_DirectUpId > 0)
			{
				TDCarrierSkill tdCarrierSkill = TDCarrierSkillTable.GetData (m_DirectUpId);
				CoreEffectData data = DataClassHandler<GameData>.data.coreData.GetCoreEffData (m_DirectUpId);

				BigInteger cost = FormulaCaculator.CalcFormulaVal (tdCarrierSkill.formulald,data == null?0:data.effLvl, tdCarrierSkill.PriceFloats);
				// Skill 1038's value acts as a percent discount. A value of 20 gives fac 0.8, so a
				// cost of 1000 becomes 1000*80/100 = 800. Multiplying before dividing keeps the
				// BigInteger result exact, and (int) truncates the factor.
				float fac = (100f - float.Parse (SkillMgr.S.GetValueById (1038).ToString()))/100f;
				cost = cost*(int)(fac*100.0f)/100;

				if(PlayerInfoMgr.AddCoins(-1*cost))
				{
					TSingleton<EventSystem>.S.Send((int)EventID.ShowLevelUpEft);
					DataClassHandler<GameData>.data.coreData.AddCoreEffLvl (m_DirectUpId);
					TSingleton<EventSystem>.S.Send((int)EventID.OnCoreItemLevelUp);
					TMonoSingleton<AudioMgr>.S.PlaySound ("Effect_LevelUp");
					TMonoSingleton<DataAnalysisMgr>.S.CustomEvent ("UpgradeCarrierSkill", string.Format ("Direct_{0}", m_DirectUpId));
					TMonoSingleton<UIMgr>.S.OpenTopPanel (UIID.SkillInfoPanel,null,SkillInfoPanel.ShowType.Boat,tdCarrierSkill);
				}
			}
			// Reset whether or not coins were spent. A second click does nothing until a check
			// picks a target again.
			m_DirectUpId = -1;
		}

		public BigInteger CheckCrewPrice()
		{
            return new BigInteger(CrewMgr.S.GetCrewHireCost());
		}

		/// <summary>
		/// Repeats OnClickThroughBoat's cost rules for the current m_DirectUpId, so the shown price
		/// matches the charge. It returns 0 when no target is set, or when the carrier is at its
		/// top level.
		/// </summary>
		public BigInteger CheckBoatPrice()
		{
			if (m_DirectUpId == 0)
			{
                if (DataClassHandler<GameData>.data.coreData.coreLvl < TDCarrierTable.count - 1)
                {
                    var tdCarrier = TDCarrierTable.GetData((int)DataClassHandler<GameData>.data.coreData.coreLvl + 2);
                    BigInteger cost = new BigInteger(tdCarrier.unlock);
                    return cost;
                }
			}
			else if (m_DirectUpId > 0)
			{
				TDCarrierSkill tdCarrierSkill = TDCarrierSkillTable.GetData (m_DirectUpId);
				CoreEffectData data = DataClassHandler<GameData>.data.coreData.GetCoreEffData (m_DirectUpId);
                
				BigInteger cost = FormulaCaculator.CalcFormulaVal (tdCarrierSkill.formulald,data == null?0:data.effLvl, tdCarrierSkill.PriceFloats);
				float fac = (100f - float.Parse (SkillMgr.S.GetValueById (1038).ToString()))/100f;
				return cost*(int)(fac*100.0f)/100;
			}
			return new BigInteger (0);
		}

		//ButtonEvent



        public void OnClickCrew()
        {
			// A second click on the open menu closes it. Any other state opens the crew list and
			// selects button 0.
			TMonoSingleton<AudioMgr>.S.PlaySound (SoundButton.defaultClickSound);
            if (m_ShowType == ShowType.Crew) 
			{
				SetBottomSelect (-1);
                ShowScroll (false, GamingScrollGroup.ScrollType.Boat);
            }
            else 
			{
                m_ShowType = ShowType.Crew;
				TMonoSingleton<AudioMgr>.S.PlaySound (SoundButton.defaultClickSound);
				SetBottomSelect (0);
                ShowScroll (true, GamingScrollGroup.ScrollType.Crew);
            }
        }

		public void OnClickBoat()
		{
			TMonoSingleton<AudioMgr>.S.PlaySound (SoundButton.defaultClickSound);
			if (m_ShowType == ShowType.Boat) 
			{
				SetBottomSelect (-1);
				ShowScroll (false, GamingScrollGroup.ScrollType.Boat);
			}
			else
			{
				m_ShowType = ShowType.Boat;
				TMonoSingleton<AudioMgr>.S.PlaySound (SoundButton.defaultClickSound);
				SetBottomSelect (1);
				ShowScroll (true, GamingScrollGroup.ScrollType.Boat);
			}
		}

		public void OnClickItem()
		{
			TMonoSingleton<AudioMgr>.S.PlaySound (SoundButton.defaultClickSound);
			if (m_ShowType == ShowType.Item) 
			{
				SetBottomSelect (-1);
				ShowScroll (false, GamingScrollGroup.ScrollType.Boat);
			}
			else
			{
				m_ShowType = ShowType.Item;
				SetBottomSelect (2);
				ShowScroll (true, GamingScrollGroup.ScrollType.Item);
			}
		}

		/// <summary>
		/// Unlike OnClickCompass, this opens CompassPanel without passing the panel. It marks
		/// button 3 as selected before hiding.
		/// </summary>
		public void OnClickMap()
		{
			m_ShowType = ShowType.Map;
			TMonoSingleton<AudioMgr>.S.PlaySound (SoundButton.defaultClickSound);
			SetBottomSelect (3);
			ShowScroll (false, GamingScrollGroup.ScrollType.Item);
			TMonoSingleton<UIMgr>.S.OpenPanel (UIID.CompassPanel);
			Show (false);
		}

		public void OnClickShop()
		{
			m_ShowType = ShowType.Shop;
			TMonoSingleton<AudioMgr>.S.PlaySound (SoundButton.defaultClickSound);
			SetBottomSelect (4);
			ShowScroll (false, GamingScrollGroup.ScrollType.Item);
			TMonoSingleton<UIMgr>.S.OpenPanel (UIID.BonusPanel,this);
			Show (false);
		}

        /// <summary>
        /// Disabled while a scroll list is open, when every crew in the table is owned, or when
        /// gems fall below the hire cost.
        /// </summary>
        private bool CheckCrewBtn()
        {
            if (m_ScrollGroup.gameObject.activeSelf)
                return false;

            if (DataClassHandler<GameData>.data.crewData.CrewMap().Count >= TDCrewTable.count)
            {
                Log.w("Crew Max");
                return false;
            }
            
            if (DataClassHandler<GameData>.data.GetGems() < (BigInteger)CrewMgr.S.GetCrewHireCost())
                return false;

            return true;
        }
      
		/// <summary>
		/// Picks the first affordable target. The carrier level is checked first, then the skills
		/// in lstEffDatas order. With 500 coins and a carrier cost of 800, the carrier is skipped
		/// and the first skill below its cap that costs at most 500 after the discount is chosen.
		/// If none qualifies, it returns false with m_DirectUpId left at -1.
		/// </summary>
		private bool CheckBoatBtn()
		{
            bool isAble = false;
            // The target is picked again on every check, so one that has since been raised to its
            // cap is not kept.
            m_DirectUpId = -1;
            if (m_ScrollGroup.gameObject.activeSelf)
                return false;
            
            //boat
            if (DataClassHandler<GameData>.data.coreData.coreLvl >= TDCarrierTable.count - 1)
            {
                isAble = false;
            }
            else
            {
                var tdCarrier = TDCarrierTable.GetData((int)DataClassHandler<GameData>.data.coreData.coreLvl + 2);
                BigInteger cost = new BigInteger(tdCarrier.unlock);

                if (DataClassHandler<GameData>.data.GetCoins() < cost)
                {
                    isAble = false;
                }
                else
                {
                    // The price shown is read right after this pick, so it and the upgrade
                    // charged stay tied to the same target.
                    m_DirectUpId = 0;
                    return true;
                }
            }

            //skill
            if (!isAble)
            {
                var skillDatas = DataClassHandler<GameData>.data.coreData.lstEffDatas;
                for (int i = 0; i < skillDatas.Count; i++)
                {
                    TDCarrierSkill tdCarrierSkill = TDCarrierSkillTable.GetData(skillDatas[i].id);
                    // Skills already at lvlLimit are skipped, so a capped skill is never offered.
                    if (skillDatas[i].effLvl < tdCarrierSkill.lvlLimit)
                    {
                        BigInteger cost = FormulaCaculator.CalcFormulaVal(tdCarrierSkill.formulald, skillDatas[i] == null ? 0 : skillDatas[i].effLvl, tdCarrierSkill.PriceFloats);
                        float fac = (100f - float.Parse(SkillMgr.S.GetValueById(1038).ToString())) / 100f;
                        cost = cost * (int)(fac * 100.0f) / 100;

                        if (DataClassHandler<GameData>.data.GetCoins() >= cost)
                        {
                            m_DirectUpId = skillDatas[i].id;
                            return true;
                        }
                    }
                }
            }
            return false;
		}

        //Red
        private bool CheckCrewRed()
        {
            //crew
            var crewDatas = DataClassHandler<GameData>.data.crewData.lstCrews;
            // Red when any owned crew below its level cap can pay its current-level upgrade cost
            // with gems.
            for (int i = 0; i < crewDatas.Count; i++)
            {
                if (crewDatas[i].level < crewDatas[i].GetData().lvlLimit)
                {
                    BigInteger cost = FormulaCaculator.CalcFormulaVal(crewDatas[i].GetData().formulald, crewDatas[i] == null ? 0 : crewDatas[i].level, crewDatas[i].GetData().PriceFloats);
                    if (DataClassHandler<GameData>.data.GetGems() >= cost)
                        return true;
                }
            }
            return false;
        }

        private bool CheckBoatRed()
        {
            // coreLvl + 1 < count matches CheckBoatBtn's coreLvl < count - 1. Unlike CheckBoatBtn,
            // this ignores the scroll state and leaves m_DirectUpId untouched.
            if (DataClassHandler<GameData>.data.coreData.coreLvl + 1 < TDCarrierTable.count && DataClassHandler<GameData>.data.GetCoins() >= new BigInteger(TDCarrierTable.GetData((int)DataClassHandler<GameData>.data.coreData.coreLvl + 2).unlock))
                return true;

            var skillDatas = DataClassHandler<GameData>.data.coreData.lstEffDatas;
            for (int i = 0; i < skillDatas.Count; i++)
            {
                TDCarrierSkill tdCarrierSkill = TDCarrierSkillTable.GetData(skillDatas[i].id);
                if (skillDatas[i].effLvl < tdCarrierSkill.lvlLimit)
                {
                    BigInteger cost = FormulaCaculator.CalcFormulaVal(tdCarrierSkill.formulald, skillDatas[i] == null ? 0 : skillDatas[i].effLvl, tdCarrierSkill.PriceFloats);
                    float fac = (100f - float.Parse(SkillMgr.S.GetValueById(1038).ToString())) / 100f;
                    cost = cost * (int)(fac * 100.0f) / 100;
                    if (DataClassHandler<GameData>.data.GetCoins() >= cost)
                        return true;
                }
            }
            return false;
        }

        private bool CheckItemRed()
        {
            var equipDatas = DataClassHandler<GameData>.data.equipData.GetEquipsList();
            for (int i = 0; i < equipDatas.Count; i++)
            {
                if (equipDatas[i].level < equipDatas[i].Data().lvlLimit)
                {
                    // The cost here is priced at level + 1, not the current level. The dot also
                    // needs enough pieces for the current level.
                    BigInteger cost = FormulaCaculator.CalcFormulaVal(equipDatas[i].Data().formulald, equipDatas[i].level + 1, equipDatas[i].Data().PriceFloats);
                    if (equipDatas[i].ownPiece >= EquipMgr.S.GetNeedPieceByLevel(equipDatas[i].level) && DataClassHandler<GameData>.data.GetGems() >= cost)
                        return true;
                }
            }
            return false;
        }
        
        private bool CheckMapRed()
        {
            // Red when the next map index still lies inside the map table and its unlock cost is
            // covered by current coins.
            if (DataClassHandler<GameData>.data.nowLevel + 1 < TDMapTable.count)
            {
                BigInteger cost = new BigInteger(TDMapTable.GetData(DataClassHandler<GameData>.data.nowLevel + 1).unlock);
                if (cost <= DataClassHandler<GameData>.data.GetCoins())
                    return true;
            }
            return false;
        }

		/// <summary>
		/// Map and Shop are assigned in their click handlers, but ShowScroll then resets the value
		/// to None.
		/// </summary>
		private enum ShowType
		{
			None,
			Crew,	
			Boat,	
			Item,	
			Map,	
			Shop,	
		}    
    }
}
