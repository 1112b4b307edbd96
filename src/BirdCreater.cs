/*
 * A spawner that asks FishMgr to create a bird each time its jittered countdown runs out.
 */
using UnityEngine;
using Ixberex;
namespace SydaTia.Game {
	public class BirdCreater:TimeCreater
	{

		public BirdCreater(float time) : base(time)
		{
			Init (time);
		}

		public override void Create()
		{
            TMonoSingleton<FishMgr>.S.CreateBird();
		}
	}

}
