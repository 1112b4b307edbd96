using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Loads assets by name over Resources and keeps them until released; each owner allocates
    /// its own loader.
    /// </summary>
    public class ResLoader
    {
        private Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();

        public static ResLoader Allocate(string ownerName)
        {
            return new ResLoader();
        }

        public Object LoadSync(string assetName)
        {
            Object asset;
            if (!m_Assets.TryGetValue(assetName, out asset))
            {
                asset = Resources.Load(assetName);
                m_Assets.Add(assetName, asset);
            }
            return asset;
        }

        /// <summary>
        /// The sprite named spriteName in the sprite atlas atlasName.
        /// </summary>
        public Sprite FindSprite(string atlasName, string spriteName)
        {
            return Resources.Load<Sprite>(atlasName + "/" + spriteName);
        }

        public void ReleaseRes(string assetName)
        {
            m_Assets.Remove(assetName);
        }
    }

    /// <summary>
    /// The game's sprite handler; the game only makes it, sprites are found through ResLoader.
    /// </summary>
    public class SpritesHandler
    {
    }
}
