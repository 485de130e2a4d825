/*
 * A component with empty Start and Update, so it adds no behavior.
 */
using UnityEngine;

public class ScrollBarSender : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
