/*
 * Plays a grow-in effect for a kitchen object. A frame after Init it records the object's scale
 * and collapses x and y to 0. After a short wait, any pause and the given delay, it spawns an
 * optional particle and scales back up each frame until the recorded scale is reached.
 */
using System.Collections;
using UnityEngine;

namespace GalleNo.FoodTruck
{
  public class BMKitchenUpgrade : MonoBehaviour
  {
    private const float growSpeed = 2f;
    private Vector3 defaultScale;
    private float growEffectSpeed;
    private GameObject growParticle;

    public void Init(float delay, GameObject particle)
    {
      // The string form of StartCoroutine takes a single argument, so delay and particle are
      // packed into one struct.
      this.StartCoroutine("DelayTrueInit", new BMKitchenUpgrade.FloatGameObject(delay, particle));
    }

    private IEnumerator DelayTrueInit(BMKitchenUpgrade.FloatGameObject fg)
    {
      // The scale is read one frame after Init, not at the moment of the call.
      yield return null;
      this.TrueInit(fg.delay, fg.particle);
    }

    private void TrueInit(float delay, GameObject particle)
    {
      this.defaultScale = this.gameObject.transform.localScale;
      // Grow rate scales with object size: a default scale of (1.5, 0.5) gives 1, so each frame
      // blends by 2 × deltaTime.
      this.growEffectSpeed = (this.defaultScale.x + this.defaultScale.y) / 2f;
      // z keeps its value, so only the visible 2D size starts at zero.
      this.gameObject.transform.localScale = new Vector3(0.0f, 0.0f, this.defaultScale.z);
      this.growParticle = particle;
      this.StartCoroutine(this.ShowEffect(delay));
    }

    private IEnumerator ShowEffect(float delay)
    {
      Debug.Log("ShowEffect: " + this.name);
      yield return new WaitForSeconds(0.2f);
      WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();
      // Pause is checked only here, before the delay; the growth loop itself does not wait on it.
      while (BMGameplayManager.pause)
        yield return waitForEndOfFrame;
      yield return new WaitForSeconds(delay);
      if (this.growParticle != null)
        Object.Instantiate<GameObject>(this.growParticle, this.gameObject.transform.position, Quaternion.identity);
      while (true)
      {
        Vector3 localScale = this.gameObject.transform.localScale;
        localScale.x = QuamelixUtility.Lerp(localScale.x, this.defaultScale.x, Time.deltaTime * BMKitchenUpgrade.growSpeed * this.growEffectSpeed);
        localScale.y = QuamelixUtility.Lerp(localScale.y, this.defaultScale.y, Time.deltaTime * BMKitchenUpgrade.growSpeed * this.growEffectSpeed);
        this.gameObject.transform.localScale = localScale;
        // The loop ends only when both axes exactly equal their recorded defaults.
        if (localScale.x != this.defaultScale.x || localScale.y != this.defaultScale.y)
          yield return waitForEndOfFrame;
        else
          break;
      }
      Debug.Log("<color=red>End</color> ShowEffect: " + this.name);
    }

    private struct FloatGameObject
    {
      public float delay;
      public GameObject particle;

      public FloatGameObject(float delay, GameObject particle)
      {
        this.delay = delay;
        this.particle = particle;
      }
    }
  }
}
