using DG.Tweening;
using UnityEngine;

public class Basics : MonoBehaviour
{
    public Transform cubeA; // Tweened using transform shortcuts
    public Transform cubeB; // Tweened using DOTween.To

    void Start()
    {
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        // Loop Tweens taking advantage of relative values
        cubeA.DOMove(new Vector3(-2f, 2f, 0f), 1f).SetRelative().SetLoops(-1, LoopType.Yoyo);
        DOTween.To(()=> cubeB.position, x=> cubeB.position = x, new Vector3(-2f, 2f, 0f), 1f).SetRelative().SetLoops(-1, LoopType.Yoyo);
    }
}
