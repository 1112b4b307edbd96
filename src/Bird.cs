/*
 * Declares a base component that stores its owner entity and has empty lifecycle hooks. Also
 * declares a bird entity in the water, built from a pooled model and a straight-line move to an
 * end point. When caught, the bird stops auto-rotating and switches its model to the hit state. It
 * then sends its screen position in a gem-fly event and logs an analytics event. While the model
 * reports a hit, CallRemove only sets a flag. Tick then completes the removal once the entity is
 * active and the model has reported its gem collected.
 */
using DG.Tweening;
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class BaseComponent
    {
        protected EntityBase m_Owner;

        public virtual void InitComponent(EntityBase owner)
        {
            m_Owner = owner;
        }

        public virtual void Start(){}
        public virtual void Tick(float deltaTime){}
        public virtual void OnDestory(){}
        public virtual void OnDrawGizmos(){}
    }

    public class Bird : EntityInWater
    {
        /// <summary>
        /// Set when removal is requested after the bird was hit; Tick polls it until the gem is
        /// collected.
        /// </summary>
        private bool m_WaitCollect;
        public Bird(ResLoader loader, string prefeb, Vector3 pos, Vector3 endpos) : base(loader)
        {
            // The model has to be loaded before the move component is built, because the move
            // drives its ObjModel.
            m_Model = this.AddComponent<BirdModel>(new BirdModel(loader));
            (m_Model as BirdModel).LoadModelObject(prefeb, pos);

            m_Move = this.AddComponent<InWaterMove>(new InWaterMove(m_Model.ObjModel));
            m_Move.LoadMove(endpos, InWaterMoveType.Line);
        }
        public EntityModel modelCtrl
        {
            get
            {
                return m_Model;
            }
        }

        protected override void Start() {
            base.Start();
            m_WaitCollect = false;
            m_Width = 0.5f;

            TMonoSingleton<AudioMgr>.S.PlaySound("Effect_bird");
        }

        public override void Tick(float dt){
            base.Tick(dt);

            // Deferred removal runs only when all three hold: removal was asked for, the entity is
            // still active, and the controller's collected callback has fired.
            if(m_WaitCollect && (_eEntityState == EntityStateEnum.Active)
                && (m_Model as BirdModel).IsGetGem)
            {
                base.CallRemove();
            }
        }

        protected override void OnDesotrySelf()
        {
            base.OnDesotrySelf();
            // The bird's GameObject came from the pool in BirdModel.LoadModelObject, so it goes
            // back there when the entity is destroyed.
            GameObjectPoolMgr.S.Recycle((m_Model as BirdModel).ObjModel);
        }

        protected override void DisposeGC()
        {
            base.DisposeGC();
            m_Knife = null;
            m_Model = null;
        }

        public override void CallRemove()
        {
            // An unhit bird is removed at once; a hit bird waits for Tick to see IsGetGem.
            if (!(m_Model as BirdModel).IsHit)
            {
                base.CallRemove();
            }
            else
            {
                m_WaitCollect = true;
            }
        }

        public override void OnCatched(bool needface = true, float dur = 0.8f)
        {
            base.OnCatched(true, 0.8f);
            m_Move.EnableAutoRotate(false);
            (m_Model as BirdModel).SwitchBird();
            // The screen position is packed as "x|y|z" text for the OnGemFly event, for example
            // "120.5|300|10".
            Vector3 pos = GameCamMgr.S.gameplayCamera.WorldToScreenPoint(m_Model.TrsModel.position);
            TSingleton<EventSystem>.S.Send(EventID.OnGemFly, 
                string.Format("{0}|{1}|{2}",pos.x,pos.y,pos.z),
                1, false);
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("ClickBonus", "Bird");
        }
    }
}
