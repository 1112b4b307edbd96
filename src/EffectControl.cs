/*
 * Registers effect prefabs in the shared GameObjectPoolMgr, then hands out pooled objects and
 * animates them with DOTween. Each pool is keyed by the prefab's load name, and the Play methods
 * allocate from those same keys. Sprite and gem effects go back to their pools when their final
 * tween completes. InitEffectControl must run before any Play method, because it sets the loader
 * and fills the pools. Quality switching turns both water renderers on or off together and saves
 * the choice in PlayerPrefs. Water colour changes tint the refraction renderer's material but keep
 * its shared material's alpha.
 */
using Ixberex;
using System;
using UnityEngine;
using DG.Tweening;

namespace SydaTia.Game
{
    public class EffectControl : TMonoSingleton<EffectControl>
    {
        /// <summary>
        /// Parent for effects placed by PlayParticleSystem and PlayWaterEffect; the other Play
        /// methods use a parent passed in by the caller.
        /// </summary>
        [SerializeField] private Transform m_EffectRoot;

        [SerializeField] private KnifeLine m_Knife;

        public KnifeLine Knife { get { return m_Knife; } }

        private ResLoader m_ResLoader;

        [SerializeField]
        private Renderer m_WaterRefractRender;
        [SerializeField]
        private Renderer m_Water2dRender;

        /// <summary>
        /// Tracks whether water effects are on. Init copies it from the refraction renderer, and
        /// SwitchQuality flips it.
        /// </summary>
        private bool m_WaterEffRendering;

        [SerializeField]
        private LighteningCtrller m_Lightning;

        [SerializeField]
        private FbmTextureTest m_WaterNoise;

        /// <summary>
        /// Also subscribes ShowLevelUpEft, so a ShowLevelUpEft event puts stars on the current
        /// boat.
        /// </summary>
        public void InitEffectControl(ResLoader loader)
        {
            Log.i("InitEffectControl.");

            m_ResLoader = loader;

            Init();

            TSingleton<EventSystem>.S.Register(EventID.ShowLevelUpEft, ShowLevelUpEft);
        }

        private void Init()
        {
            // Each pool key must match the string that a Play method later passes to Allocate.
            GameObject prefab = m_ResLoader.LoadSync("WaterEffect") as GameObject;
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool("WaterEffect", prefab,30,10);

            prefab = m_ResLoader.LoadSync("PS_Stars") as GameObject;
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool("PS_Stars", prefab,10,2);

            prefab = m_ResLoader.LoadSync("Eff_DiamondGet") as GameObject;
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool("Eff_DiamondGet", prefab, 20, 1);

            prefab = m_ResLoader.LoadSync("Eff_DiamondBigGet") as GameObject;
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool("Eff_DiamondBigGet", prefab, 20, 1);

            prefab = m_ResLoader.LoadSync("PS_BossSplash") as GameObject;
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool("PS_BossSplash", prefab, 10, 2);

            prefab = m_ResLoader.LoadSync("PS_Moving") as GameObject;
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool("PS_Moving", prefab, 5, 1);

            prefab = m_ResLoader.LoadSync("WaterBub") as GameObject;
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool("WaterBub", prefab, 5, 1);

            // The flag starts from the refraction renderer's inspector state; the 2D water
            // renderer only follows it once SwitchQuality or SetQuality runs.
            m_WaterEffRendering = m_WaterRefractRender.enabled;
        }

        /// <summary>
        /// Clear removes particles left over from the pooled object's previous use before it
        /// replays at the new position. The ParticleSystem must be on p itself.
        /// </summary>
        protected void PlayParticleSystem(GameObject p, Vector3 position)
        {
            var ps = p.GetComponent<ParticleSystem>();

            ps.Clear();
            ps.transform.SetParent(m_EffectRoot);
            ps.transform.position = position;
            ps.Play();
        }

        /// <summary>
        /// Returns -1 for a looping system that emits and 0 when emission is off. Otherwise it
        /// returns start delay plus start lifetime, or, when the rate-over-distance multiplier is
        /// positive, delay plus the larger of duration and lifetime. Example: delay 0.2, duration
        /// 1, lifetime 0.5 gives 0.7, or 1.2 when rate over distance is 2.
        /// </summary>
        float ParticleSystemLength(ParticleSystem ps)
        {
            float startLength = 0.0f;

            if (ps.emission.enabled)
            {
                if (ps.main.loop)
                {
                    return -1;
                }
                else
                {
                    float length = 0.0f;
                    if (ps.emission.rateOverDistanceMultiplier <= 0.0f)
                    {
                        length = ps.main.startDelayMultiplier + ps.main.startLifetimeMultiplier;
                    }
                    else
                    {
                        length = ps.main.startDelayMultiplier + Mathf.Max(ps.main.duration, ps.main.startLifetimeMultiplier);
                    }

                    // startLength is still 0 here, so a zero or negative length leaves the result
                    // at 0.
                    if (length > startLength)
                    {
                        startLength = length;
                    }
                }
            }

            return startLength;
        }

