/*
 * Drives one enemy's animation and movement as a state machine. ChangeState records the previous
 * state, then ChangeStateAnimation picks a clip and raises static movement events that carry this
 * object as sender. In the attack state, Update runs AttackLogic every frame: the enemy moves
 * along the ground toward the target until it is closer than attackDistance, then plays one attack
 * clip, and if the target leaves that range the approach starts again. The shared
 * GameConstants.isFlying flag suspends the chase. Death raises the kill events and destroys the
 * parent object two seconds later.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyAI : MonoBehaviour
{
    public enum State
    {
        idle,
        walk,
        run,
        attack,
        alert,
        hit,
        death
    }

    /// <summary>
    /// These events are static, so each subscriber hears every enemy, and the MonoBehaviour
    /// argument tells it which enemy raised the event.
    /// </summary>
    public delegate void ChangeSpeed(MonoBehaviour obj, float speed);

    public static event ChangeSpeed OnChangeSpeed;

    public delegate void StartMove(MonoBehaviour obj);

    public static event StartMove OnStartMove;

    public delegate void PauseMove(MonoBehaviour obj);

    public static event PauseMove OnPauseMove;

    public delegate void ResumeMove(MonoBehaviour obj);

    public static event ResumeMove OnResumeMove;

    public delegate void StopMove(MonoBehaviour obj);

    public static event StopMove OnStopMove;

    /// <summary>
    /// Carries only the damage amount and does not say which enemy sent it.
    /// </summary>
    public delegate void AttackTarget_(float amount);

    public static event AttackTarget_ OnTargetAttacked;

    public delegate void HumanDied();

    public static event HumanDied OnHumanDied;

    /// <summary>
    /// Receives pivotForFood of the land animal that died.
    /// </summary>
    public delegate void AnimalDeath(Transform pivot);

    public static event AnimalDeath OnAnimalDeath;

    public delegate void EnemyDied();

    public static event EnemyDied EnemyKilled;

    public Animation animation_;

    /// <summary>
    /// Start plays the clip for whatever value this holds at that moment.
    /// </summary>
    public State currentState;

    /// <summary>
    /// Each prefix names a clip. When the matching count is above 1, a random suffix from 1 to the
    /// count is added, so a prefix "walk" with a count of 3 gives walk1 to walk3.
    /// </summary>
    public string idlePrefix;
    public int noOfIdleAnimations;

    public string walkPrefix;
    public int noOfWalkAnimations;

    public string runPrefix;
    public int noOfRunAnimations;

    public string attackPrefix;
    public int noOfAttackAnimations;

    public string hitPrefix;
    public int noOfHitAnimations;

    public string deathPrefix;
    public int noOfDeathAnimations;

    public float walkSpeed;
    public float runSpeed;
    public float attackSpeed;
    public float attackForce;
    /// <summary>
    /// AttackLogic keeps chasing while the distance is at least this value and attacks once when
    /// the enemy is closer.
    /// </summary>
    public float attackDistance;
    public bool isSeaAnimalAttack;

    public bool isHuman;

    public float destroyTime = 5;

    public Transform pivotForFood;

    public GameObject colliders;

    public Transform target;

    public bool debugLog;

    private State previousState;

    /// <summary>
    /// Length of the downward ground ray that AttackLogic casts.
    /// </summary>
    private float DetectorLength = 25;
    private float dist;
    /// <summary>
    /// Set to true after an attack at close range. It is reset when the target moves out of range,
    /// so the next approach restarts the run clip.
    /// </summary>
    private bool attackOnce;
    private Vector3 pos;
    /// <summary>
    /// Last ground height found. It is kept when the ray hits nothing and starts at 0.
    /// </summary>
    private float yPos;
    private Coroutine attackCo;
    public bool containMap = false;
    /// <summary>
    /// Makes the flying branch re-enter the attack state only once for each flight.
    /// </summary>
    bool changeToIdle;

    private bool died;
    /// <summary>
    /// Set while flying, so the first frame after flying ends re-enters the attack state and brings
    /// back the run clip.
    /// </summary>
    private bool once = false;
    private int attackCount;

    private void Start()
    {
        ChangeStateAnimation();
    }

    private void Update()
    {
        // Needs both a target and the attack state. The flying branch can clear target, which
        // stops this until OnSetTarget is called again.
        if (target && currentState == State.attack)
        {
            AttackLogic();
        }
    
    }

    private void PlayPreviousState()
    {
        ChangeState(previousState);
    }

    private void OnChangeState(State st)
    {
        // Saved before it is overwritten, so PlayPreviousState returns to the state before the
        // latest change. Changing to the same state makes both values equal.
        previousState = currentState;
        currentState = st;
        ChangeStateAnimation();
    }
    public void ChangeState(State st)
    {
        OnChangeState(st);
    }
    public void OnSetTarget(Transform target)
    {
        this.target = target;
    }

    private void AttackLogic()
    {
        dist = Vector3.Distance(transform.position, target.position);


        // Far from the target the enemy chases; near it, the enemy attacks once.
        if (dist >= attackDistance)
        {

            // The target left attack range after an attack, so the code re-enters the attack state
            // to replay the run clip before chasing.
            if (attackOnce)
            {
                if (attackCo != null)
                {
                    StopCoroutine(attackCo);
                }
                OnChangeState(State.attack);
                attackOnce = false;
            }

                // While flying, the code re-enters the attack state once, and ChangeStateAnimation
                // then shows idle and may clear the target.
                if(GameConstants.isFlying && !changeToIdle)
                {
                changeToIdle = true;
                OnChangeState(State.attack);
            }
           
            pos = transform.position;


            if (!GameConstants.isFlying)
            {
                changeToIdle = false;

                if(once)
                {
                    once = false;
                    OnChangeState(State.attack);
                }

                {
                    if (!isSeaAnimalAttack)
                    {
                        // After sorting, the nearest hit comes first, so the enemy follows the
                        // closest surface below pivotForFood.
                        RaycastHit[] results = Physics.RaycastAll(pivotForFood.position, -transform.up, DetectorLength).OrderBy(h => h.distance).ToArray();
                        Debug.DrawRay(pivotForFood.position, -transform.up * DetectorLength, Color.green);

                        if (results.Length > 0)
                        {
                            RaycastHit rayHit = results[0];
                            if (rayHit.collider)
                            {
                                yPos = rayHit.point.y;
                            }
                        }
                        // The move starts from the ground height, so only x and z come from the
                        // current position. For example, attackSpeed 4 at 0.02 s per frame moves
                        // the enemy 0.08 units.
                        transform.position = Vector3.MoveTowards(new Vector3(pos.x, yPos, pos.z), target.position, attackSpeed * Time.deltaTime);
                    }
                    else
                    {
                        // Sea animals take the target's height instead of probing the ground.
                        transform.position = Vector3.MoveTowards(new Vector3(pos.x, target.position.y, pos.z), target.position, attackSpeed * Time.deltaTime);
                    }

                }



                transform.LookAt(target);


            }
            else
            {
                // Remembered so the chase resumes once flying ends.
                once = true;
            }

        }
        else
        {
            // Plays the attack clip once for each arrival, because attackOnce stays true until the
            // target leaves the range.
            if (!attackOnce)
            {
                attackOnce = true;
                changeToIdle = false;
                AttackTarget();
            }
        }
    }

    /// <summary>
    /// The order of events matters: walk and run raise StartMove and then PauseMove, after which
    /// Walk or Run sets the speed and raises ResumeMove.
    /// </summary>
    private void ChangeStateAnimation()
    {
        if (currentState == State.idle)
        {

            if (OnStartMove != null)
                OnStartMove(this);
            Idle();
        }
        else if (currentState == State.walk)
        {
            if (OnStartMove != null)
                OnStartMove(this);
            if (OnPauseMove != null)
                OnPauseMove(this);
            Walk();
        }
        else if (currentState == State.run)
        {

            if (OnStartMove != null)
                OnStartMove(this);
            if (OnPauseMove != null)
                OnPauseMove(this);
            Run();
        }
        else if (currentState == State.attack)
        {
            if (OnPauseMove != null)
                OnPauseMove(this);
            if (GameConstants.isFlying)
            {
                // Child index 8 is read here. When it has an ActivateAttack component, that
                // component's flag is reset, the child is activated one second later and the
                // target is dropped.
                if (transform.GetChild(8).GetComponent<ActivateAttack>())
                {
                   transform.GetChild(8).GetComponent<ActivateAttack>().once = false;
StartCoroutine(TriggerEnemyZone());
                    target = null;
                }

                animation_.CrossFade(idlePrefix, 0.5f);
            }
            else
            {
                // When not flying, the attack state shows a run clip for the chase, and
                // AttackTarget switches to the attack clip on arrival.
                if (noOfRunAnimations > 1)
                {
                    int a = UnityEngine.Random.Range(1, noOfRunAnimations + 1);
                    DebugLog("Run () = " + runPrefix + a.ToString());
                    animation_.CrossFade(runPrefix + a.ToString(), 0.5f);
                }
                else
                {
                    animation_.CrossFade(runPrefix, 0.5f);
                }
            }

        }
        else if (currentState == State.alert)
        {
            if (OnStartMove != null)
                OnStartMove(this);
            if (OnPauseMove != null)
                OnPauseMove(this);
            // Alert uses the run speed and the run clip.
            Run();
        }
        else if (currentState == State.hit)
        {
            Hitted();
        }
        else if (currentState == State.death)
        {
            Death();
        }
    }

    private void Idle()
    {
        if (OnPauseMove != null)
            OnPauseMove(this);
        if (noOfIdleAnimations > 1)
        {
            // The int overload of Random.Range excludes its upper bound, so this gives a value
            // from 1 up to the count.
            int a = UnityEngine.Random.Range(1, noOfIdleAnimations + 1);
            animation_.CrossFade(idlePrefix + a.ToString(), 0.5f);
        }
        else
        {
            animation_.CrossFade(idlePrefix, 0.5f);
        }
    }
    IEnumerator TriggerEnemyZone()
    {
        yield return new WaitForSeconds(1);
        transform.GetChild(8).gameObject.SetActive(true);
    }
    private void Walk()
    {
        if (OnChangeSpeed != null)
            OnChangeSpeed(this, walkSpeed);
        if (OnResumeMove != null)
            OnResumeMove(this);
        if (noOfWalkAnimations > 1)
        {
            int a = UnityEngine.Random.Range(1, noOfWalkAnimations + 1);
            animation_.CrossFade(walkPrefix + a.ToString(), 0.5f);

        }
        else
        {
            animation_.CrossFade(walkPrefix, 0.5f);
        }

    }

    private void Run()
    {
        if (OnChangeSpeed != null)
            OnChangeSpeed(this, runSpeed);
        if (OnResumeMove != null)
            OnResumeMove(this);
        if (noOfRunAnimations > 1)
        {
            int a = UnityEngine.Random.Range(1, noOfRunAnimations + 1);
            animation_.CrossFade(runPrefix + a.ToString(), 0.5f);

        }
        else
        {
            animation_.CrossFade(runPrefix, 0.5f);
        }
    }

    private void AttackTarget()
    {
        if (OnPauseMove != null)
            OnPauseMove(this);
        if (noOfAttackAnimations > 1)
        {
            // Once died is set, no attack clip plays, but attackCount still goes up.
            if (!died)
            {
                int a = UnityEngine.Random.Range(1, noOfAttackAnimations + 1);
                animation_.CrossFade(attackPrefix + a.ToString(), 0.5f);
            }

        }
        else
        {
            if (!died)
            {
                animation_.CrossFade(attackPrefix, 0.5f);
            }
        }
        attackCount++;
    }

    private void Hitted()
    {
        if (OnPauseMove != null)
            OnPauseMove(this);
        if (noOfHitAnimations > 1)
        {
            int a = UnityEngine.Random.Range(1, noOfHitAnimations + 1);
            animation_.CrossFade(hitPrefix + a.ToString(), 0.5f);

        }
        else
        {
            // The single hit clip blends in 0.2 s, faster than the 0.5 s used for the random ones.
            animation_.CrossFade(hitPrefix, 0.2f);
        }
    }
    private void Death()
    {
        DebugLog("Death ()");
        // Set first, so AttackTarget plays no clip after this point.
        died = true;
        if (OnStopMove != null)
            OnStopMove(this);
        colliders.SetActive(false);
        // Child index 10 is read here. Its BoxCollider is turned off only when that child has a
        // Hit component.
        if (transform.GetChild(10).gameObject.GetComponent<Hit>())
        {
            transform.GetChild(10).GetComponent<BoxCollider>().enabled = false;
        }
        // Only land animals that are not human report their food pivot.
        if (!isSeaAnimalAttack && !isHuman)
        {
            if (OnAnimalDeath != null)
            {
                OnAnimalDeath(pivotForFood);
            }
        }
        if (attackCo != null)
        {
            StopCoroutine(attackCo);
        }
        // Stopping first makes Play start the death clip at once instead of blending into it.
        animation_.Stop();
        if (noOfDeathAnimations > 1)
        {
            int a = UnityEngine.Random.Range(1, noOfDeathAnimations + 1);
            animation_.Play(deathPrefix + a.ToString());

        }
        else
        {
            animation_.Play(deathPrefix);
        }
        if (isHuman)
        {
            if (OnHumanDied != null)
            {
                OnHumanDied();
            }
        }

        if (EnemyKilled != null)
        {
            EnemyKilled();
        }

        if (containMap)
        {
            GetComponent<bl_MiniMapItem>().DestroyItem(true);
        }

        // Overrides the Inspector value, so the parent is removed two seconds after death.
        destroyTime = 2;


        // Destroying the parent removes this object along with it.
        Destroy(transform.parent.gameObject, destroyTime);
    }

    private IEnumerator AttackCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            if (OnTargetAttacked != null)
            {
                OnTargetAttacked(attackForce);
            }
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Raises the damage event once for each call, using attackForce.
    /// </summary>
    public void ApplyDamage()
    {
        if (OnTargetAttacked != null)
        {
            OnTargetAttacked(attackForce);
        }
    }

    private void DebugLog(string str)
    {
        if (debugLog)
        {
            Debug.Log(str);
        }
    }
}
