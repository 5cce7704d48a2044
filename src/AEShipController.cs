/*
 * Drives the player ship. Outside EXHIBITION, Update reads mouse, touch and keyboard input, turns
 * a vertical drag into a local Z position and a roll angle, and adds a sine bob on Y. Enemy and
 * bullet hits lower life only in FIGHT and refresh the info canvas; at zero life the ship explodes
 * and tells the gameplay controller. SetGameplayController and SetShipProperties must run before
 * InitForGameplay, which finds the info canvas and builds the secondary weapon that ResetShip,
 * FireAllowed and TryFireSecondWeapon depend on. Resurrect grants a timed IMMORTAL period with
 * flashing.
 */
using DG.Tweening;
using UnityEngine;

public class AEShipController : MonoBehaviour {

    #region ENUMS
    /// <summary>
    /// Chooses which inspector material ChangeMaterial assigns; SetShipAvailable maps available to
    /// VERTEXCOLOR and unavailable to HOLOGRAM.
    /// </summary>
    public enum ShipMatType
    {
        VERTEXCOLOR,
        HOLOGRAM
    }
    /// <summary>
    /// EXHIBITION skips Update and blocks firing, only FIGHT lets hits reduce life, and Resurrect
    /// sets IMMORTAL for a timed period.
    /// </summary>
    public enum ShipState
    {
        EXHIBITION,
        FIGHT,
        IMMORTAL
    }

    #endregion

    #region INSPECTOR PARAMETERS
    [Header("Spaceship properties")]
    [SerializeField]
    public AEShip shipProp;
    [Header("ZMovement options")]
    [Tooltip("In m")]
    [SerializeField]
    private float zRange = 5f;
    [Tooltip("In ms^-1")]
    [SerializeField]
    private float maxVelocity = 5f;
    [SerializeField]
    private float controllRollFactor = -60f;

    // Wave movement options (On Y)
    [Header("Rising options")]
    [SerializeField]
    private float risingPeriod = 2f;
    [SerializeField]
    private float risingFactor = 1f;
    // Materials
    [Header("Materials")]
    [SerializeField]
    public Material vertexColorMat;
    [SerializeField]
    public Material hologramMat;
    // Fire FX
    [Header("Explosion")]
    [SerializeField]
    private GameObject explosionPS;

    [Header("2dn Weapon")]
    [SerializeField]
    private GameObject LaserRef;
    [SerializeField]
    private GameObject ShieldRef;
    [SerializeField]
    private GameObject MissilesRef;

    #endregion

    #region PRIVATE MEMBERS

    private float currentVelocity;  // vel in m/s in ZDir
    private int remainingLife;
    private int gemsCount;
    private int score;
    private int defEnemies;
    // talk in pixels

    // Input system
    private Vector2 normalizedTouch = new Vector2();
    private bool isDragging;
    private bool isRolling;
    /// <summary>
    /// Virtual pointer in pixels: x follows the screen pointer directly, while y moves only by drag
    /// deltas and is clamped to draggingLimits.
    /// </summary>
    private Vector3 touchPos;
    private float touchIncY;
    private Vector2 lastPosition;
    /// <summary>
    /// Minimum and maximum pixel Y of a band centred on the screen whose height is
    /// AEConfig.barHeight times the screen height.
    /// </summary>
    private Vector2 draggingLimits;
    /// <summary>
    /// Current roll angle in degrees about X, clamped to ±90 while dragging.
    /// </summary>
    private float rollVel;
    // Init pos
    private Vector3 initPos;

    private AEGameplayController gameplayController;
    private System.Action onPlayerAwayCallback;
    private MeshRenderer shipMeshRndr;
    private Projector shipProjector;
    private BoxCollider shipBoxColl;
    private AEInfoCanvas infoCanvas;
    private GameObject enginePSsCtn;

    private AESecondWeapon secondWeapon;

    private bool isWhiteEffectOn=false;
    /// <summary>
    /// Created in Start and handed to the white-effect helper on each hit.
    /// </summary>
    private MaterialPropertyBlock _propBlock;
    private ShipState curShipState;

    #endregion

    #region UNITY_CALLBACK

