/*
 * Moves one enemy wave through WAITING_SHOWUP, LIVE and DEAD as its x position rises past two
 * thresholds, checked every frame. At show-up the child objects are enabled and the timeline is
 * rewound and played; at death the children are hidden, the timeline stopped and the wave object
 * disabled. ResetBlock returns the wave to waiting with its enemies reset and timeline rewound.
 * Every timeline call checks pDirector, so a wave without a PlayableDirector still shows and hides
 * its children.
 */
using UnityEngine;
using UnityEngine.Playables;

public class AEEnemyBlockHandler : MonoBehaviour
{

    enum BlockState { WAITING_SHOWUP, LIVE, DEAD };

    /* fields */
    private PlayableDirector pDirector;
    private BlockState curBlockState;

    /* evironment */
    private int minDistanceShowup = -250;
    private int minDistanceDie = 200;


    void Start()
    {
        pDirector = gameObject.GetComponent<PlayableDirector>();
        curBlockState = BlockState.WAITING_SHOWUP;

        // Children stay hidden until the wave reaches the show-up distance.
        DeactivateChildren();
    }

    // Update is called once per frame
    void Update()
    {
        CheckActivation();
    }

    /* on/off */
    void ActivateChildren()
    {
        SetActiveChildren(true);
        ResetPlayableDirector();
        PlayAnimation();

    }

    void DeactivateChildren()
    {

        StopAnimation();
        SetActiveChildren(false);

    }

    void SetActiveChildren(bool active)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(active);
        }
    }

    void CheckActivation()
    {
        if (curBlockState == BlockState.WAITING_SHOWUP)
        {
            if (transform.position.x > minDistanceShowup)
            {
                curBlockState = BlockState.LIVE;
                ActivateChildren();
            }
        }

        else if (curBlockState == BlockState.LIVE)
        {
            if (transform.position.x > minDistanceDie)
            {
                curBlockState = BlockState.DEAD;
                DeactivateChildren();
                // Disabling the object stops Update, so DEAD lasts until ResetBlock.
                gameObject.SetActive(false);
            }
        }
    }


    public void ResetBlock()
    {
        curBlockState = BlockState.WAITING_SHOWUP;
        // The object is re-enabled before its children are hidden and enemies reset, so Update
        // resumes checking from WAITING_SHOWUP.
        gameObject.SetActive(true);
        DeactivateChildren();
        ResetEnemies();
        ResetPlayableDirector();
    }

    void ResetEnemies()
    {
        foreach (Transform child in transform)
        {
            AEEnemy cEnemy = child.gameObject.GetComponent<AEEnemy>();

            if (cEnemy)
            {
                cEnemy.Reset();
            }
        }
    }


    /* animations */
    void ResetPlayableDirector()
    {
        if (pDirector)
        {
            pDirector.time = 0;
            pDirector.Stop();
            pDirector.Evaluate();
        }
    }

    public void PlayAnimation()
    {
        if (pDirector)
        {
            pDirector.Play();
        }
    }

    public void StopAnimation()
    {
        if (pDirector)
        {
            pDirector.Stop();
        }

    }

    public void PauseAnimation()
    {
        if (pDirector)
        {
            pDirector.Pause();
        }
    }

    public void ResumeAnimation()
    {
        if (pDirector)
        {
            pDirector.Resume();
        }
    }



}
