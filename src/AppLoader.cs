/*
 * Reads the ApplicationMgr singleton in Awake and logs its type name, then destroys its own
 * GameObject in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// App加载
    /// </summary>
    public class AppLoader : MonoBehaviour
    {
        void Awake()
        {
            Log.i("Init[{0}]", ApplicationMgr.S.GetType().Name);
        }

        void Start()
        {
            Destroy(gameObject);
        }

    }
}