    /// <summary>
    /// EnginePS must be a child of this object, or GetEnginePSystemsContainer throws when it reads
    /// .gameObject from a null Find result.
    /// </summary>
    private void Start () {
        initPos = new Vector3(0f,0f,0f);
        shipMeshRndr = GetComponentInChildren<MeshRenderer>();
		shipProjector = GetComponentInChildren<Projector>();
        shipBoxColl = GetComponent<BoxCollider>();
        enginePSsCtn = GetEnginePSystemsContainer();
        SetEnginePSActive(false);
        _propBlock = new MaterialPropertyBlock();
        ComputeInputValues();
    }

    /// <summary>
    /// Example: Screen.height 1000 and barHeight 0.6 give minY 200 and maxY 800, and the pointer
    /// starts at y 500, the centre of that band.
    /// </summary>
    private void ComputeInputValues()
    {
        // Talk always in pixels
        touchPos = new Vector3(0f, Screen.height * 0.5f, 0f );
        float minY = (1f - AEConfig.barHeight) * 0.5f * Screen.height;
        float maxY = minY + Screen.height * AEConfig.barHeight;
        draggingLimits = new Vector2(minY, maxY);
    }

    public void InitForGameplay()
    {
        remainingLife = shipProp.life;
        int initRemainingLifePercent = GetLifePercentage();
        // Needs an object with this tag in the scene; without one, cnvPanel is null and the next
        // line throws.
        GameObject cnvPanel = GameObject.FindGameObjectWithTag("UI/Gameplay/InfoCanvas/Panel");
        infoCanvas = cnvPanel.GetComponent<AEInfoCanvas>();
        infoCanvas.UpdateAll(initRemainingLifePercent, gemsCount, score);
        // Initialize second weapon
        InitSecondWeapon();
        // Initialize bullet fire
        AEBulletFireController bulletFireController = GetComponent<AEBulletFireController>();
        if (bulletFireController != null)
        {
            // A fireFreq of 0 keeps the FireTime already set on the component.
            bulletFireController.FireTime = shipProp.fireFreq != 0f ? shipProp.fireFreq : bulletFireController.FireTime;
            bulletFireController.InitFire();
        }
        //set ship related sound
        AESoundManager.Instance.PlayEngineSound(true);
    }

    public void SetShipProperties(AEShip prop)
    {
        this.shipProp = prop;
    }

    /// <summary>
    /// The bob runs in every non-exhibition state, even when paused. Input is read only while
    /// unpaused in PLAYING or TUTORIAL, and the ship moves and rolls only in PLAYING.
    /// </summary>
    void Update ()
    {
        if(CurShipState!=ShipState.EXHIBITION)
        {
            if (!gameplayController.IsPaused)
            {
                if (gameplayController.GetCurrentGameState() == AEGameplayController.GameState.PLAYING ||
                gameplayController.GetCurrentGameState() == AEGameplayController.GameState.TUTORIAL)
                {
                    ProcessInputListener();
                    if (gameplayController.GetCurrentGameState() == AEGameplayController.GameState.PLAYING)
                    {
                        if (isDragging)
                        {
                            ProcessTranslationTouch(touchPos);                            
                        }
                        ProcessRotation();
                    }
                }
            }
            ProcessRising();
        }
    }
    #endregion

    #region PUBLIC
    #endregion

    #region PRIVATE

    #region INPUT SYSTEM
    
    void ProcessInputListener()
    {
        // Convert position first
        Vector2 screenPos = Input.mousePosition;

        // With two or more touches, the leftmost of the first two is used, so a second finger on
        // the right side does not steal the drag.
        if (Input.touchCount > 1)
        {
            Vector2 t1 = Input.GetTouch(0).position;
            Vector2 t2 = Input.GetTouch(1).position;

            if(t1.x <= t2.x) { screenPos = t1; }
            else { screenPos = t2; }
        }

        touchPos.x = screenPos.x;

        // Check mouse press at first...
        if(Input.GetMouseButtonDown(0) && (touchPos.x < Screen.width*0.5f))
        {
            isDragging = true;
            lastPosition = screenPos;
            touchIncY = 0f;
        }else if(Input.GetMouseButtonUp(0))
        {
            isDragging = false;
            touchIncY = 0f;
        }

        if(isDragging)
        {   
            // Example: lastPosition.y 400 and the pointer now at 430 give touchIncY 30, so
            // touchPos.y moves from 500 to 530 before the clamp.
            touchIncY = screenPos.y - lastPosition.y;
            lastPosition = screenPos;
            touchPos.y = touchPos.y + touchIncY;
            touchPos.y = Mathf.Clamp(touchPos.y, draggingLimits.x, draggingLimits.y );
        }
        // On desktop, holding D or A pins the pointer to the bottom (y 0) or top (Screen.height)
        // edge after the clamp has run. Releasing every key ends dragging, including a mouse drag.
        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
        {
            if (Input.GetKey(KeyCode.D))
            {
                touchPos = new Vector3(0f, 0f, 0f);
                isDragging = true;
            }
            else if (Input.GetKey(KeyCode.A))
            {
                touchPos = new Vector3(0f, Screen.height, 0f);
                isDragging = true;
            }
            else if(!Input.anyKey)
            {
                isDragging = false;
            }
        }
	}

