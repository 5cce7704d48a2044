using UnityEngine;

/// <summary>
/// Stands for the particle systems under its object: they play for duration seconds, then the
/// object is turned off, which hands a pooled one back to the pool.
/// </summary>
public class AEParticleSystemController : MonoBehaviour
{
    [SerializeField] private float duration = 1f;

    // Like particles that play on awake, an activated effect also ends by itself.
    void OnEnable()
    {
        RestartTimer();
    }

    void OnDisable()
    {
        CancelInvoke("OnPSystemsFinished");
    }

    public void PlayPSystems()
    {
        RestartTimer();
    }

    private void RestartTimer()
    {
        CancelInvoke("OnPSystemsFinished");
        Invoke("OnPSystemsFinished", duration);
    }

    private void OnPSystemsFinished()
    {
        gameObject.SetActive(false);
    }
}
