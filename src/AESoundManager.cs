/*
 * Acts as a persistent singleton that routes clips to dedicated AudioSources. One-shot effects go
 * through effectsSource and are gated by soundsEnabled; music goes through musicSource and is
 * gated by musicEnabled. The engine and the secondary weapon each have their own source.
 * AESoundTimer is a countdown polled each frame that fires OnTimeOut after random delays; the
 * manager owns three, ticks them in Update, and each plays a random clip at a random pitch on
 * ambientSource. Pause and resume hooks adjust volumes and sources.
 */
using UnityEngine;
using DG.Tweening;
using System;

/// <summary>
/// Not a MonoBehaviour; its owner must call Update every frame for it to advance.
/// </summary>
public class AESoundTimer
{
    
    public Action OnTimeOut;
    private float minDelay;
    private float maxDelay;
    private float remainingTime=5f;
    private bool isActive;
    /// <summary>
    /// Neither StartTimer nor StopTimer resets this, so a restarted timer keeps its accumulated
    /// time.
    /// </summary>
    private float timeCount;

    public AESoundTimer(float minDel, float maxDel)
    {
        minDelay = minDel;
        maxDelay = maxDel;
    }

    public void StartTimer()
    {
        // Picks the first delay between minDelay and maxDelay seconds.
        remainingTime = UnityEngine.Random.Range(minDelay, maxDelay);
        isActive = true;
    }

    public void StopTimer()
    {
        isActive = false;
    }

    public void Update()
    {
        if (isActive)
        {
            // The check runs before this frame's delta is added, so firing can lag by one frame.
            // Example: with a delay of 3.4 s, it fires on the first frame after more than 3.4 s
            // has accumulated, then picks a new delay.
            if (timeCount>remainingTime){
                timeCount = 0f;
                remainingTime = UnityEngine.Random.Range(minDelay, maxDelay);
                if (OnTimeOut != null)
                {
                    OnTimeOut();
                }
            }
            timeCount = timeCount + Time.deltaTime;
        }
    }

    public bool IsActive {
        get
        {
            return isActive;
        }
    }
}

public class AESoundManager : MonoBehaviour {

    #region INSPECTOR
    [Header("Audio players")]
    public AudioSource musicSource;
    public AudioSource ambientSource;
    public AudioSource effectsSource;
    public AudioSource seconWeaponSource;
    public AudioSource engineSource;

    [Header("Music Audio Clips")]
    public AudioClip loadingScreenTheme;
    public AudioClip hangarTheme;
    public AudioClip gameplayTheme;

    [Header("Common FX Clips")]
    public AudioClip uiCommonBtn;
    public AudioClip uiCloseBtn;
    public AudioClip uiOpenPanel;

    [Header("Hangar FX Clips")]
    public AudioClip hgBuyGems;
    public AudioClip hgBuyDoubler;
    public AudioClip hgBuyShip;
    public AudioClip hgError;
    public AudioClip[] hgSparks;
    public AudioClip[] hgSteams;

    [Header("Gameplay FX Clips")]
    public AudioClip gpShipShot;
    public AudioClip gpShipExplosion;
    public AudioClip gpShipCollisionEnemy;
    public AudioClip gpGemCollison;
    public AudioClip gpEnemy00Expl;
    public AudioClip gpEnemy01Expl;
    public AudioClip gpEnemy02Expl;
    public AudioClip gpBulletVSEnemy;
    public AudioClip gpEnemyShot;
    public AudioClip gpVictory;
    public AudioClip gpResults;
    public AudioClip gpEngine;
    public AudioClip gpLaser;
    public AudioClip gpShield;
    public AudioClip gpMissilesExpl;
    public AudioClip gpMissilesFall;
    public AudioClip gpSatellite;
    public AudioClip gpDoubler;

    #endregion

    #region PRIVATES
    private AESoundTimer hgSparkTimer;
    private AESoundTimer hgSteamTimer;
    private AESoundTimer gpSatelliteTimer;

    #endregion

    #region EXPOSED
    [Header("Pitch adjustment")]
    public float lowPitchRange = 0.95f;
    public float highPitchRange = 1.05f;

    #endregion

    #region FLAGS
    private bool musicEnabled=true;
    private bool soundsEnabled=true;
    #endregion

    #region UNITY_CALLBACK
    /// <summary>
    /// The first instance becomes Instance. Destroy is deferred to the end of the frame, so the
    /// lines below still run on a duplicate.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }else if (Instance != this)
        {
            GameObject.Destroy(gameObject);
        }
        ambientSource.volume = 0.3f;

