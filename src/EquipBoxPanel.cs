/*
 * Plays a box-opening reveal for a list of TDEquipment passed on open. The list is sorted in place
 * by ascending equipQua, and its count picks the box art: 8 gives star 1, 24 gives 2, 40 gives 3,
 * and any other count gives 0. After a scale-in and a shake, a coroutine waits 1.1 s and starts a
 * chain: ShowBoxOpen reveals the item at m_ShowIndex, and the finished scale tween of that item's
 * clone calls ShowBoxOpen again until the list runs out. Tapping the mask during the chain shows
 * all remaining items at once; a tap after the end clears everything and closes, and when a
 * GetItemPanel is open it is told to check rewards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Ixberex;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class EquipBoxPanel : AbstractAnimPanel
    {
        [SerializeField] private Button m_BtnCloseMask;
        [SerializeField] private Image m_BoxImage;
        [SerializeField] private Image m_BoxShowEquip;
        [SerializeField] private Image m_GettingIcon;
        [SerializeField] private GameObject m_BaseItem;
        /// <summary>
        /// Index 0 is the local Y where the rising icon starts and index 1 is where it stops, so
        /// both entries must exist.
        /// </summary>
        [SerializeField] private float[] m_ShowPos = { 50f, 150f };
        private Transform m_GettingTrs;

        private List<TDEquipment> m_Equipments;
        private List<GameObject> m_Items;

        /// <summary>
        /// Next item to reveal; shared by the animated chain and the tap-to-skip loop.
        /// </summary>
        private int m_ShowIndex;
        /// <summary>
        /// Once true, the next mask tap closes the panel instead of skipping ahead.
        /// </summary>
        private bool m_TillEnd;
        private ResLoader m_Loader;
        private int m_BoxStar;
        /// <summary>
        /// Looked up on each open and may be null when that panel is not open.
        /// </summary>
        private GetItemPanel m_GetItemPanel;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_GettingTrs = m_GettingIcon.transform.parent;
            m_BtnCloseMask.onClick.AddListener(CloseSelf);
            m_Items = new List<GameObject>();
            m_Loader = ResLoader.Allocate("EquipBoxPanel");
        }

        protected override void OnPanelOpen(params object[] args)
        {
            if (args != null && args.Length > 0)
            {
                m_Equipments = args[0] as List<TDEquipment>;
                if(m_Equipments != null)
                {
                    // Sorting in place reorders the caller's list and makes the lowest equipQua
                    // appear first.
                    m_Equipments.Sort((a, b) =>
                    {
                        return a.equipQua.CompareTo(b.equipQua);
                    });
                } 
                m_BoxStar = 0;
                // For example, a list of 24 items selects the sprite "icon-boxes-box2-big".
                if(m_Equipments.Count == 8)
                {
                    m_BoxStar = 1;
                }
                else if (m_Equipments.Count == 24)
                {
                    m_BoxStar = 2;
                }
                else if (m_Equipments.Count == 40)
                {
                    m_BoxStar = 3;
                }
                m_BoxImage.sprite = GameExtensions.FindSprite(m_Loader, "BonusSpritesData", string.Format("icon-boxes-box{0}-big", m_BoxStar));
            }
            m_BoxImage.transform.localScale = Vector3.zero;
            m_BoxImage.transform.DOScale(Vector3.one,0.3f);

            Vector3 rotate = new Vector3(0, 0, 5);
            float dur = 0.13f;
            // Rotates to z 5°, then -10°, then 5°, at 0.13 s each, repeated 3 times, for about
            // 1.17 s.
            DOTween.Sequence().Append(m_BoxImage.transform.DOLocalRotate(rotate, dur))
            .Append(m_BoxImage.transform.DOLocalRotate(-2*rotate, dur))
            .Append(m_BoxImage.transform.DOLocalRotate(rotate,dur))
            .SetEase(Ease.Linear).SetLoops(3);
            m_GetItemPanel = TMonoSingleton<UIMgr>.S.FindPanel(UIID.GetItemPanel)as GetItemPanel;
            m_BoxShowEquip.gameObject.SetActive(false);
            m_ShowIndex = 0;
            m_TillEnd = false;
            StartCoroutine(StartShowBox());
        }

        IEnumerator StartShowBox()
        {
            yield return new WaitForSeconds(1.1f);
            m_BoxShowEquip.gameObject.SetActive(true);
            ShowBoxOpen();
        }

        void ShowBoxOpen()
        {
            m_BoxImage.sprite = GameExtensions.FindSprite(m_Loader, "BonusSpritesData", string.Format("icon-boxes-box{0}(open)", m_BoxStar));
            // The chain ends here when the index reaches the count, which is what unlocks closing.
            if(m_Equipments != null && m_ShowIndex < m_Equipments.Count)
            {
                ShowGetItem(m_Equipments[m_ShowIndex++]);
            }
            else
            {
                m_TillEnd = true;
            }
        }

        void ShowGetItem(TDEquipment conf)
        {
            // Passing true jumps any running tweens to their end state before the new ones start,
            // so a fast chain never stacks tweens.
            m_BoxImage.DOKill(true);
            Anim.PlayJellyEffect(m_BoxImage.transform, 1.15f, 0.3f, 1);
            m_GettingTrs.DOKill(true);
            // Start pose below the target: Y at m_ShowPos[0], turned -180° and scaled to zero,
            // then tweened over 0.5 s to full size, no rotation and Y at m_ShowPos[1].
            m_GettingTrs.transform.localPosition = new Vector3(0, m_ShowPos[0], 0);
            m_GettingTrs.transform.localEulerAngles = new Vector3(0, 0, -180);
            m_GettingTrs.transform.localScale = Vector3.zero;
            m_GettingTrs.GetComponent<Image>().color = conf.EquipColor;
            m_GettingIcon.sprite = FindSprite(conf.equipIcon, true);
            m_GettingTrs.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutExpo);
            m_GettingTrs.DORotate(Vector3.zero, 0.5f, RotateMode.Fast).SetEase(Ease.OutSine);
            m_GettingTrs.DOLocalMoveY(m_ShowPos[1], 0.5f).OnComplete(() =>
            {
                // The clone shares the template's parent and starts at the local origin; its 0.3 s
                // growth to 0.6 scale triggers the next reveal when it finishes.
                GameObject eqGo = GameObject.Instantiate(m_BaseItem);
                eqGo.SetActive(true);
                eqGo.transform.SetParent(m_BaseItem.transform.parent);
                eqGo.transform.localPosition = Vector3.zero;
                eqGo.transform.localScale = Vector3.zero;
                eqGo.transform.DOScale(Vector3.one * 0.6f, 0.3f).SetEase(Ease.InOutElastic).OnComplete(() => 
                {
                    ShowBoxOpen();
                });
                eqGo.GetComponent<Image>().color = conf.EquipColor;
                eqGo.transform.GetChild(0).GetComponent<Image>().sprite = m_GettingIcon.sprite;
                m_Items.Add(eqGo);
            });
        }

        /// <summary>
        /// Puts the icon and a clone straight into their end state with no tweens, so it does not
        /// continue the chain.
        /// </summary>
        void ShowGetItemAtOnce(TDEquipment conf)
        {
            m_GettingTrs.DOKill(true);
            m_GettingTrs.transform.localPosition = new Vector3(0, m_ShowPos[1], 0);
            m_GettingTrs.transform.localEulerAngles = Vector3.zero;
            m_GettingTrs.transform.localScale = Vector3.one;
            m_GettingTrs.GetComponent<Image>().color = conf.EquipColor;
            m_GettingIcon.sprite = FindSprite(conf.equipIcon, true);

            GameObject eqGo = GameObject.Instantiate(m_BaseItem);
            eqGo.SetActive(true);
            eqGo.transform.SetParent(m_BaseItem.transform.parent);
            eqGo.transform.localPosition = Vector3.zero;
            eqGo.transform.localScale = Vector3.one * 0.6f;
            eqGo.GetComponent<Image>().color = conf.EquipColor;
            eqGo.transform.GetChild(0).GetComponent<Image>().sprite = m_GettingIcon.sprite;
            m_Items.Add(eqGo);
        }

        protected override void BeforDestroy()
        {
            base.BeforDestroy();
            m_BtnCloseMask.onClick.RemoveAllListeners();
        }

        void CloseSelf()
        {
            if (m_TillEnd)
            {
                TMonoSingleton<AudioMgr>.S.PlaySound(SoundButton.defaultClickSound);
                // Clearing the list and destroying the clones leaves nothing behind for the next
                // open.
                m_Equipments.Clear();
                m_Items.ForEach(p => Destroy(p));
                m_Items.Clear();
                if(m_GetItemPanel != null)
                {
                    CloseSelfPanel();
                    m_GetItemPanel.CheckReward();
                }
                else
                {
                    HideSelfWithAnim();
                }
            }
            else
            {

                // Advancing m_ShowIndex here means a chain callback still in flight finds no items
                // left.
                for (int i = m_ShowIndex; i < m_Equipments.Count; i++)
                {
                    m_ShowIndex++;
                    ShowGetItemAtOnce(m_Equipments[i]);
                }

                m_TillEnd = true;
            }

        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            // The panel closes itself once its hide animation has finished.
            this.CloseSelfPanel();
        }
    }
}
