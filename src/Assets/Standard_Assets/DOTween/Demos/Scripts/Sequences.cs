using DG.Tweening;
using UnityEngine;

public class Sequences : MonoBehaviour
{
    public Transform target;

    void Start()
    {
        // Create a Sequence and set it to loop 4 times (Yoyo type)
        Sequence seq = DOTween.Sequence();
        seq.Append(target.DOMoveY(2f, 1f));
        seq.Join(target.DORotate(new Vector3(0, 135, 0), 1f));
        seq.Append(target.DOScaleY(0.2f, 1f));
        seq.Insert(0, target.DOMoveX(4, seq.Duration()).SetRelative());
        seq.SetLoops(4, LoopType.Yoyo);
    }
}
