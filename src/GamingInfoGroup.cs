/*
 * Builds and maintains an in-game sidebar of clickable reward icons for boxes, unclaimed fish
 * stars and the spin-wheel bonus. Init stores the panel and parent, subscribes to the game events,
 * then rebuilds icons from saved data before starting a looping pulse animation. Each icon comes
 * from the object pool, parented under m_Parent, and its click opens MotivationPanel with the
 * icon's own GameObject so later remove or claim events can find it in the lists. BeforeDestroy
 * must be called to drop the same event subscriptions Init added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Ixberex;
using UnityEngine.Events;

namespace SydaTia.Game
{
	public class GamingInfoGroup : MonoBehaviour
	{
		/// <summary>
		/// Temporary "pop" copy of a newly gained icon that ShowGet flies into the sidebar; when
		/// null, new icons just appear at full size.
		/// </summary>
		public Transform trsShowGet;

		private AbstractPanel m_ParentPanel;
		private Transform m_Parent;
		List<GamingInfoItemBase> m_TaskItems = new List<GamingInfoItemBase>();
		GamingInfoItemBase m_WheelBonusItem;
		List<GameObject> m_BoxItems = new List<GameObject>();
		List<GameObject> m_StarItems = new List<GameObject>();
		/// <summary>
		/// Union of m_BoxItems and m_StarItems, kept in step with them, and the set PLayPianoAnim
		/// pulses; task and wheel icons are never added here.
		/// </summary>
		List<GameObject> m_TotalItems = new List<GameObject>();

		/// <summary>
		/// Icon most recently shown by ShowGet; a newer pop snaps it back to full scale so an
		/// interrupted animation does not leave it shrunk.
		/// </summary>
		GamingInfoItemBase m_LastItem;

		/// <summary>
		/// Subscriptions come before loading so events raised during loading are handled; the load
		/// calls pass key -1, so restored icons skip the fly-in.
		/// </summary>
		public void Init(AbstractPanel panel, Transform trs)
		{
			m_ParentPanel = panel;
			m_Parent = trs;

			EventSystem.S.Register(EventID.OnBoxAdd, OnBoxAdd);
			EventSystem.S.Register(EventID.OnBoxRemove, OnBoxRemove);
			EventSystem.S.Register(EventID.OnCatchNewFish, OnCatchNewFish);
			EventSystem.S.Register(EventID.OnStarClaim, OnStarClaim);
			EventSystem.S.Register(EventID.OnWheelFinished, OnWheelFinished);
			EventSystem.S.Register(EventID.OnWheelBonusOver, OnWheelBonusOver);

			LoadBonus();
			LoadFishStars();
			LoadBoxes();
			PLayPianoAnim();
		}

		public void BeforeDestroy()
		{
			EventSystem.S.UnRegister(EventID.OnBoxAdd, OnBoxAdd);
			EventSystem.S.UnRegister(EventID.OnBoxRemove, OnBoxRemove);
			EventSystem.S.UnRegister(EventID.OnCatchNewFish, OnCatchNewFish);
			EventSystem.S.UnRegister(EventID.OnStarClaim, OnStarClaim);
			EventSystem.S.UnRegister(EventID.OnWheelFinished, OnWheelFinished);
			EventSystem.S.UnRegister(EventID.OnWheelBonusOver, OnWheelBonusOver);
		}

		/// <summary>
		/// Each icon grows to 1.2x and back over 0.4s, staggered 0.2s per index, so with three
		/// icons they pulse in turn starting at 0s, 0.2s and 0.4s. When the last one finishes, the
		/// method calls itself with a fresh snapshot, so icons added meanwhile join the next round.
		/// If the list is empty, no tween is created and no further round is scheduled.
		/// </summary>
		void PLayPianoAnim()
		{
			List<GameObject> tempList = new List<GameObject>(m_TotalItems.ToArray());
			float duration = 0.2f;
			for (int index = 0; index < tempList.Count; index++)
			{
				int tempIndex = index;
				DOTween.Sequence().Append(tempList[index].transform.DOScale(Vector3.one * 1.2f, duration)).Append(tempList[index].transform.DOScale(Vector3.one, duration)).SetEase(Ease.Linear).SetDelay(index * duration)
				.SetLoops(1)
				.OnComplete(() =>
				{
					if (tempIndex == tempList.Count - 1)
					{
						PLayPianoAnim();
					}
				});
			}
		}

		#region task

		/// <summary>
		/// Rebuilds every task icon from the current task list, then fills their progress labels
		/// through OnTaskEventTrigger.
		/// </summary>
		void OnTaskAdd(int key, params object[] param)
		{
			ClearTaskItems();
			for (int index = 0; index < DataClassHandler<GameData>.data.taskData.GetCurrentTaskList().Count; index++)
			{
				var curTask = DataClassHandler<GameData>.data.taskData.GetCurrentTaskList()[index];
				var item = GameObjectPoolMgr.S.Allocate("InfoItemBase").AddMissingComponent<GamingInfoItemBase>();
				item.transform.SetParent(m_Parent);
				item.transform.localPosition = Vector3.zero;
				item.transform.localScale = Vector3.one;
				item.SetTitleIcon(m_ParentPanel, "ui-RightSidebar-7", "ui-RightSidebar-7-mition", string.Format("#{0}", (curTask.id + 1).ToString()));
				item.SetItem(() => {
					UIMgr.S.OpenPanel(UIID.MotivationPanel, MotivationPanel.MotivationTypeEnum.Task, curTask, item);
				});
				m_TaskItems.Add(item);
			}
			OnTaskEventTrigger(0);
		}

		#endregion

		#region bonus
		/// <summary>
		/// The saved end time is read as epoch milliseconds; the bonus icon is restored only while
		/// that time is still ahead and the saved rate, as an int, is above 1, e.g. rate 2 shows
		/// "2X".
		/// </summary>
		void LoadBonus()
		{
			long endTime = long.Parse(DataClassHandler<GameData>.data.spinBonusEndTimeString);
			if (GameExtensions.CurrentTimeMillis() < endTime && (int)DataClassHandler<GameData>.data.spinBonusRate > 1)
			{
				OnWheelFinished(0, DataClassHandler<GameData>.data.spinBonusRate);
				SkillMgr.S.StartSpinBonusTimer();
			}
		}
		#endregion

		void LoadBoxes()
		{
			var boxes = DataClassHandler<GameData>.data.boxData.GetBoxes();
			for (int index = 0; index < boxes.Count; index++)
			{
				OnBoxAdd(-1, boxes[index]);
			}
		}

		void LoadFishStars()
		{
			var boxes = DataClassHandler<GameData>.data.fishData.GetUnClaimFishIds();
			for (int index = 0; index < boxes.Count; index++)
			{
				OnCatchNewFish(-1, boxes[index]);
			}
		}

		/// <summary>
		/// Pops the copy to 2x with an elastic ease over 0.3s, then, after a further 0.3s delay,
		/// shrinks, spins 360 degrees and moves it onto the real icon over duration. With the
		/// default 0.5s the real icon starts growing 0.7s after the pop ends, as the copy is nearly
		/// gone.
		/// </summary>
		void ShowGet(GamingInfoItemBase item, float duration = 0.5f)
		{
			if (trsShowGet == null || item == null)
			{
				return;
			}
			trsShowGet.GetComponent<Image>().sprite = item.imgBG.sprite;
			trsShowGet.GetChild(0).GetComponent<Image>().sprite = item.imgIcon.sprite;

			// Completing the previous tweens first stops an earlier pop from finishing on top of
			// this one.
			trsShowGet.DOKill(true);
			trsShowGet.gameObject.SetActive(true);
			if(m_LastItem != null)
			{
				m_LastItem.transform.DOScale(Vector3.one, 0.2f);
			}
			m_LastItem = item;

			trsShowGet.localPosition = Vector3.zero;
			trsShowGet.localScale = Vector3.zero;
			trsShowGet.localEulerAngles = Vector3.zero;
			trsShowGet.DOScale(Vector3.one * 2, 0.3f).SetEase(Ease.OutElastic).OnComplete(() => {

				trsShowGet.DOScale(Vector3.zero, duration).SetDelay(0.3f);
				trsShowGet.DORotate(new Vector3(0, 0, 360), duration, RotateMode.LocalAxisAdd).SetDelay(0.3f);

				// Briefly moving the item under the copy's parent makes its localPosition usable
				// as the copy's move target in the same space; the original parent is restored
				// right after.
				var tempParent = item.transform.parent;
				item.transform.parent = trsShowGet.parent;
				item.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutElastic).SetDelay(duration + 0.2f);
				trsShowGet.DOLocalMove(item.transform.localPosition, duration).SetDelay(0.3f).OnComplete(() =>
				{
					trsShowGet.gameObject.SetActive(false);
				});
				item.transform.parent = tempParent;
			});
		}

		/// <summary>
		/// Creates one box icon from a BoxDataRecorder in param[0]; key below 0 marks a silent
		/// restore from saved data.
		/// </summary>
		void OnBoxAdd(int key, params object[] param)
		{
			if (param != null && param.Length > 0)
			{
				BoxDataRecorder data = param[0] as BoxDataRecorder;
				GameObject obj = GameObjectPoolMgr.S.Allocate("InfoItemBase");
				obj.transform.SetParent(m_Parent);
				obj.transform.localPosition = Vector3.zero;
				var item = obj.AddMissingComponent<GamingInfoItemBase>();

				BoxTypeEnum boxType = (BoxTypeEnum)data.type;
				string spName = null;
				string spBG = null;
				switch (boxType)
				{
					case BoxTypeEnum.Coin:
						spName = "ui-RightSidebar-1";
						spBG = "ui-Right Sidebar-box";
						break;
					case BoxTypeEnum.Gem:
						spName = "ui-RightSidebar-2";
						spBG = "ui-Right Sidebar-box1";
						break;
					case BoxTypeEnum.Equipment:
						// For equipment boxes the amount string holds the chest color index: 1 to
						// 3 pick their own sprites, any other number falls back to the "box0" set.
						int chestColorIndex = int.Parse(data.amount);
						if (chestColorIndex == 1)
						{
							spName = "ui-RightSidebar-6";
							spBG = "ui-Right Sidebar-boxes-box1";
						}
						else if (chestColorIndex == 2)
						{
							spName = "ui-RightSidebar-5";
							spBG = "ui-Right Sidebar-boxes-box2";
						}
						else if (chestColorIndex == 3)
						{
							spName = "ui-RightSidebar-4";
							spBG = "ui-Right Sidebar-boxes-box3";
						}
						else
						{
							spName = "ui-RightSidebar-3";
							spBG = "ui-Right Sidebar-boxes-box0";
						}
						break;
				}
				item.SetTitleIcon(m_ParentPanel, spName, spBG, null);

				if (key < 0 || trsShowGet == null)
				{
					obj.transform.localScale = Vector3.one;
				}
				else
				{
					obj.transform.localScale = Vector3.zero;
					ShowGet(item);
				}

				// Coin boxes open the panel as Money, gems as Gem and equipment as Item.
				MotivationPanel.MotivationTypeEnum mType = MotivationPanel.MotivationTypeEnum.Money;
				if(boxType == BoxTypeEnum.Equipment)
				{
					mType = MotivationPanel.MotivationTypeEnum.Item;
				}
				else if(boxType == BoxTypeEnum.Gem)
				{
					mType = MotivationPanel.MotivationTypeEnum.Gem;
				}
				item.SetItem(() => {
					UIMgr.S.OpenPanel(UIID.MotivationPanel, mType, data, obj);
				});

				m_BoxItems.Add(obj);
				m_TotalItems.Add(obj);
			}
		}

		/// <summary>
		/// param[0] is the icon GameObject that was handed to the panel; objects not tracked as
		/// boxes are ignored, so a repeated remove recycles nothing twice.
		/// </summary>
		void OnBoxRemove(int key, params object[] param)
		{
			if (param != null && param.Length > 0)
			{
				GameObject obj = param[0] as GameObject;
				if (m_BoxItems.Contains(obj))
				{
					m_BoxItems.Remove(obj);
					m_TotalItems.Remove(obj);
					GameObjectPoolMgr.S.Recycle(obj);
				}
			}
		}

		/// <summary>
		/// param[0] must be a boxed int fish id; every unclaimed fish gets its own star icon.
		/// </summary>
		void OnCatchNewFish(int key, params object[] param)
		{
			if (param != null && param.Length > 0)
			{
				int fishId = (int)param[0];
				GameObject obj = GameObjectPoolMgr.S.Allocate("InfoItemBase");
				obj.transform.SetParent(m_Parent);
				obj.transform.localPosition = Vector3.zero;
				var item = obj.AddMissingComponent<GamingInfoItemBase>();
				item.SetTitleIcon(m_ParentPanel, "ui-RightSidebar-1", "ui-RightSidebar-11-Star", null);
				item.SetItem(() => {
					UIMgr.S.OpenPanel(UIID.MotivationPanel, MotivationPanel.MotivationTypeEnum.FishingStar, (object)fishId, obj);
				});

				if (key < 0 || trsShowGet == null)
				{
					obj.transform.localScale = Vector3.one;
				}
				else
				{
					obj.transform.localScale = Vector3.zero;
					ShowGet(item);
				}

				m_StarItems.Add(obj);
				m_TotalItems.Add(obj);
			}
		}

		/// <summary>
		/// Mirrors OnBoxRemove for star icons, matching on the GameObject passed when the star's
		/// panel was opened.
		/// </summary>
		void OnStarClaim(int key, params object[] param)
		{
			if (param != null && param.Length > 0)
			{
				GameObject obj = param[0] as GameObject;
				if (m_StarItems.Contains(obj))
				{
					m_StarItems.Remove(obj);
					m_TotalItems.Remove(obj);
					GameObjectPoolMgr.S.Recycle(obj);
				}
			}
		}

		#region task
		/// <summary>
		/// Assumes m_TaskItems holds one icon per current task in the same order, as OnTaskAdd
		/// builds it. A progress of 0 shows the task number, e.g. "#3" for id 2; 0.45 shows "45%"
		/// with any culture spacing removed; 1 or more shows "OK".
		/// </summary>
		void OnTaskEventTrigger(int key, params object[] param)
		{
			for (int index = 0; index < DataClassHandler<GameData>.data.taskData.GetCurrentTaskList().Count; index++)
			{
				var curTask = DataClassHandler<GameData>.data.taskData.GetCurrentTaskList()[index];
				float complete = curTask.CheckComplete();
				if (complete == 0)
				{
					m_TaskItems[index].txtProgress.text = string.Format("#{0}", (curTask.id + 1).ToString());
				}
				else
				{
					m_TaskItems[index].txtProgress.text = complete < 1 ? string.Format("{0:P0}", complete).Replace(" ", "") : "OK";
				}
			}
		}
		#endregion

		#region bonus

		/// <summary>
		/// Only one wheel bonus icon exists: it is created on first use and later calls just update
		/// its label and click target. The first param is parsed as a whole number, so a rate of 3
		/// displays "3X".
		/// </summary>
		void OnWheelFinished(int key, params object[] param)
		{
			if(m_WheelBonusItem == null)
			{
				var item = GameObjectPoolMgr.S.Allocate("InfoItemBase").transform;
				item.SetParent(m_Parent);
				item.localPosition = Vector3.zero;
				item.localScale = Vector3.one;
				m_WheelBonusItem = item.gameObject.AddMissingComponent<GamingInfoItemBase>();
			}
			string txtRank = null;
			if (param != null && param.Length > 0)
			{
				int rank = int.Parse(param[0].ToString());
				txtRank = string.Format("{0}X", rank);
				m_WheelBonusItem.SetItem(() => {
					UIMgr.S.OpenPanel(UIID.MotivationPanel, MotivationPanel.MotivationTypeEnum.SpinBonus, rank, m_WheelBonusItem.gameObject);
				});
				m_WheelBonusItem.SetTitleIcon(m_ParentPanel, "ui-RightSidebar-9", "ui-RightSidebar-9-Turntable", txtRank);
			}
		}

		/// <summary>
		/// Recycling and clearing the field lets the next wheel result create a fresh icon.
		/// </summary>
		void OnWheelBonusOver(int key, params object[] param)
		{
			if(m_WheelBonusItem != null)
			{
				GameObjectPoolMgr.S.Recycle(m_WheelBonusItem.gameObject);
				m_WheelBonusItem = null;
			}
		}
		#endregion

		/// <summary>
		/// Returns all task icons to the pool and empties the list so OnTaskAdd can rebuild them in
		/// task order.
		/// </summary>
		void ClearTaskItems()
		{
			m_TaskItems.ForEach(p => {
				GameObjectPoolMgr.S.Recycle(p.gameObject);
			});
			m_TaskItems.Clear();
		}
	}
}
