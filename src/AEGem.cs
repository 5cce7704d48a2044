/*
 * Pickup that, when a collision is reported, plays the pooled "PS_Gem" particle effect at its
 * position and then deactivates itself.
 */
using UnityEngine;

public class AEGem : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    public void OnCollision()
    {
        FireParticles();
        DeactivateGem();
    }

    private void DeactivateGem()
    {
        gameObject.SetActive(false);
    }

    private void FireParticles()
	{
		GameObject particlesGO = AEObjectPoolerController.sharedInstance.GetPooledObject("PS_Gem");

		// If the pool object or its controller is missing, the effect is skipped, but the gem
		// still deactivates.
		if (particlesGO) {
			AEParticleSystemController partController = particlesGO.GetComponent<AEParticleSystemController>();

			if (partController) {
				particlesGO.SetActive(true);
				// The effect is parented to the gem's parent so deactivating the gem does not hide
				// it.
				particlesGO.transform.parent = gameObject.transform.parent;
				particlesGO.transform.position = gameObject.transform.position;
				partController.PlayPSystems();
			}
		}
	}
}