        CreateAmbientTimers();

        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Inactive timers return immediately, so all three can be ticked unconditionally.
    /// </summary>
    private void Update()
    {
        this.hgSparkTimer.Update();
        this.hgSteamTimer.Update();
        this.gpSatelliteTimer.Update();
    }
    #endregion

    #region PROPERTIES
    public bool MusicEnabled
    {
        get { return this.musicEnabled; }
        // Enabling restarts the current clip only if it is not already playing; disabling stops
        // music right away.
        set
        {
            this.musicEnabled = value;
            if (this.musicEnabled)
            {
                if (!musicSource.isPlaying)
                {
                    PlayMusic(musicSource.clip);
                }
            }
            else
            {
                StopMusic();
            }
        }
    }

    public bool SoundsEnabled
    {
        get { return this.soundsEnabled; }
        // Checked only when a sound starts, so sounds already playing are not stopped.
        set { this.soundsEnabled = value; }
    }
    #endregion

    #region SOUNDS CREATION
    private void CreateAmbientTimers()
    {
        // Delays are in seconds: sparks every 2–7, steam every 5–10, satellite every 10–20, all
        // sharing ambientSource.
        hgSparkTimer=new AESoundTimer(2, 7);
        hgSparkTimer.OnTimeOut += delegate () {
            RandomSoundEffect(ambientSource, hgSparks);
        };
        hgSteamTimer = new AESoundTimer(5, 10);
        hgSteamTimer.OnTimeOut += delegate () {
            RandomSoundEffect(ambientSource, hgSteams);
        };
        gpSatelliteTimer = new AESoundTimer(10, 20);
        gpSatelliteTimer.OnTimeOut += delegate ()
        {
            RandomSoundEffect(ambientSource, gpSatellite);
        };
    }
    #endregion

    //Used to play single sound clips.
    public void PlayEffect(AudioClip clip, float volume = 1f)
    {
        // PlayOneShot lets overlapping effects mix on effectsSource instead of cutting each other
        // off; volume scales the source's own volume.
        if (soundsEnabled)
        {
            effectsSource.PlayOneShot(clip, volume);
        }
    }

    public void PlayMusic(AudioClip clip)
    {
        // The clip is stored even when music is disabled, so turning MusicEnabled on later can
        // start it.
        musicSource.clip = clip;
        if (musicEnabled)
        {
            musicSource.Play();
        }
    }

    public void StopMusic()
    {
        musicSource.Stop();

    }

    public void RandomSoundEffect(AudioSource aSource, params AudioClip[] clips)
    {
        if (soundsEnabled)
        {
            // Picks a uniform index; clips must be non-empty.
            int randomIndex = UnityEngine.Random.Range(0, clips.Length);
            RandomSoundEffect(aSource, clips[randomIndex]);
        }
    }

    public void RandomSoundEffect(AudioSource aSource, AudioClip clip)
    {
        if (soundsEnabled)
        {
            float randomPitch = UnityEngine.Random.Range(lowPitchRange, highPitchRange);
            // Pitch is set on the source itself, so it persists for later sounds on that source.
            aSource.pitch = randomPitch;
            aSource.PlayOneShot(clip);
        }
    }

    #region MUSIC
    public void PlayLoaderMusic()
    {
        PlayMusic(loadingScreenTheme);
    }

    public void PlayHangarMusic()
    {
        PlayMusic(hangarTheme);
    }

    public void PlayGameplayTheme()
    {
        PlayMusic(gameplayTheme);
    }
    #endregion

    #region GENERIC SOUNDS
    public void PlayOpenPanelSound()
    {
        PlayEffect(uiOpenPanel);
    }

    public void PlayCommonBtnSound()
    {
        PlayEffect(uiCommonBtn);
    }

    public void PlayCloseBtnSound()
    {
        PlayEffect(uiCloseBtn);
    }
    #endregion

    #region HANGAR
    public void PlayIAPGemsSound()
    {
        PlayEffect(hgBuyGems);
    }

    public void PlayIAPDoublerSound()
    {
        PlayEffect(hgBuyDoubler);
    }

    public void PlayIAPShipSound()
    {
        PlayEffect(hgBuyShip);
    }

    public void PlayErrorSound()
    {
        PlayEffect(hgError);
    }

    public void StartHangarAmbientSounds()
    {
        hgSparkTimer.StartTimer();
        hgSteamTimer.StartTimer();
    }

