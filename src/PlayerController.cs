/*
 * Runs a first-person player: each frame it reads the mouse and WASD, Shift, Space and E keys,
 * moves a CharacterController with gravity, jumping and sliding, and plays footstep sounds. A fear
 * value set by ActivateFear slows walking and turning, drives a panic sound and lens distortion,
 * and decays over time. Holding the left mouse button lets the activator box rotate an object;
 * while it does, Update skips camera pitch and body yaw. The lamp and arm are fed the walking
 * direction, speed and mouse X every frame. Start must run first, since it looks up the audio
 * sources and clips through GameManager.instance.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class PlayerController : MonoBehaviour
{
    [SerializeField] public float walkingSpeed = 6.0f;
    [SerializeField] private float walkingAcc = 0.25f;
    [SerializeField] private float runningSpeedMultiplier = 1.5f;
    [SerializeField] public Camera cam;
    [SerializeField] Visuals visuals;
    [SerializeField] PlayerArea activatorBox;

    private CharacterController charController;
    public float currentWalkingSpeed;
    public Vector3 walkingDirection = Vector3.zero;
    [SerializeField] Lamp lamp;

    private AudioSource audioSource;
    private AudioSource voiceSource;
    private AudioSource shockSource;
    private AudioSource panicSource;

    private float fearValue = 4f;
    public float fear;
    private float verticalVelocity = 0;

    private float gravity = 14.0f;
    private float jumpForce = 5f;
    [SerializeField] public Arm arm;

    
    private float lastStep;
    private float delay = 3f;

    private float mouseRotationSpeed = 2;
    private float currentRotationSpeed;
    private float breite = 0.2f;
    private LayerMask mask;

    private bool IsGrounded;
    private float fearRecover = 0.25f;
    private float effectValue;

    private float slideAcc = 1f;
    private float slideSpeedMax = 1f;
    private Vector3 slideDirection;
    private float currentSlideSpeed = 0f;

    // Start is called before the first frame update
    void Start()
    {
        
        cam = Camera.main;
        charController = GetComponent<CharacterController>();
        audioSource = GetComponent<AudioSource>();
        audioSource.clip = GameManager.instance.audioManager.GetAudioClip(GameManager.instance.currentStepSound);

        shockSource = gameObject.AddComponent<AudioSource>();
        shockSource.playOnAwake = false;
        shockSource.clip = GameManager.instance.audioManager.GetAudioClip("corner");

        panicSource = gameObject.AddComponent<AudioSource>();
        panicSource.playOnAwake = false;
        panicSource.clip = GameManager.instance.audioManager.GetAudioClip("panic");

        voiceSource = cam.transform.GetComponent<AudioSource>();
        // The three layers are ORed together and the mask is then inverted, so the ground
        // linecasts hit every layer except Player, Ignore Raycast and Interactive.
        mask = 1 << LayerMask.NameToLayer("Player");
        mask = mask | 1 << LayerMask.NameToLayer("Ignore Raycast"); //alle anderen layer aktiv
        mask = mask | 1 << LayerMask.NameToLayer("Interactive");

        mask = ~mask;

    }

    // Update is called once per frame
    void Update()
    {

        if (!ActionControls())
        {

            CameraControl();
            MouseMovement();
        }

        ButtonMovement();

        FearUpdate();
        StepSound();

        lamp.UpdateLamp(walkingDirection.normalized, currentWalkingSpeed);
        lamp.UpdateMouseMovement(Input.GetAxis("Mouse X"));
        arm.UpdateLamp(walkingDirection.normalized, currentWalkingSpeed);
        arm.UpdateMouseMovement(Input.GetAxis("Mouse X"));


    }

    private void StepSound()
    {
        // The step interval shrinks as speed grows: at speed 6 with delay 3, a step plays every
        // 0.5 s. The speed > 0 check also keeps the division from running on zero.
        if (currentWalkingSpeed > 0 && isGrounded() && Time.time > (lastStep + delay/currentWalkingSpeed))
        {
            audioSource.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
            audioSource.Play();
            lastStep = Time.time;
        }
    }

    public Transform GetLampTransform()
    {
        return lamp.transform;
    }

	public PlayerArea ActivatorBox
	{
		get => activatorBox;
		private set => activatorBox = value;
	}

	private void MouseMovement()
    {
        // Turns the body around Y. currentRotationSpeed is lowered by FearUpdate, so fear makes
        // turning slower.
        transform.Rotate(Vector3.up * Input.GetAxis("Mouse X") * currentRotationSpeed); //Mausbewegung im Joystick-Raum
    }

    private bool isGrounded()
    {
        RaycastHit hit = new RaycastHit();
        if (Physics.Linecast(transform.position + transform.forward * breite, transform.position + transform.forward * breite - Vector3.up * 2f, out hit, mask)) return true;
        if (Physics.Linecast(transform.position - transform.forward * breite, transform.position - transform.forward * breite - Vector3.up * 2f, out hit, mask)) return true;
        if (Physics.Linecast(transform.position + transform.right * breite, transform.position + transform.right * breite - Vector3.up * 2f, out hit, mask)) return true;
        if (Physics.Linecast(transform.position - transform.right * breite, transform.position - transform.right * breite - Vector3.up * 2f, out hit, mask)) return true;

        return false;
    }

    /// <summary>
    /// Each held direction key adds walkingAcc every frame, so with two keys held speed builds
    /// twice as fast. Shift on the ground multiplies the speed again each frame. The caps below
    /// keep it at or under walkingSpeed, 6, or with Shift walkingSpeed * runningSpeedMultiplier, 9.
    /// With W held, the first frame gives 0.25, or 0.375 with Shift.
    /// </summary>
    private void ButtonMovement()
    {
        
        walkingDirection = Vector3.zero;

        IsGrounded = isGrounded();

        if (Input.GetKey(KeyCode.W))
        {
            walkingDirection += transform.forward;
            currentWalkingSpeed += walkingAcc;
            
        }


        if (Input.GetKey(KeyCode.A))
        {
            walkingDirection += -transform.right;
            currentWalkingSpeed += walkingAcc;

        }


        if (Input.GetKey(KeyCode.D))
        {
            walkingDirection += transform.right;
            currentWalkingSpeed += walkingAcc;
        }


        if (Input.GetKey(KeyCode.S))
        {
            walkingDirection += -transform.forward;
            currentWalkingSpeed += walkingAcc;
        }

        if(Input.GetKey(KeyCode.LeftShift) && IsGrounded)
        {
            currentWalkingSpeed *= runningSpeedMultiplier;
        }


        // Speed has no deceleration; releasing all four keys drops it to zero at once.
        if (!Input.GetKey(KeyCode.W) && !Input.GetKey(KeyCode.A) && !Input.GetKey(KeyCode.S) && !Input.GetKey(KeyCode.D))
        {
            if (currentWalkingSpeed > 0)
            {
                currentWalkingSpeed = 0;
            }
           
        }


        if (!Input.GetKey(KeyCode.LeftShift))
        {
            if (currentWalkingSpeed > walkingSpeed)
            {
                currentWalkingSpeed = walkingSpeed;
            }
        }

        if (Input.GetKey(KeyCode.LeftShift))
        {
            if (currentWalkingSpeed > walkingSpeed * runningSpeedMultiplier)
            {
                currentWalkingSpeed = walkingSpeed * runningSpeedMultiplier;
            }
        }

        // Gravity builds up every frame but is reset while grounded and falling, so it does not
        // grow without limit when standing. The jump is applied after the reset, so the reset
        // cannot cancel it in the same frame.
        verticalVelocity -= gravity * Time.deltaTime;
        if (IsGrounded && verticalVelocity < 0)
        {
            verticalVelocity = 0f; // reset velocity
        }

        if (Input.GetKeyDown(KeyCode.Space) && IsGrounded)
        {
            verticalVelocity = jumpForce; // apply jump force
        }



        // Touching ground ends any slide that started in OnControllerColliderHit.
        if (IsGrounded)
        {
            slideDirection = Vector3.zero;
            currentSlideSpeed = 0f;
        }

        // Fear is subtracted from the walking speed before clamping to 0..9: speed 6 with fear 4
        // moves at 2, and fear 6 or more stops horizontal walking. The slide and vertical velocity
        // are added on top, and the sum is scaled by deltaTime.
        charController.Move((walkingDirection.normalized * Mathf.Clamp(currentWalkingSpeed - fear, 0f, walkingSpeed * runningSpeedMultiplier) + slideDirection.normalized * currentSlideSpeed + Vector3.up * verticalVelocity) * Time.deltaTime);

        if (Input.GetKeyDown(KeyCode.E))
        {
            ActivatorBox.Activate();
        }
    }

    

    /// <summary>
    /// Returns true only while the left mouse button is held and the activator box reports that it
    /// rotated something. Update then gives the mouse to the object instead of the camera.
    /// </summary>
    private bool ActionControls()
    {
        if (Input.GetKey(KeyCode.Mouse0))
        {
            return activatorBox.RotateObject(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
           
        }

        return false;


    }

    /// <summary>
    /// Turning speed falls linearly with fear: fear 4 with walkingSpeed 6 gives 2 - 2*4/6 ≈ 0.67.
    /// Fear decays by 0.25 per second, and the panic volume is fear/4. Going from 4 down to the
    /// 0.25 cutoff takes 15 s.
    /// </summary>
    private void FearUpdate()
    {

        currentRotationSpeed = mouseRotationSpeed - mouseRotationSpeed * (fear/walkingSpeed);



        if (fear - (fearRecover * Time.deltaTime) > 0)
        {
            fear -= fearRecover * Time.deltaTime;

            panicSource.volume = fear/fearValue;

            if (!panicSource.isPlaying)
            {
                panicSource.Play();
            }

            VisualFearEffect();

        }

        // Below 0.25, fear snaps to zero and the panic sound stops.
        if(fear < 0.25f)
        {
            fear = 0;
            panicSource.Stop();
        }
    }

    private void VisualFearEffect()
    {
        // Moves 10% of the way per frame from the current distortion toward fear cubed. At fear 4
        // the target is 64, and at fear 1 it is 1.
        effectValue = Mathf.Lerp(visuals.lensDistortion.intensity.value,fear * fear * fear , 0.1f);
        visuals.setDistortion(effectValue);
    }

    public void ActivateFear(float multiplier)
    {
        // With multiplier 1, fear becomes 4, which gives full panic volume in FearUpdate.
        fear = fearValue * multiplier;
        voiceSource.Play();
        shockSource.Play();
    }

    private void CameraControl()
    {

        Vector3 v3 = cam.transform.localEulerAngles;
        // localEulerAngles.x comes back in 0..360, so values above 180 are shifted to negative
        // (350 becomes -10) to let the -70..80 clamp work.
        if (v3.x > 180)
        {
            v3.x -= 360;
        }
        //Kameraberwegung nach oben und unten Begrenzung
        v3.x = Mathf.Clamp(v3.x, -70, 80);
       

        // The limit is applied to the angle from the previous frame, before this frame's mouse
        // delta is added.
        v3 += new Vector3(-Input.GetAxisRaw("Mouse Y") * currentRotationSpeed, 0, 0); //Mausbewegung im Kameraraum


      

        cam.transform.localEulerAngles = v3;

    }

    /// <summary>
    /// Pushes rigidbodies horizontally away from the contact with an impulse of a tenth of the
    /// walking speed. While airborne, contact also starts or continues a slide away from the
    /// contact point.
    /// </summary>
    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        Rigidbody rb = hit.transform.GetComponent<Rigidbody>();
        if (rb)
        {
            Vector3 pushDir = (hit.transform.position - hit.point).normalized;
            pushDir.y = 0;

            rb.AddForce(pushDir * currentWalkingSpeed * 0.1f, ForceMode.Impulse);
        }

        if (!IsGrounded)
        {
            
            // The slide direction is fixed at the first contact, when slide speed is still zero.
            // Later contacts only speed it up, by 1 per second up to 1.
            if(currentSlideSpeed == 0)
            {
                slideDirection = charController.transform.position - hit.point;
            }
            slideDirection.y = 0;
            currentSlideSpeed += slideAcc * Time.deltaTime;

            if (currentSlideSpeed > slideSpeedMax)
            {
                currentSlideSpeed = slideSpeedMax;
            }
            
        }

    }

    /// <summary>
    /// Trigger tags pick the footstep clip. A Scary trigger is retagged Untagged so it raises fear
    /// only once.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.CompareTag("GrassArea"))
        {
            audioSource.clip = GameManager.instance.audioManager.GetAudioClip("grassStep");
        }

        if (other.transform.CompareTag("WoodArea"))
        {
            audioSource.clip = GameManager.instance.audioManager.GetAudioClip("woodStep");
        }

        if (other.transform.CompareTag("DirtArea"))
        {
            audioSource.clip = GameManager.instance.audioManager.GetAudioClip("stepDirt");
        }

        if (other.transform.CompareTag("Scary"))
        {
            other.transform.tag = "Untagged";
            ActivateFear(1);
        }
    }

    public void SetStepSound(string name)
    {
        audioSource.clip = GameManager.instance.audioManager.GetAudioClip(name);
    }

    /// <summary>
    /// Falls back to "stepDirt" when there is no audio source.
    /// </summary>
    public string GetCurrentStepSound()
    {
        if (audioSource)
        {
            return audioSource.clip.name;
        }

        return "stepDirt";
    }

    /// <summary>
    /// Disabling this component stops Update, so movement and input end. The Animator is enabled to
    /// play the death trigger.
    /// </summary>
    public void Kill()
    {
        ActivateFear(1);

        arm.enabled = false;
        GetComponent<Animator>().enabled = true;
        GetComponent<Animator>().SetTrigger("deathFrontPuppet");
        this.enabled = false;
        activatorBox.enabled = false;
    }

    public void CollectKey(string key)
    {
        GameManager.instance.keyList.Add(key);
    }

}
