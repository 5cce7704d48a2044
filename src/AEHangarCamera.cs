/*
 * Records the camera's starting position in Start; each traveling call offsets the camera by
 * AEConfig.hgTravelingIncrement and tweens it back with a sine ease-out.
 */
using UnityEngine;
using DG.Tweening;

public class AEHangarCamera : MonoBehaviour
{
    private Vector3 orgPos;

    void Start()
    {
        orgPos = gameObject.transform.position;
    }

    public void StartCameraTraveling()
    {
        // The jump is measured from the Start position, so repeated calls restart from the same
        // point instead of accumulating.
        gameObject.transform.position = orgPos + AEConfig.hgTravelingIncrement;
        gameObject.transform.DOMove(orgPos, AEConfig.hgTravelingDuration).SetEase(Ease.OutSine);
    }
}