    /// <summary>
    /// Example with height 1000 and barHeight 0.6: y 500 gives (1000-1000)/600 = 0, so Z is 0; y
    /// 800 gives -1, so Z is -zRange; y 200 gives 1, so Z is +zRange.
    /// </summary>
    void ProcessTranslationTouch(Vector3 touchPosition)
    {
        // Normalize xPos
        normalizedTouch.Set(touchPosition.x / Screen.width, (Screen.height - touchPosition.y * 2) / (Screen.height * AEConfig.barHeight ));
        float newZPos = normalizedTouch.y * zRange;
        float crZPos = transform.localPosition.z;

        isRolling = isDragging;
        if (isDragging)
        {
            // Adds the mouse's vertical motion to the roll; with factor -60, moving the mouse up
            // lowers rollVel by up to 60 degrees per second.
            rollVel = rollVel  + controllRollFactor * Time.deltaTime * Mathf.Clamp(Input.GetAxis("Mouse Y"),-1f, 1f);
            rollVel = Mathf.Clamp( rollVel, -90f, 90f);
            isRolling = true;
        }
        else{
            ResetZVel();
        }
        
        // A target within 0.3 units clears isRolling, so ProcessRotation starts decaying the roll;
        // either way crZPos becomes the new target.
        if (Mathf.Abs(crZPos - newZPos) < 0.3f)
        {
            ResetZVel();
            crZPos = newZPos;
        }

        crZPos = newZPos;
        if (isDragging)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, crZPos);
        }

        // The gameplay controller receives the pointer position after the ship has moved.
        gameplayController.OnTranslationTouch(ref touchPosition);
    }

    void ResetZVel()
    {
        currentVelocity = 0f;
        isRolling = false;
    }

	#endregion

    #region ROTATION
    /// <summary>
    /// When not rolling, roll is scaled each frame by clamp(|factor|/2·dt, 0, 0.7); at 60 fps with
    /// factor -60 this is 30·0.0167 ≈ 0.5, halving the roll every frame. Only X is set, and the
    /// current Y and Z euler angles are kept.
    /// </summary>
    void ProcessRotation()
    {
        // Adjust rotation
        if (!isDragging || !isRolling)
        {
            // Reassign to rollVel
            if (Mathf.Abs(rollVel) > 0.01f)
            {
                rollVel = rollVel * Mathf.Clamp(Mathf.Abs(controllRollFactor * 0.5f) * Time.deltaTime, 0f, 0.7f);
            }
        }

        transform.localRotation = Quaternion.Euler(rollVel , transform.eulerAngles.y, transform.eulerAngles.z);
    }

	#endregion

	#region RISING

    /// <summary>
    /// With period 2 and factor 1: at t 0, sin 0 gives Y 0.5; at t 0.5 it gives Y 1; at t 1.5 it
    /// gives Y 0. Y stays between initPos.y and initPos.y + risingFactor. X and Z are copied from
    /// the world position into the local position.
    /// </summary>
    void ProcessRising()
    {
        // We want to apply sinus wave movement over ship
        float phase = Time.time / risingPeriod;
        float sinus = Mathf.Sin(phase * 2f * Mathf.PI);
        float val = sinus / 2f + 0.5f; // Normalize to an interval(0,1)
        float xVal = val * risingFactor;

        // Assign on local pos
        Vector3 newLocalPos = new Vector3(transform.position.x, initPos.y + xVal, transform.position.z);
        transform.localPosition = newLocalPos;
    }
    #endregion

    #region COLLISIONS

    /// <summary>
    /// Enemy contact hurts only in FIGHT, so IMMORTAL and EXHIBITION ignore it.
    /// </summary>
    public void OnCollision(AEEnemy enemy)
    {
        if (CurShipState == ShipState.FIGHT)
        {
            ProcessHitCollision(enemy.GetEnemyDamage());
        }
    }

    /// <summary>
    /// Gems are counted in every state.
    /// </summary>
    public void OnCollision(AEGem gem)
    {
        gemsCount++;
        infoCanvas.UpdateGems(gemsCount);
        AESoundManager.Instance.PlayGemCollisionSound();
    }

    public void OnEnemyKilled(AEEnemy enemy)
    {
        // Score grows by the killed enemy's life value.
        score = score + enemy.GetEnemyLife();
        defEnemies++;
        infoCanvas.UpdateScore(score);
    }

    public void OnCollision(AEEnemyBullet enemyBullet)
    {
        if (CurShipState == ShipState.FIGHT)
        {
            ProcessHitCollision(enemyBullet.Damage);
        }
    }

    /// <summary>
    /// Example: life 100 and damage 30 leave 70, shown as 70%. The displayed value is floored at 0,
    /// but the warning receives the raw percentage. A hit at or below zero life gives a strong
    /// shake and game over; any other hit gives a lighter shake and a 0.1 s white flash.
    /// </summary>
    private void ProcessHitCollision(int damage)
    {
        remainingLife = remainingLife - damage;
        int lifePercentage = GetLifePercentage();
        infoCanvas.UpdateLife(lifePercentage>-1?lifePercentage:0);
        gameplayController.OverlayCnv.ShowWarning(lifePercentage);
        if (remainingLife <= 0)
        {
            AESoundManager.Instance.PlayShipExplosionSound();
            gameplayController.ShakeCamera(1f,1f);
            GameOver();
        }
        else
        {
            AESoundManager.Instance.PlayShipCollisionSound();
            gameplayController.ShakeCamera(0.5f,0.5f);
            RunWhiteEffect();
        }
    }

    private int GetLifePercentage()
    {
        // Truncates toward zero: life 3 with 2 remaining gives 66.
        return (int)((double)remainingLife / shipProp.life * 100d);
    }
    #endregion

    #region GAME STATES
    /// <summary>
    /// Stops the secondary weapon before notifying the gameplay controller.
    /// </summary>
    private void GameOver()
    {
        ShowExplosion();
        if (secondWeapon)
        {
            secondWeapon.Stop();
        }
        gameplayController.OnPlayerDead();
        AESoundManager.Instance.StopEngineSound();
    }

    public void OnWinLevel()
    {
        if (secondWeapon)
        {
            secondWeapon.Stop();
        }
        gameplayController.OnWinLevel();
    }

    public void SetGameplayController(AEGameplayController gpc)
    {
        this.gameplayController = gpc;
    }

    /// <summary>
    /// Moves to x -230 over 3.5 s with InQuad easing, keeping Y and setting Z to 0. The rotation
    /// returns to zero over 2 s, and the callback fires when the move tween completes.
    /// </summary>
    public void GoAway(System.Action onPlayerAway)
    {
        this.onPlayerAwayCallback = onPlayerAway;

        // On hangar we need to move ship to final pos
        gameObject.transform.DOMove(new Vector3(-230f, gameObject.transform.position.y, 0f), 3.5f, false).SetEase(Ease.InQuad).OnComplete(OnPlayerAway);
        gameObject.transform.DORotate(new Vector3(0f, 0f, 0f), 2.0f, RotateMode.Fast).SetEase(Ease.Linear);
    }

    /// <summary>
    /// The callback runs once and is then cleared, so later calls do nothing.
    /// </summary>
    public void OnPlayerAway()
    {
        if (onPlayerAwayCallback != null)
        {
            onPlayerAwayCallback();
            onPlayerAwayCallback = null;
        }
    }

    public void ResetPosition()
    {
        gameObject.transform.position = new Vector3(0f, 0f, 0f);     
    }

    /// <summary>
    /// Denies firing in exhibition, outside PLAYING, while paused, or while the active secondary
    /// weapon reports that firing is not allowed. InitForGameplay must already have created
    /// secondWeapon.
    /// </summary>
    public bool FireAllowed()
    {
        return CurShipState != ShipState.EXHIBITION && gameplayController.GetCurrentGameState() == AEGameplayController.GameState.PLAYING && !gameplayController.IsPaused &&
            !(secondWeapon.isActiveAndEnabled && secondWeapon.FireAllowed == false);
    }

    /// <summary>
    /// Explodes only if both the mesh renderer and the projector were found in Start.
    /// </summary>
    private void ShowExplosion()
    {
        if (shipMeshRndr && shipProjector)
        {
            SetShipAlive(false);
            if (explosionPS != null)
            {
                explosionPS.SetActive(true);
                AEParticleSystemController pSysController = explosionPS.GetComponent<AEParticleSystemController>();
                pSysController.PlayPSystems();
            }
        }
    }

    /// <summary>
    /// Unparents first because DontDestroyOnLoad works only on root objects.
    /// </summary>
    public void AvoidDestroy()
    {
        transform.parent = null;
        DontDestroyOnLoad(gameObject);
    }

    public ShipState CurShipState
    {
        get
        {
            return curShipState;
        }

        set
        {
            curShipState = value;
        }
    }

    public int RemainingLife
    {
        get
        {
            return remainingLife;
        }
    }

    public int GemsCount
    {
        get
        {
            return gemsCount;
        }
    }

    public int Score
    {
        get
        {
            return score;
        }
    }

    public int DefEnemies
    {
        get
        {
            return defEnemies;
        }
    }

    /// <summary>
    /// Restores a fresh run: zeroed transform, FIGHT state, full life, cleared counters, refreshed
    /// UI and a reset secondary weapon. It relies on InitForGameplay having set infoCanvas and
    /// secondWeapon.
    /// </summary>
    public void ResetShip()
    {    
        gameObject.transform.eulerAngles = new Vector3(0f, 0f, 0f);
        gameObject.transform.position = new Vector3(0f, 0f, 0f);
        curShipState = ShipState.FIGHT;
        ComputeInputValues();
        remainingLife = shipProp.life;
        gemsCount = 0;
        score = 0;
        defEnemies = 0;
        int initRemainingLifePercent = GetLifePercentage();
        infoCanvas.UpdateAll(initRemainingLifePercent, gemsCount, score);
        SetShipAlive(true);
        gameObject.SetActive(true);
        secondWeapon.Reset();
        gameplayController.InputCnv.ResetSecWeaponBtn();
        gameplayController.OverlayCnv.Reset();
    }

    /// <summary>
    /// Toggles mesh, projector, collider and engine particles together; a disabled collider means
    /// no hits register while dead.
    /// </summary>
    public void SetShipAlive(bool mode)
    {
        SetShipVisible(mode);
        this.shipProjector.enabled = mode;
        this.shipBoxColl.enabled = mode;
        enginePSsCtn.SetActive(mode);
    }

    private void SetShipVisible(bool mode)
    {
        shipMeshRndr.enabled = mode;
    }

    /// <summary>
    /// Refills life and enters IMMORTAL for AEConfig.immortalDuration seconds, toggling visibility
    /// every immortalFlashingDur seconds starting now. Invoke uses method names as strings, so the
    /// two target methods must keep their names.
    /// </summary>
    public void Resurrect()
    {
        remainingLife = shipProp.life;
        int lifeAsPerc = GetLifePercentage();
        infoCanvas.UpdateLife(lifeAsPerc);
        SetShipAlive(true);
        AESoundManager.Instance.PlayEngineSound();
        CurShipState = ShipState.IMMORTAL;
        Invoke("OnImmortalTimeFinished",AEConfig.immortalDuration);
        InvokeRepeating("FlashShip", 0f, AEConfig.immortalFlashingDur);
    }

    /// <summary>
    /// Forces the mesh and engines visible, because flashing may have stopped while they were
    /// hidden.
    /// </summary>
    private void CancelFlashShip()
    {
        CancelInvoke("FlashShip");
        SetShipVisible(true);
        enginePSsCtn.SetActive(true);
    }

    private void FlashShip()
    {
        SetShipVisible(!shipMeshRndr.enabled);
        enginePSsCtn.SetActive(!enginePSsCtn.activeSelf);
    }

    private void OnImmortalTimeFinished()
    {
        CurShipState = ShipState.FIGHT;
        CancelFlashShip();
    }
    #endregion

    #region FX

    #region Engine
    /// <summary>
    /// Transform.Find searches by name under this transform's children.
    /// </summary>
    private GameObject GetEnginePSystemsContainer()
    {
        return this.gameObject.transform.Find("EnginePS").gameObject;
    }

    public void SetEnginePSActive(bool mode)
    {
        enginePSsCtn.SetActive(mode);
    }
    #endregion

    #endregion

    #region various

    /// <summary>
    /// Any other value leaves the material unchanged.
    /// </summary>
    public void ChangeMaterial(ShipMatType matType)
    {
        if(matType == ShipMatType.HOLOGRAM)
        {
            shipMeshRndr.material = hologramMat;
        }else if(matType == ShipMatType.VERTEXCOLOR)
        {
            shipMeshRndr.material = vertexColorMat;
        }
    }

    public void SetShipAvailable(bool available)
    {
        ChangeMaterial(available ? ShipMatType.VERTEXCOLOR : ShipMatType.HOLOGRAM);
        SetEnginePSActive(available);
    }

    #endregion

    #region SECONDARY WEAPON

    /// <summary>
    /// A missing name defaults to "Laser" and is written back to shipProp. Laser and Shield get
    /// their component added at runtime, while the Missiles prefab must already carry an
    /// AESecondWeapon. An unmatched name leaves goSecondWeapon null and the GetComponent line
    /// throws. Stop runs after Initialize so the weapon starts idle, and the weapon is parented
    /// under a new root object rather than the ship.
    /// </summary>
    private void InitSecondWeapon()
    {
        GameObject goHelper = new GameObject("secondWeapon");

        GameObject goSecondWeapon = null;

        if (string.IsNullOrEmpty(shipProp.secondWeapon))
        {
            shipProp.secondWeapon = "Laser";
        }

        switch (shipProp.secondWeapon)
        {
            case "Laser":
                goSecondWeapon = GameObject.Instantiate(LaserRef);
                goSecondWeapon.AddComponent<AELaser>();
                break;
            case "Shield":
                goSecondWeapon = GameObject.Instantiate(ShieldRef);
                goSecondWeapon.AddComponent<AEShield>();
                break;
            case "Missiles":
                goSecondWeapon = GameObject.Instantiate(MissilesRef);
                break;
        }
                
        secondWeapon = goSecondWeapon.GetComponent<AESecondWeapon>();
        secondWeapon.Ship = this;
        secondWeapon.GameplayController = gameplayController;
        secondWeapon.Initialize();
        secondWeapon.Stop();

        goSecondWeapon.transform.parent = goHelper.transform;
    }

    public void TryFireSecondWeapon()
    {
        // Fires only when the weapon is idle, the game is PLAYING and NumShots is 0; the
        // completion callback is empty.
        if (!secondWeapon.isActiveAndEnabled && gameplayController.GetCurrentGameState() == AEGameplayController.GameState.PLAYING && secondWeapon.NumShots == 0)
        {
            if (secondWeapon.ShouldShake)
            {
                gameplayController.ShakeCamera(0.5f, secondWeapon.Duration);
            }
            secondWeapon.Fire(() => { });
            gameplayController.InputCnv.RunSecWeaponBtnAnimation();
        }
    }
    #endregion

    #region FeedbackEffects
    /// <summary>
    /// The white tint lasts 0.1 s and is then undone by StopWhiteEffect.
    /// </summary>
    private void RunWhiteEffect()
    {
        AEUtilities.SharedInstance.SetWhiteEffectActive(gameObject, true, _propBlock);
        isWhiteEffectOn = true;
        Invoke("StopWhiteEffect", 0.1f);
    }

    private void StopWhiteEffect()
    {
        AEUtilities.SharedInstance.SetWhiteEffectActive(gameObject, false, _propBlock);
        isWhiteEffectOn = false;
    }
    #endregion
}
#endregion
