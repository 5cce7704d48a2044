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

		if (particlesGO) {
			AEParticleSystemController partController = particlesGO.GetComponent<AEParticleSystemController>();

			if (partController) {
				Vector3 psPos = gameObject.transform.position;
	
				particlesGO.SetActive(true);
				particlesGO.transform.parent = gameObject.transform.parent;
				particlesGO.transform.position = psPos;
				partController.PlayPSystems();
			}
		}
	}
}