        /// <summary>
        /// Flips the current state and stores it as 1 or 0 under the same PlayerPrefs key that
        /// SetQuality writes.
        /// </summary>
        public void SwitchQuality()
        {
            m_WaterEffRendering = !m_WaterEffRendering;
            m_WaterRefractRender.enabled = m_WaterEffRendering;
            m_Water2dRender.enabled = m_WaterEffRendering;
            PlayerPrefs.SetInt("Quailty123123", m_WaterEffRendering ? 1 : 0);
        }

        /// <summary>
        /// Same as SwitchQuality, but sets the given state instead of toggling.
        /// </summary>
        public void SetQuality(bool quality)
        {
            m_WaterEffRendering = quality;
            m_WaterRefractRender.enabled = m_WaterEffRendering;
            m_Water2dRender.enabled = m_WaterEffRendering;
            PlayerPrefs.SetInt("Quailty123123", m_WaterEffRendering ? 1 : 0);
        }

        /// <summary>
        /// Plays one bubble particle, then two sprites that each start rotated at random, with zero
        /// scale and zero alpha. Each sprite fades in over duration, fades out over another
        /// duration, and grows to 1.1 over 2×duration before being recycled. The second sprite
        /// starts 0.35 s later. With the default 0.5 the first sprite is recycled at 1.0 s and the
        /// second at 1.35 s.
        /// </summary>
        public void PlayWaterEffect(Vector3 pos, float duration = 0.5f)
        {
            GameObject bubble = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("WaterBub");
            PlayParticleSystem(bubble,pos);

            for (int i = 0; i < 2; i++)
            {
                GameObject effect = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("WaterEffect");
                effect.transform.SetParent(m_EffectRoot);
                effect.transform.position = pos;
                effect.transform.localEulerAngles = new Vector3(0, 0, RandomHelper.Range(0, 360));
                effect.transform.localScale = Vector3.zero;
                // Stops any tween still attached to the reused pooled object, so it can't
                // overwrite the new scale. Killing a tween does not run its recycle callback.
                effect.transform.DOKill();

                SpriteRenderer spr = effect.GetComponent<SpriteRenderer>();
                // Same for a colour tween left on the sprite.
                spr.DOKill();
                spr.color = new Color(spr.color.r, spr.color.g, spr.color.b, 0.0f);
                spr.DOFade(1, duration).OnComplete(() => spr.DOFade(0, duration)).SetDelay(0.35f * i);

                effect.transform.DOScale(Vector3.one * 1.1f, duration * 2f).OnComplete(() =>
                {
                    TMonoSingleton<GameObjectPoolMgr>.S.Recycle(effect);
                }).SetDelay(0.35f * i);
            }

            
        }

        /// <summary>
        /// If the pool returns nothing, the callback still runs right away, so callers waiting on
        /// it are not left hanging.
        /// </summary>
        public void PlayGetDiamondEffect(Transform trs, Vector3 src, Vector3 des, Action callback = null, float duration = 0.6f)
        {
            GameObject effect = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("Eff_DiamondGet");

            if (null == effect)
            {
                if (null != callback)
                {
                    callback();
                }
                return;
            }

            effect.AddMissingComponent<ParticleCtrller>().SetMaxTimeUseless();
            effect.transform.SetParent(trs.parent);

            // The source is converted from the gameplay camera to UI space, so src is a screen
            // point of that camera while des is local to trs.parent.
            GameExtensions.ScreenPosition2UIPosition(TMonoSingleton<GameCamMgr>.S.gameplayCamera,
                TMonoSingleton<UIMgr>.S.uiRoot.uiCamera,
                src, effect.transform);

            // The gem holds in place for 1 s, then shrinks and moves over duration; the callback
            // runs before the object is recycled, so a reused gem starts again at full size.
            effect.transform.localScale = Vector3.one;
            // The gem takes 1 + duration seconds in total; with the default that is 1.6 s.
            effect.transform.DOScale(Vector3.one * 0.5f, duration).SetDelay(1f);
            effect.transform.DOLocalMove(des, duration).SetDelay(1f).OnComplete(() =>
            {
                if (null != callback)
                {
                    callback();
                }
                TMonoSingleton<GameObjectPoolMgr>.S.Recycle(effect);
            });
        }