    public void StopHangarAmbientSounds()
    {
        hgSparkTimer.StopTimer();
        hgSteamTimer.StopTimer();
    }
    #endregion

    #region GAMEPLAY
    public void PlayShipShotSound()
    {
        PlayEffect(gpShipShot);
    }

    public void PlayShipExplosionSound()
    {
        PlayEffect(gpShipExplosion);
    }

    public void PlayShipCollisionSound()
    {
        PlayEffect(gpShipCollisionEnemy);
    }

    public void PlayGemCollisionSound()
    {
        PlayEffect(gpGemCollison);
    }
    public void PlayEnemyExplosion(AEEnemy.EnemyType eType)
    {
        // Splits the enum into thirds by numeric value. Example: 9 members give div 3, so ids 0–2
        // use the first clip, 3–5 the second and 6 onward the third. With 10 members, ids 6–9 all
        // use the third clip.
        int values_nr = Enum.GetValues(typeof(AEEnemy.EnemyType)).Length;
        int enemy_id = (int)eType;
        int div = values_nr / 3;
        if (enemy_id < div) {
            PlayEffect(gpEnemy00Expl);
        }else if(enemy_id>=div && enemy_id < div*2)
        {
            PlayEffect(gpEnemy01Expl);
        }else
        {
            PlayEffect(gpEnemy02Expl);
        }
    }
    public void PlayBulletVSEnemySound()
    {
        PlayEffect(gpBulletVSEnemy);
    }

    public void PlayEnemyShot()
    {
        PlayEffect(gpEnemyShot);
    }

    public void PlayVictorySound()
    {
        PlayEffect(gpVictory);
    }

    public void PlayResultsScreenSound()
    {
        PlayEffect(gpResults);
    }

    public void PlayResultsDoublerSound()
    {
        PlayEffect(gpDoubler);
    }

	public void PlayEngineSound(bool fadeIn = false)
    {
        if (soundsEnabled)
        {
            // A fade-in ramps from 0 to 0.08 over 3 s; otherwise the volume is set straight to
            // 0.08.
            if (fadeIn)
            {
                engineSource.volume = 0f;
                engineSource.DOFade(0.08f, 3f).SetEase(Ease.Linear);
            }
            else
            {
                engineSource.volume = 0.08f;
            }
            engineSource.clip = gpEngine;
            engineSource.Play();
        }
    }

    public void StopEngineSound()
    {
        engineSource.Stop();
    }

    public void OnGamePaused()
    {
        // Pausing halts the engine, ducks music to 0.3, pauses a playing secondary weapon sound,
        // and stops the satellite timer and any ambient sound.
        this.engineSource.Pause();
        this.musicSource.volume = 0.3f;
        if (this.seconWeaponSource.isPlaying) {
            this.PauseSecondWeaponSound();
        }
        this.StopGameplayAmbientSounds();
    }

    public void OnGameResumed()
    {
        this.musicSource.volume = 1f;
        // Play restarts the engine clip from the beginning rather than unpausing it.
        this.PlayEngineSound();
        this.ResumeSecondWeaponSound();
        this.StartGameplayAmbientSounds();
    }

    public void StopSecondWeaponSound()
    {
        seconWeaponSource.Stop();
    }

    public void PauseSecondWeaponSound()
    {
        seconWeaponSource.Pause();
    }

    public void ResumeSecondWeaponSound()
    {
        seconWeaponSource.UnPause();
    }

    public void PlayLaserSound()
    {
        if (soundsEnabled)
        {
            // Laser and shield use their own source, so pausing and stopping them does not touch
            // other effects.
            seconWeaponSource.clip = gpLaser;
            seconWeaponSource.Play();
        }
    }

    public void PlayShieldSound()
    {
        if (soundsEnabled)
        {
            seconWeaponSource.clip = gpShield;
            seconWeaponSource.Play();
        }
    }

    public void PlayMissilesFalling()
    {
        PlayEffect(gpMissilesFall,0.5f);
    }

    public void PlayMissilesExplosion()
    {
        PlayEffect(gpMissilesExpl, 0.5f);
    }

    public void StartGameplayAmbientSounds()
    {
        gpSatelliteTimer.StartTimer();
    }

    public void StopGameplayAmbientSounds()
    {
        gpSatelliteTimer.StopTimer();
        if (ambientSource.isPlaying)
        {
            ambientSource.Stop();
        }
    }
    #endregion
    /// <summary>
    /// Assigned by the first instance's Awake; null until then.
    /// </summary>
    public static AESoundManager Instance=null;
}
