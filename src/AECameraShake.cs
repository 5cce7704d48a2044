using UnityEngine;

public class AECameraShake : MonoBehaviour
{
    private Vector3 orgLocalPos;
    private float shakeAmount;
    private float shakeTimeLeft;
    private bool isShaking;

    void Update()
    {
        // Scaled time: a paused game (timeScale 0) holds the shake.
        if (!isShaking || Time.deltaTime <= 0f)
        {
            return;
        }

        shakeTimeLeft -= Time.deltaTime;

        if (shakeTimeLeft > 0f)
        {
            transform.localPosition = orgLocalPos + new Vector3(
                Random.Range(-shakeAmount, shakeAmount),
                Random.Range(-shakeAmount, shakeAmount),
                Random.Range(-shakeAmount, shakeAmount));
        }
        else
        {
            StopShake();
        }
    }

    public void ShakeCamera(float amount, float duration)
    {
        // A shake that starts during another keeps the position from before the first one.
        if (!isShaking)
        {
            orgLocalPos = transform.localPosition;
        }

        shakeAmount = amount;
        shakeTimeLeft = duration;
        isShaking = true;
    }

    private void StopShake()
    {
        isShaking = false;
        shakeTimeLeft = 0f;
        transform.localPosition = orgLocalPos;
    }
}
