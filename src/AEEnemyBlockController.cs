/*
 * Collects the AEEnemyBlockHandler of each wave object handed to Initialize and sends reset, pause
 * and resume to them as a group. Initialize must run before the other methods, since it creates
 * the list they use.
 */
using UnityEngine;
using System.Collections.Generic;

public class AEEnemyBlockController
{

    private List<AEEnemyBlockHandler> enemyWaves;


    public AEEnemyBlockController()
    {
    }

    public void Initialize(GameObject[] waves)
    {
        enemyWaves = new List<AEEnemyBlockHandler>();

        foreach (GameObject wave in waves)
        {
            AEEnemyBlockHandler handler = wave.GetComponent<AEEnemyBlockHandler>();

            // Wave objects without a handler are skipped.
            if (handler)
            {
                enemyWaves.Add(handler);
            }
        }

        Debug.Log("NUM WAVES: " + enemyWaves.Count);
    }


    public void ResetWaves()
    {
        foreach (AEEnemyBlockHandler wave in enemyWaves)
        {
            wave.ResetBlock();
        }
    }

    public void PauseAnimation()
    {
        foreach (AEEnemyBlockHandler wave in enemyWaves)
        {
            // Waves that are inactive, not yet shown or already finished, are left alone.
            if (wave.gameObject.activeSelf)
            {
                wave.PauseAnimation();
            }
        }
    }

    public void ResumeAnimation()
    {
        foreach (AEEnemyBlockHandler wave in enemyWaves)
        {
            if (wave.gameObject.activeSelf)
            {
                wave.ResumeAnimation();
            }
        }
    }




}
