/*
 * Declares BasicHandler, a class with no fields or methods.
 */
namespace SydaTia.Game
{
    using UnityEngine;
    using Steer2D;
    using DG.Tweening;
    using Ixberex;

    public class BasicHandler
    {
    }
}
