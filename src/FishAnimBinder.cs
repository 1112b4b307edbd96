/*
 * Sets up the shadow and upper Spine animations of a fish. SwitchQuality chooses between a static
 * shadow sprite in low quality and the animated shadow in high quality. SetShadowState toggles
 * renderers so that either the shadows or the upper animation draws. LoadAnim loads the shadow
 * material through ResLoader, picks the shadow loop by fish type, tints it grey, scales both
 * animations and places the shadow rotated and behind.
 */
namespace SydaTia.Game
{
    using UnityEngine;
    using Spine.Unity;
    using Ixberex;

    public class FishAnimBinder : MonoBehaviour
    {
        public SpriteRenderer sprShadow;
        public SkeletonAnimation animShadow;
        public SkeletonAnimation animUp;

        public void SwitchQuality(bool high)
        {
            if (sprShadow != null)
            {
                // false == high shows the sprite only in low quality, the inverse of the animated
                // shadow on the next line.
                sprShadow.gameObject.SetActive(false == high);
            }          
            animShadow.gameObject.SetActive(high);
        }

        public void SetShadowState(bool state)
        {
            if (sprShadow)
            {
                sprShadow.gameObject.SetActive(state);
            }
            animShadow.GetComponent<Renderer>().enabled = state;
            animUp.GetComponent<Renderer>().enabled = !state; 
        }
        
        public void LoadSprite(ResLoader loader, string spr)
        {
            if (sprShadow != null)
            {
                // Same sorting order and -90 degree Z rotation that LoadAnim gives the animated
                // shadow.
                sprShadow.sortingOrder = -10;
                sprShadow.transform.rotation = Quaternion.Euler(0f, 0, -90f);
            }
        }

        public void LoadAnim(ResLoader loader, string assetShadow, string assetUp, TDFish data, float scaleRate = 1f, float scaleRateUp = 1f)
        {
            var material = loader.LoadSync(data.fishAnimationShadowMat) as Material;
            
            // Fish type 3 gets the fish_d loop; every other type gets fish_y.
            if (3 == data.fishType)
                animShadow.AnimationState.SetAnimation(0, "fish_d", true);
            else
                animShadow.AnimationState.SetAnimation(0, "fish_y", true);

            animShadow.gameObject.GetComponent<MeshRenderer>().material = material;
            // Unity's Renderer.material returns this renderer's own material instance, so the
            // half-transparent grey tint affects only this fish.
            animShadow.gameObject.GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(0.3f, 0.3f, 0.3f, 0.5f));
            animShadow.transform.localScale = new Vector3(scaleRate, scaleRate, 1);
            animUp.transform.localScale = new Vector3(scaleRateUp, scaleRateUp, 1);
            animShadow.transform.rotation = Quaternion.Euler(0f, 0, -90f);
            // Local Z of 5 together with sorting order -10 keeps the shadow behind the fish.
            animShadow.transform.localPosition = new Vector3(0, 0, 5);
            animShadow.GetComponent<Renderer>().sortingOrder = -10;
        }
    }
}
