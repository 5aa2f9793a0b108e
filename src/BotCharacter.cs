/*
 * Drives a NavMesh agent between shelter point sets, steps out beside a shelter to shoot, and
 * leaves the fight after a timer. Awake picks the nearest point set and the first weapon. OnEnable
 * resets state and starts SetInputForBot, which every few seconds sends the agent to a
 * neighbouring shelter. Update watches real movement: when stopped in a shelter the bot steps out,
 * and when stopped at a fire position it traces a line to an opponent and shoots. Death and
 * retreat both end in DisposeBot.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using UnityEngine.AI;

public class BotCharacter : Bot
{
    public BotController wasBornInSpawner;

    public Animator characterAnimator;
    public Animator weaponAnimator;

    public PointSet[] pointsToMoveTo;

    private Weapon[] playerWeapons;
    /// <summary>
    /// Setting true re-selects the first weapon. The backing field changes one frame later through
    /// EnableWeapon, so a read in the same frame still returns the old value.
    /// </summary>
    public bool IsOnFirePosition
    {
        get
        {
            return isOnFirePosition;
        }
        set
        {
            if (value)
            {
                ChooseWeapon(playerWeapons.First().type);
            }

            StartCoroutine(EnableWeapon(value));
        }
    }
    private bool isOnFirePosition;

    private Vector3 worldShootEndPosition;

    private int currentPointSetIndex = 0;
    /// <summary>
    /// The setter stores any value, then sends the agent to that set's shelter point. It skips this
    /// when the index is -1, the first entry is null or the agent is off the NavMesh.
    /// </summary>
    public int CurrentPointSetIndex
    {
        get
        {
            return currentPointSetIndex;
        }
        set
        {
            currentPointSetIndex = value;
            if (CurrentPointSetIndex > -1 && agent != null && pointsToMoveTo[0] != null && agent.isOnNavMesh)
            {
                agent.SetDestination(pointsToMoveTo[CurrentPointSetIndex].shelterPoint.position);
            }
        }
    }

    public Vector3 RetreatPoint
    {
        get
        {
            return retreatPoint;
        }
        set
        {
            retreatPoint = value;
        }
    }

    protected NavMeshAgent agent;
    /// <summary>
    /// Kept from Awake so OnEnable can undo the zero speed that Dying sets.
    /// </summary>
    private float agentSpeed;

    [Space]
    public float retreatTimer;
    /// <summary>
    /// Counts down from retreatTimer after each enable; when it drops below zero the bot retreats.
    /// </summary>
    private float currentRetreatTimer;
    private bool botRetreating = false;

    private Vector3 retreatPoint;

    private IEnumerator EnableWeapon(bool value)
    {
        yield return null;
        isOnFirePosition = value;
        characterAnimator.SetBool("IsOnFirePosition_b", value);
    }

    /// <summary>
    /// Order matters here: base.Awake creates center, the agent must exist before the
    /// CurrentPointSetIndex setter uses it, and the weapons must be collected before ChooseWeapon.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        agent = GetComponent<NavMeshAgent>();
        agentSpeed = agent.speed;
        CurrentPointSetIndex = GetClosiestPointSetIndex();
        playerWeapons = GetComponentsInChildren<Weapon>();
        ChooseWeapon(playerWeapons.First().type);
    }

    /// <summary>
    /// The type must match a child weapon, or FirstOrDefault yields null. The enum value goes to
    /// both animators as an integer.
    /// </summary>
    internal void ChooseWeapon(WeaponType type)
    {
        currentWeapon = playerWeapons.FirstOrDefault(i => i.type == type);
        currentWeapon.GetComponent<SkinnedMeshRenderer>().enabled = true;
        characterAnimator.SetInteger("WeaponType_int", (int)currentWeapon.type);
        weaponAnimator.SetInteger("WeaponType_int", (int)currentWeapon.type);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        HealthChanged += CheckDeath;
        deathFlag = false;
        currentRetreatTimer = retreatTimer;
        botRetreating = false;
        agent.speed = agentSpeed;
        // Deactivation stops coroutines, so a bot back from the pool starts moving again here.
        StartCoroutine(SetInputForBot());
    }

    /// <summary>
    /// Pairs with the subscription in OnEnable, so a bot reused from the pool holds only one
    /// CheckDeath handler.
    /// </summary>
    private void OnDisable()
    {
        HealthChanged -= CheckDeath;
    }

    RaycastHit[] hits;
    private Vector3 previousPosition;
    private float curSpeed;
    void Update()
    {
        if (deathFlag)
        {
            currentWeapon.GetComponent<SkinnedMeshRenderer>().enabled = false;
            return;
        }
        float velocity = agent.velocity.magnitude;

        
        Vector3 deltaPos = transform.position - this.previousPosition;
        // Speed is measured from actual movement, not from the agent. For example, a 0.005 move in
        // a 0.02 s frame gives 0.25, which is below 0.5, so the bot counts as stopped for
        // animation, weapon display and shooting.
        curSpeed = deltaPos.magnitude / Time.deltaTime;
        previousPosition = transform.position;
        if (curSpeed < 0.5)
        {
            velocity = 0;
        }
        characterAnimator.SetFloat("Speed_f", velocity);

        // The weapon is shown only while the bot stands still at a fire position.
        if (velocity > 0.01f || !IsOnFirePosition)
        {
            currentWeapon.GetComponent<SkinnedMeshRenderer>().enabled = false;
        }
        else
        {
            currentWeapon.GetComponent<SkinnedMeshRenderer>().enabled = true;
        }

        // Runs before the botRetreating check, so the frame the timer expires already skips the
        // rest of Update.
        BotRetreatLogic();

        if (botRetreating)
        {
            return;
        }
        // Being stopped outside a fire position means the agent has reached a shelter.
        if (velocity < 0.01f && !isOnFirePosition)
        {
            // Steps out left or right of the shelter at random.
            GetOutOfTheShielter(Random.value > 0.5f ? DirectionInfo.Left : DirectionInfo.Right);
        }
        // This relies on the clamp above to turn slow movement into an exact zero.
        if (isOnFirePosition && velocity == 0)
        {
            // start shooting
            Vector3 lookPos = Vector3.zero;
            var target = FindTarget(out lookPos);
            Shoot(target);
            // Zero comes from a linecast that hit nothing, since hit.point then keeps its default.
            // In that case the bot keeps its current facing.
            if (lookPos != Vector3.zero)
            {
                transform.LookAt(lookPos);
            }
            // Only the yaw is kept, so the bot stays upright after LookAt turns it toward a point
            // above or below it.
            transform.rotation = Quaternion.Euler(0f, transform.rotation.eulerAngles.y, 0f);
        }
        else
        {
            // rotate to destination
            transform.LookAt(agent.destination);
            transform.rotation = Quaternion.Euler(0f, transform.rotation.eulerAngles.y, 0f);
        }
    }

    /// <summary>
    /// StopAllCoroutines halts SetInputForBot and any pending EnableWeapon, so no new shelter moves
    /// override the retreat destination.
    /// </summary>
    private void BotRetreatLogic()
    {
        currentRetreatTimer -= Time.deltaTime;
        if (currentRetreatTimer < 0 && !botRetreating)
        {
            Debug.Log("BotCharacter: I'm off");
            botRetreating = true;
            StopAllCoroutines();
            StartCoroutine(BotRereat());
        }
    }

    IEnumerator BotRereat()
    {
        agent.SetDestination(RetreatPoint);
        // Waits a frame so the path can be computed before remainingDistance is read. If the agent
        // gets disabled or leaves the NavMesh, the loop ends without disposing the bot.
        yield return null;
        while (agent.isActiveAndEnabled && agent.isOnNavMesh)
        {
            float dist = agent.remainingDistance;
            if (dist < 0.1f)
            {
                DisposeBot();
                yield break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// This only affects enemy bots. For example, with difficult 50 a shootTime of 1.0 becomes 0.5,
    /// and the result stays within 0.1 to 1.5. Damage is fixed at 10; damageIncrement is written
    /// but not read here.
    /// </summary>
    internal void DoEasyModifications(UpgradeGameData.BotUnit upgradeData, bool playerBot)
    {
        if (!playerBot)
        {
            maxHealth = GameDataContainer.instance.levelToLoad.bossHealth;
            Health = maxHealth;

            currentWeapon.shootTime = Mathf.Clamp(currentWeapon.shootTime - GameDataContainer.instance.levelToLoad.difficult / 100f, 0.1f, 1.5f);
            
            upgradeData.damageIncrement = GameDataContainer.instance.levelToLoad.difficult / 2f;
            currentWeapon.damage = 10f;
        }
    }

    /// <summary>
    /// For player bots, values come from the upgrade data. For other bots, level health and
    /// difficulty are used as in DoEasyModifications, but damage is baseDamage plus GetDamage.
    /// damageIncrement is written before GetDamage is called. A bossHealth of 0 gives Health 0,
    /// which CheckDeath treats as death.
    /// </summary>
    internal void DoModifications(UpgradeGameData.BotUnit upgradeData, bool playerBot)
    {
        if (playerBot)
        {
            maxHealth = upgradeData.GetHealth();
            Health = maxHealth;
            // This adds to the current value, so each call lengthens the timer again. For example,
            // a fireRate of 3 adds 6 seconds.
            retreatTimer += upgradeData.upgrades.fireRate * 2;
            currentWeapon.shootTime = Mathf.Clamp(currentWeapon.baseShootTime - upgradeData.GetFireRate(), 0.1f, 5f);
            currentWeapon.damage = currentWeapon.baseDamage + upgradeData.GetDamage();
        }
        if (!playerBot)
        {
            maxHealth = GameDataContainer.instance.levelToLoad.bossHealth;
            Health = maxHealth;
            currentWeapon.shootTime = Mathf.Clamp(currentWeapon.shootTime - GameDataContainer.instance.levelToLoad.difficult / 100f, 0.1f, 1.5f);
            upgradeData.damageIncrement = GameDataContainer.instance.levelToLoad.difficult / 2f;
            currentWeapon.damage = currentWeapon.baseDamage + upgradeData.GetDamage();
        }
    }

    #region Death
    private void CheckDeath(float healthVal)
    {
        // Death at zero health or below; deathFlag stops repeat deaths.
        if (healthVal <= 0 && !deathFlag)
        {
            deathFlag = true;
            StartCoroutine(Dying());

            DeathSound();
        }
        return;
    }

    private void DeathSound()
    {
        // The integer Range excludes the upper bound, so the result is 0, 1 or 2 and each of the
        // three screams is possible.
        int num = Random.Range(0, 3);
        if (AudioManager.instance == null)
        {
            return;
        }

        switch (num)
        {
            case 0:
                AudioManager.instance.PlaySound("scream1");
                break;
            case 1:
                AudioManager.instance.PlaySound("scream2");
                break;
            case 2:
                AudioManager.instance.PlaySound("scream3");
                break;
            default:
                break;
        }
    }

    private IEnumerator Dying()
    {
        characterAnimator.SetTrigger("DeathTrigger");
        characterAnimator.SetBool("Death_b", true);
        // Zero speed keeps the body in place while the death animation plays. After 5 seconds the
        // bot goes back to the pool.
        agent.speed = 0f;
        yield return new WaitForSeconds(5f);
        DisposeBot();
    }

    /// <summary>
    /// Reached from Dying and from arrival at the retreat point. The spawner's count drops before
    /// the object is released.
    /// </summary>
    private void DisposeBot()
    {
        if (wasBornInSpawner)
        {
            wasBornInSpawner.DecreaseActiveBotCount(this);
        }
        ObjectPoolManager.Instance.Release(gameObject);
    }
    #endregion

    #region Bot movement

    /// <summary>
    /// The flags are checked only after each 0 to 10 second wait, but retreat also ends this
    /// coroutine through StopAllCoroutines.
    /// </summary>
    private IEnumerator SetInputForBot()
    {
        while (!deathFlag && !botRetreating)
        {
            IsOnFirePosition = false;
            Move(Random.value > 0.5f ? DirectionInfo.Left : DirectionInfo.Right);
            yield return new WaitForSeconds(10 * Random.value);
        }

    }

    /// <summary>
    /// Left and Right head to the side points and mark a fire position; End returns to the shelter
    /// point.
    /// </summary>
    private void GetOutOfTheShielter(DirectionInfo dir)
    {
        switch (dir)
        {
            case DirectionInfo.Left:
                IsOnFirePosition = true;
                agent.SetDestination(pointsToMoveTo[CurrentPointSetIndex].leftPoint.position);
                break;
            case DirectionInfo.Right:
                IsOnFirePosition = true;
                agent.SetDestination(pointsToMoveTo[CurrentPointSetIndex].rightPoint.position);
                break;
            case DirectionInfo.End:
                IsOnFirePosition = false;
                agent.SetDestination(pointsToMoveTo[CurrentPointSetIndex].shelterPoint.position);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns the nearest non-null set by shelter distance, or -1 when the array has no usable
    /// entry. The strict &lt; keeps the earlier index on a tie.
    /// </summary>
    private int GetClosiestPointSetIndex()
    {
        float minDist = float.MaxValue;
        int index = -1;
        for (int i = 0; i < pointsToMoveTo.Length; i++)
        {
            if (pointsToMoveTo[i] != null && Vector3.Distance(transform.position, pointsToMoveTo[i].shelterPoint.position) < minDist)
            {
                minDist = Vector3.Distance(transform.position, pointsToMoveTo[i].shelterPoint.position);
                index = i;
            }
        }
        return index;
    }

    public int GetRandomPointIndex()
    {
        return Random.Range(0, pointsToMoveTo.Length);
    }


    //left = -1 right = 1
    private void Move(DirectionInfo direction)
    {
        // At either end the step is skipped; for example, index 0 with Left stays at 0 and the
        // setter doesn't run, so the agent keeps its destination.
        int dir = (int)direction;
        if (CurrentPointSetIndex + dir < pointsToMoveTo.Length && CurrentPointSetIndex + dir >= 0)
        {
            CurrentPointSetIndex += dir;
        }
    }
    #endregion



    private Bot FindTarget(out Vector3 lookPos)
    {
        // With no opponent there is no shot; lookPos becomes a point just ahead, so the facing
        // doesn't change.
        Bot target = GameManager.instance.teamController.GetOpponent(this);
        if(target == null)
        {
            lookPos = transform.position + transform.forward;
            return null;
        }
        Debug.DrawLine(currentWeapon.muzzle.position, target.center.position, Color.red, 1f);

        RaycastHit hit;
        // Layer mask 1 is the Default layer, and triggers are ignored. The result is whatever Bot
        // the line hits first. A wall in the way gives null and no shot, but the bot still turns
        // toward the wall's hit point.
        if (Physics.Linecast(currentWeapon.muzzle.position, target.center.position , out hit, 1, QueryTriggerInteraction.Ignore))
        {
            lookPos = hit.point;
            return hit.collider.gameObject.GetComponent<Bot>();
        }
        lookPos = hit.point;
        return null;
    }

    /// <summary>
    /// Fires only while stopped at a fire position with a target. The method is virtual so
    /// BazookaBot can pass its weapon type.
    /// </summary>
    public virtual void Shoot(Bot target)
    {
        if (agent.velocity.magnitude < 0.01f && IsOnFirePosition && target != null)
        {
            currentWeapon.Shoot(this, target);
        }
    }


    private void OnDrawGizmos()
    {
        // The guard is needed because agent is assigned only in Awake, which runs in play mode.
        if (Application.isPlaying)
        {
            if (!(agent.velocity.magnitude < 0.01f && IsOnFirePosition))
            {
                Gizmos.color = Color.cyan;
                Gizmos.DrawCube(agent.destination, Vector3.one * 0.1f);
                Gizmos.DrawLine(transform.position, agent.destination);

                if (hits != null && hits.Length > 0)
                {
                    Gizmos.color = Color.red;
                    for (int i = 0; i < hits.Length; i++)
                    {
                        Gizmos.DrawSphere(hits[i].point, 1f);
                    }
                }
            }
        }
    }
}
