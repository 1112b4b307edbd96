/*
 * Finds the updater that fills an upgrade row by class name, keeping one shared instance per name
 * in a static map. A miss creates the instance by reflection and caches it. A failed creation is
 * cached as null too, so a bad name is logged on its first request only and later calls return
 * null without logging.
 */
using System;
using Ixberex;
using System.Collections.Generic;

namespace SydaTia.Game
{
    public class ButtonUpdater
    {
        protected static Dictionary<string, ButtonUpdater> m_UpdaterMap = new Dictionary<string, ButtonUpdater>();

        /// <summary>
        /// The base version does nothing; subclasses call it first and then set up the row's parts.
        /// </summary>
        public virtual void UpdateButtonUI(GamingUpgradePrefab item, UpgradeHandler handler, int id)
        {

        }

        public static ButtonUpdater GetUpdater(string name)
        {
            ButtonUpdater updater = null;
            if (!m_UpdaterMap.TryGetValue(name, out updater))
            {
                updater = CreateButtonUpdater(name);
                m_UpdaterMap.Add(name, updater);
            }

            return updater;
        }

        protected static ButtonUpdater CreateButtonUpdater(string className)
        {
            if (string.IsNullOrEmpty(className))
            {
                return null;
            }

            // Type.GetType without an assembly name searches only the calling assembly and the
            // core library, so names must be namespace-qualified, e.g.
            // SydaTia.Game.CoreUpgradeUpdater.
            Type tp = Type.GetType(className);
            if (null == tp)
            {
                Log.e("Not Find ButtonUpdater Class:" + className);
                return null;
            }

            try
            {
                // The true argument allows a non-public parameterless constructor; a type that is
                // not a ButtonUpdater gives null from the cast.
                object payLoad = Activator.CreateInstance(tp, true);
                return payLoad as ButtonUpdater;
            }
            catch (Exception e)
            {
                Log.e(e);
            }

            return null;
        }
    }
}
