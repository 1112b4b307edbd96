using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Noise texture of the water; the effect control only keeps a reference to it.
    /// </summary>
    public class FbmTextureTest : MonoBehaviour
    {
    }
}
