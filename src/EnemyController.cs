/*
 * Drives an enemy that patrols walk points on the NavMesh, chases the player while a line to it is
 * clear, and starts a kill on trigger contact. Until a kill begins, Update runs the search and the
 * footstep sounds each frame. searchPlayer switches between patrolling, heading to the last seen
 * position, navmesh paths at long range and direct steering up close. The shared targetPosition is
 * the goal of every mode, and it also aims the head and sizes the arm force.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyController : MonoBehaviour
{

    public GameObject head;
    GameObject target;
    NavMeshAgent navMeshAgent;
    private CharacterAnimator charAnimator;
    private AudioSource audioSource;

    [SerializeField]private AudioSource killEffect;
    [SerializeField] RuntimeAnimatorController staticAnimController;

    /// <summary>
    /// Patrol route, visited in order and wrapping around; Start reads index 0, so it needs at
    /// least one entry.
    /// </summary>
    public GameObject[] walkPoints;
    [SerializeField]
    Transform playerHead;

    bool killing = false;

    float lastStep=0;
    float delay = 4;

    int pathIndex = 0;
    Vector3 targetPosition;
    bool playerSeen;
    float maxRecalcDistance = 1;
    /// <summary>
    /// Beyond this distance from the player the chase uses navmesh paths; closer in, it steers
    /// straight at the player.
    /// </summary>
    float pathCalcDistance = 5;
    float rotationSpeed = 90;

    float sightDistance = 16;

    [SerializeField]
    Rigidbody bodyRigidBody;
    [SerializeField]
    Rigidbody RArmRigidBody;
    [SerializeField]
    Rigidbody LArmRigidBody;

    float distance;
    Quaternion targetRotation;

    int playerLayerMask;
    int defaultLayerMask;

    void Start()
    {
        charAnimator = new CharacterAnimator(GetComponent<Animator>());
        playerSeen = false;
        target = GameManager.instance.Player.gameObject;
        
        targetPosition = walkPoints[0].transform.position;
        navMeshAgent = GetComponent<NavMeshAgent>();
        // SetPath uses the agent and charAnimator fetched above, so this call must stay after
        // both.
        SetPath(targetPosition);
        playerLayerMask = LayerMask.GetMask("Player");
        defaultLayerMask = LayerMask.GetMask("Default");
        audioSource = GetComponent<AudioSource>();
        audioSource.clip = GameManager.instance.audioManager.GetAudioClip("puppetStep");
    }

    // Update is called once per frame
    void Update()
    {
        
        if (!killing) 
        {   
            searchPlayer();
            StepSound();
        };
    }
    void KILL()
    {
        if(!killEffect.isPlaying){
            killEffect.Play();
        }
        killing = true;
        CreateAnimationPuppet();
        GameManager.instance.Player.Kill();
        GameManager.instance.Player.cam.transform.SetParent(playerHead);
        GameManager.instance.Player.cam.transform.rotation = playerHead.transform.rotation;
        GameManager.instance.Player.cam.transform.position = playerHead.transform.position;
        

        // The player's activator box picks the kill animation: front when it reports the enemy in
        // sight, behind otherwise.
        if (GameManager.instance.Player.ActivatorBox.EnemyinSight())
        {
            charAnimator.Kill(staticAnimController, "front");
            return;
        }
        
        charAnimator.Kill(staticAnimController, "behind");
    }

    void StepSound()
    {
        if (navMeshAgent.velocity.sqrMagnitude > 0)
        {
            // The step interval is delay over squared speed: at speed 2 that is 4 / 4 = 1 second,
            // at speed 4 a quarter second.
            if (Time.time > lastStep + delay / (navMeshAgent.velocity.sqrMagnitude))
            {
                audioSource.pitch = Random.Range(1.4f, 1.6f);
                audioSource.Play();
                lastStep = Time.time;
            }
        }
    }

    void searchPlayer()
    {
        if (!playerSeen && !checkForPlayer())
        {
            StartWalkRoute();
            charAnimator.SetAnimationSpeed(navMeshAgent.velocity.magnitude);
            return;
        }
        else if (playerSeen && !checkForPlayer())
        {
            // Lost sight, so it paths to where the player was last seen. With playerSeen false,
            // the patrol branch keeps that goal until the enemy is within maxRecalcDistance of it,
            // then goes to the next walk point.
            playerSeen = false;
            targetPosition = target.transform.position;
            navMeshAgent.ResetPath();
            SetPath(targetPosition);
            return;
        }
        else if (!playerSeen && checkForPlayer())
        {
            // Just spotted, so it drops the patrol path and falls through to the chase below.
            playerSeen = true;
            navMeshAgent.ResetPath();
        }

        targetPosition = target.transform.position;
        if (Vector3.Distance(targetPosition, transform.position) > pathCalcDistance)
        {
            if (!currentPathCompleted())
            {
                navMeshAgent.ResetPath();
            }
            proceduralMovement(true,true,true);
            navMeshAgent.ResetPath();
            SetPath(targetPosition);
            return;
        }

        if (navMeshAgent.hasPath)
        {
            navMeshAgent.ResetPath();
        }

        LookAtTarget(new Vector3(targetPosition.x, transform.position.y, targetPosition.z));
        proceduralMovement(true,true,true);
        navMeshAgent.Move(transform.forward * Time.deltaTime * navMeshAgent.speed);
        charAnimator.Walk(navMeshAgent.speed*1.5f);
        // Here the step interval is delay times this frame's step: at speed 3.5 and 0.02 s frames,
        // 4 × 0.07 = 0.28 s.
        if (Time.time > lastStep + delay*(Time.deltaTime * navMeshAgent.speed))
        {
            audioSource.pitch= Random.Range(1.4f, 1.6f);
            audioSource.Play();
            lastStep = Time.time;
        }
    }

    void BodyMovement()
    {
    }
    void HeadMovement()
    {
        head.transform.LookAt(targetPosition);
    }
    void ArmMovement()
    {
        RArmRigidBody.AddForce(transform.forward * distance);
        LArmRigidBody.AddForce(transform.forward * distance);
    }

    void CreateAnimationPuppet()
    {
        Rigidbody[] rigidBodies = GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody rb in rigidBodies)
        {
            rb.isKinematic = true;
        }
    }

    void proceduralMovement(bool head, bool body, bool arms)
    {
        // Squares 10 minus the distance to the goal, so it is never negative: 9 at 7 units, 4 at
        // 12 units.
        distance = 10 - Vector3.Distance(targetPosition, transform.position);
        distance *= distance;
        if (head)
        {
            HeadMovement();
        }
        if (body)
        {
            BodyMovement();
        }
        if (arms)
        {
            ArmMovement();
        }
    }

    /// <summary>
    /// Moves to the next walk point only once the current goal is reached; with three points the
    /// index runs 0, 1, 2, 0.
    /// </summary>
    void StartWalkRoute()
    {
        if (currentPathCompleted())
        {
            navMeshAgent.ResetPath();
            pathIndex++;
            pathIndex %= walkPoints.Length;
            targetPosition = walkPoints[pathIndex].transform.position;
            SetPath(targetPosition);
        }
    }

    void LookAtTarget(Vector3 targetPos)
    {
        targetRotation = Quaternion.LookRotation(targetPos - transform.position);
        // Slerp clamps its factor to 1, so any frame of 1/90 s or longer turns the enemy fully
        // toward the target.
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
    }

    void SetPath(Vector3 position)
    {
        navMeshAgent.SetDestination(position);
        charAnimator.Walk(navMeshAgent.speed);
    }

    bool currentPathCompleted()
    {
        return Vector3.Distance(transform.position, targetPosition) < maxRecalcDistance;
    }

    bool checkForPlayer()
    {
        Debug.DrawRay(transform.position, transform.forward * sightDistance);
        // True when no Default-layer collider lies between the enemy and the player; the drawn ray
        // is only a debug aid.
        return !Physics.Linecast(transform.position, target.transform.position, defaultLayerMask);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            KILL();
        }
    }
}