        /// <summary>
        /// Works like PlayGetDiamondEffect, except src is used directly as a world position with no
        /// camera conversion. It holds for 0.5 s, so the default total is 1.1 s.
        /// </summary>
        public void PlayGetDiamondBigEffect(Transform trs, Vector3 src, Vector3 des, Action callback = null, float duration = 0.6f)
        {
            GameObject effect = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("Eff_DiamondBigGet");

            if (null == effect)
            {
                if (null != callback)
                {
                    callback();
                }
                return;
            }

            effect.transform.SetParent(trs.parent);
            effect.transform.position = src;
            effect.transform.localScale = Vector3.one;

            effect.transform.DOScale(Vector3.one * 0.5f, duration).SetDelay(0.5f);
            effect.transform.DOLocalMove(des, duration).SetDelay(0.5f).OnComplete(() =>
            {
                if (null != callback)
                {
                    callback();
                }
                TMonoSingleton<GameObjectPoolMgr>.S.Recycle(effect);
            });
        }

        public void PlayBoatUpEffect(Transform parent, int lvlScale = 1)
        {
            GameObject star = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("PS_Stars");
            star.transform.SetParent(parent);
            star.transform.localPosition = Vector3.zero;
            // The stars scale at twice lvlScale; for example, lvlScale 3 gives scale 6.
            star.transform.localScale = Vector3.one * 2f * lvlScale;

            star.AddMissingComponent<ParticleCtrller>();
        }

        /// <summary>
        /// Returns the ParticleCtrller so the caller can keep hold of the trail. Scale is lvlScale,
        /// not doubled.
        /// </summary>
        public ParticleCtrller PlayBoatMoveEffect(Transform parent, int lvlScale = 1)
        {
            GameObject move = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("PS_Moving");
            move.transform.SetParent(parent);
            move.transform.localPosition = Vector3.zero;
            move.transform.localScale = Vector3.one * lvlScale;

            return move.AddMissingComponent<ParticleCtrller>();
        }

        public void PlayBigFishEffect(Transform parent, Vector3 offset, int lvlScale = 1)
        {
            GameObject boss = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("PS_BossSplash");
            boss.transform.SetParent(parent);
            // The offset is in the parent's local space.
            boss.transform.localPosition = offset;
            boss.transform.localScale = Vector3.one * lvlScale;

            boss.AddMissingComponent<ParticleCtrller>();
        }

        /// <summary>
        /// Looks up the map row for id; an unknown id does nothing. Keeps the shared material's
        /// alpha and changes only RGB. Accessing material gives this renderer its own material
        /// instance, so the shared material's alpha stays the reference.
        /// </summary>
        public void ChangeWaterColor(int id, float duration = 0)
        {
            var data = TDMapTable.GetData(id);
            if (data != null)
            {
                var color = new Color(data.WaterColor.r, data.WaterColor.g, data.WaterColor.b, m_WaterRefractRender.sharedMaterial.color.a);

                if (duration > 0)
                {
                    // Stops any colour tween still running, so two overlapping changes don't fight
                    // over the colour.
                    m_WaterRefractRender.material.DOKill();
                    m_WaterRefractRender.material.DOColor(color, duration);
                }
                else
                {
                    m_WaterRefractRender.material.color = color;
                }
            }
        }

        /// <summary>
        /// Same as the id overload, but takes an explicit colour; golden time uses this to tint the
        /// water.
        /// </summary>
        public void ChangeWaterColor(Color color, float duration = 0)
        {
            var newColor = new Color(color.r, color.g, color.b, m_WaterRefractRender.sharedMaterial.color.a);

            if (duration > 0)
            {
                m_WaterRefractRender.material.DOKill();
                m_WaterRefractRender.material.DOColor(newColor, duration);
            }
            else
            {
                m_WaterRefractRender.material.color = newColor;
            }
        }

        /// <summary>
        /// Shows or hides the lightning object according to state.
        /// </summary>
        public void ShowWaterNoise(bool state, float duration = 1)
        {
            if (state == true)
            {
                m_Lightning.gameObject.SetActive(true);
            }
            else
            {
                m_Lightning.gameObject.SetActive(false);
            }
        }

        #region OnEvent
        /// <summary>
        /// Handler for the ShowLevelUpEft event; plays stars at the default scale on the current
        /// boat's model.
        /// </summary>
        private void ShowLevelUpEft(int key, params object[] param)
        {
            PlayBoatUpEffect(TMonoSingleton< BoatMgr>.S.GetBoat().modelCtrl.TrsModel);
        }
        #endregion

    }

}
