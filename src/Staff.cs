/*
 * The cat crew member on the boat. Construction loads the cat prefab through StaffModel and
 * applies the skin saved in PlayerPrefs under "CatSkin", which defaults to 1. GetFish runs a
 * coroutine on GameplayMgr that plays the catch animation and spawns a fish at the cat's fish
 * bone. The coroutine then waits on the fish's animation before marking the fish caught.
 */
using System.Collections;
using Ixberex;

using UnityEngine;

namespace SydaTia.Game
{
    public class Staff : EntityBase
    {
        private StaffModel m_Model;
        private int m_Type;
        public Staff(ResLoader loader, int type)
        {
            m_Type = type;
            m_Model = AddComponent<StaffModel>(new StaffModel(loader, type));
            LoadRes();
            // Loading must come first, because the skin is applied to the skeleton that LoadAnim
            // picks up.
            SetSkin(PlayerPrefs.GetInt("CatSkin", 1));
        }

        private void LoadRes()
        {
            m_Model.LoadModelObject();
        }

        public void GetFish()
        {
            // The coroutine runs on GameplayMgr.
            TMonoSingleton<GameplayMgr>.S.StartCoroutine(GenerateFish());
        }

        IEnumerator GenerateFish()
        {
            m_Model.modelAnim.PlayFishAnim();

            // This rate adds skills 1005 and 1011, whereas the fish spawners add 1005 and 1017.
            BigInteger skillrate = TSingleton<SkillMgr>.S.GetValueById(1005) + TSingleton<SkillMgr>.S.GetValueById(1011);
            int id = TMonoSingleton<FishMgr>.S.RandomFishId(int.Parse(skillrate.ToString()));
            var fish = TMonoSingleton<FishMgr>.S.CreateFish(id, GetFishNoodPos() , Vector3.one * 500, false);
            // The fish is marked caught only after FishAnim has been yielded.
            yield return fish.FishAnim;
            fish.OnCatched(true, 0.8f);
        }

        public Vector3 GetFishNoodPos()
        {
            return m_Model.modelAnim.GetFishNodePos();
        }

        public void SetPos(Vector3 pos,float rotatez)
        {
            m_Model.GetTrans().localPosition = pos;
            m_Model.GetTrans().localRotation = Quaternion.Euler(0, 0, rotatez);
        }

        public void SetSkin(int id)
        {
            // The id is saved even when TDCrewTable has no row for it; in that case the visible
            // skin is left unchanged.
            PlayerPrefs.SetInt("CatSkin", id);
            var data = TDCrewTable.GetData(id);
            if (data != null)
            {
                if (m_Model != null)
                {
                    m_Model.modelAnim.SetSkin(string.Format("cat_{0}", id));
                }
            }
        }

    }
}
