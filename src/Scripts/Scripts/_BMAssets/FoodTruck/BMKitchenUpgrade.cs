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
      this.StartCoroutine("DelayTrueInit", (object) new BMKitchenUpgrade.FloatGameObject(delay, particle));
    }

    private IEnumerator DelayTrueInit(BMKitchenUpgrade.FloatGameObject fg)
    {
      yield return (object) null;
      this.TrueInit(fg.f, fg.g);
    }

    private void TrueInit(float delay, GameObject particle)
    {
      this.defaultScale = this.gameObject.transform.localScale;
      this.growEffectSpeed = (this.defaultScale.x + this.defaultScale.y) / 2f;
      this.gameObject.transform.localScale = new Vector3(0.0f, 0.0f, this.defaultScale.z);
      this.growParticle = particle;
      this.StartCoroutine(this.ShowEffect(delay));
    }

    private IEnumerator ShowEffect(float delay)
    {
      Debug.Log((object) ("ShowEffect: " + this.name));
      yield return (object) new WaitForSeconds(0.2f);
      WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();
      while (BMGameplayManager.pause)
        yield return (object) waitForEndOfFrame;
      yield return (object) new WaitForSeconds(delay);
      if ((Object) this.growParticle != (Object) null)
        Object.Instantiate<GameObject>(this.growParticle, this.gameObject.transform.position, Quaternion.identity);
      while (true)
      {
        Vector3 localScale = this.gameObject.transform.localScale;
        localScale.x = QuamelixUtility.Lerp(localScale.x, this.defaultScale.x, Time.deltaTime * 2f * this.growEffectSpeed);
        localScale.y = QuamelixUtility.Lerp(localScale.y, this.defaultScale.y, Time.deltaTime * 2f * this.growEffectSpeed);
        this.gameObject.transform.localScale = localScale;
        if (localScale.x != this.defaultScale.x || localScale.y != this.defaultScale.y)
          yield return (object) waitForEndOfFrame;
        else
          break;
      }
      Debug.Log((object) ("<color=red>End</color> ShowEffect: " + this.name));
    }

    private struct FloatGameObject
    {
      public float f;
      public GameObject g;

      public FloatGameObject(float f, GameObject g)
      {
        this.f = f;
        this.g = g;
      }
    }
  }
}
