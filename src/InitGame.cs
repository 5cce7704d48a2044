/*
 * Applies the logging flag in Awake, then opens the hangar scene in Start.
 */
using UnityEngine;

public class InitGame : MonoBehaviour {
	// Use this for initialization
	void Awake () {
        Debug.unityLogger.logEnabled = AEConfig.debugOn;
	}

    void Start(){
        AEUtilities.SharedInstance.LoadHangarScene();
    }
}
