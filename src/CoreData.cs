/*
 * Keeps the core level, the crew count and the per-skill effect levels, with a lazily built
 * id-to-effect map that mirrors the effect list. Raising the core level adds, at level 0, any
 * carrier skills the new level unlocks according to the upgrade tables, then calls BoatMgr and
 * sends OnCoreLvlAdd. ClearCore sets every level back to zero but keeps the effect entries.
 */
using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
	// 核心升级数据
	public class CoreData : DataDirtyHandler
	{
		public EInt coreLvl;

        public EInt crewCount;

        public List<CoreEffectData> lstEffDatas;

		private Dictionary<int,CoreEffectData> m_DictEffDatas;

        /// <summary>
        /// The map is built only once, from lstEffDatas, and the dirty recorder is attached to each
        /// loaded entry. Entries added directly to the list afterwards are not found by lookups,
        /// and a duplicate id in the list makes Dictionary.Add throw.
        /// </summary>
        public Dictionary<int,CoreEffectData> GetEffMap(){
			
			if(null == m_DictEffDatas){
				m_DictEffDatas = new Dictionary<int, CoreEffectData>();
                if (lstEffDatas == null)
                {
                    lstEffDatas = new List<CoreEffectData>();
                }
                else
                {
                    for (int i = lstEffDatas.Count - 1; i >= 0; i--)
                    {
                        lstEffDatas[i].SetDirtyRecorder(m_Recorder);
                        m_DictEffDatas.Add(lstEffDatas[i].id, lstEffDatas[i]);
                    }
                }
				
			}
			return m_DictEffDatas;
		}

        public CoreEffectData GetCoreEffData(int id) {
			CoreEffectData data = null;
			GetEffMap().TryGetValue(id, out data);
			return data;
		}

        public void AddCoreLvl() {
            coreLvl = coreLvl + 1;
            // Runs after the increment so that skills unlocked by the new level are added.
            CheckCoreEffs();
            SetDataDirty();
            BoatMgr.S.LevelUp();
            EventSystem.S.Send(EventID.OnCoreLvlAdd);
        }

        public void AddCoreEffLvl(int id) {
            if (GetEffMap().ContainsKey(id))
            {
                // m_DictEffDatas is non-null here because GetEffMap in the condition has just
                // built it.
                m_DictEffDatas[id].AddLvl();
            }
            else {
                Debug.Log("newnewnew"+id);
                CoreEffectData newEff = new CoreEffectData();
                newEff.SetDirtyRecorder(m_Recorder);
                newEff.id = id;
                newEff.effLvl = 0;
                // A new effect starts at 0 and is raised once, so its first stored level is 1.
                newEff.AddLvl();
                GetEffMap().Add(id,newEff);
                lstEffDatas.Add(newEff);
            }
            SetDataDirty();
        }

        // 检查是否需要新添加技能
        public void CheckCoreEffs() {
            // int.Parse throws if a keyName in the CarrierSkill group is not numeric. A key with
            // no matching skill returns null and is skipped.
            TDUpgradeItemTable.DictGroupItems[(int)UpgradeTypeEnum.CarrierSkill].ForEach((p) => {
                TDCarrierSkill skill = TDCarrierSkillTable.GetData(int.Parse(p.keyName));
                // The comparison is strict: a skill whose lvlLimit is 3 is added only once coreLvl
                // reaches 4, and ids already in the map are never added twice.
                if (p.lvlLimit < (int)coreLvl && skill != null && !GetEffMap().ContainsKey(skill.id))
                {
                    CoreEffectData newEff = new CoreEffectData();
                    newEff.SetDirtyRecorder(m_Recorder);
                    newEff.id = skill.id;
                    newEff.effLvl = 0;
                    GetEffMap().Add(skill.id, newEff);
                    lstEffDatas.Add(newEff);
                    SetDataDirty();
                }
            });
        }

        public void ClearCore() {
            coreLvl = 0;
            lstEffDatas.ForEach((p)=> {
                p.effLvl = 0;
                p.SetDataDirty();
            });
            EventSystem.S.Send(EventID.OnCoreLvlAdd);
            SetDataDirty();
        }
    }

    public class CoreEffectData : DataDirtyHandler {
        public int id;
        public int effLvl;

        public void AddLvl() {
            effLvl++;
            SetDataDirty();
        }
    }
}
