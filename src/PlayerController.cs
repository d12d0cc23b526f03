/*
 * Rolling player ball driven by the new Input System. Input callbacks store the move vector and a
 * jump request, and FixedUpdate turns them into forces on the rigidbody. Size follows the
 * GameManager's weight through its valueChanged event, and Update eases the scale toward it. Dying
 * spends a life and hands the checkpoint to a particle effect that respawns a fresh instance,
 * which is why this object tags itself and drops its listener on destroy.
 */
using UnityEngine;
using UnityEngine.InputSystem;


public class PlayerController : MonoBehaviour
{
    private Rigidbody rb;
    private CameraController cam; 
    private GameManager gameManager;

    public bool movable = true;
    public float size = 1.0f;

    public float moveSpeed = 300.0f;
    public float jumpHeight = 8.0f;
    public float growthPerKilogram = 10f;

    public Vector3 checkpoint;
    public GameObject particlesPrefab;

    private float lastJumpTime = 0;

    private AudioSource audioJump;
    public AudioSource audioRoll;

    private Vector2 movement;
    private bool jump;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        audioJump = GetComponent<AudioSource>();
        // Tagging in code means a fresh prefab instance is findable as the player, which the level
        // scripts look up by tag.
        gameObject.tag = "Player";
    }

    void Start()
    {
        cam = GameObject.FindWithTag("MainCamera").GetComponent<CameraController>();
        gameManager = GameObject.FindWithTag("GameController").GetComponent<GameManager>();
        gameManager.valueChanged.AddListener(OnWeightChanged);
        // Applies the current weight at once, since the event only fires on later changes.
        OnWeightChanged("weight", GameManager.GetWeight());

        // Snaps straight to the weight-based size so the instance does not visibly grow from
        // prefab scale.
        transform.localScale = Vector3.one * size; // start small
    }

    void OnDestroy()
    {
        // A dead ball stops listening, so only the live one follows weight changes.
        if(gameManager != null)
        {
            gameManager.valueChanged.RemoveListener(OnWeightChanged);
        }
    }

    void Update()
    {
        // Falling to y ≤ -10 counts as death.
        if(transform.position.y <= -10f)
        {
            Die();
        }

        // resize smoothly
        Vector3 currentScale = transform.localScale;
        Vector3 targetScale = Vector3.one * size;
        // Each frame closes 10% of the remaining gap to the target size.
        transform.localScale = Vector3.Lerp(currentScale, targetScale, 0.1f);

        if(IsGrounded())
        {
            if(!audioRoll.isPlaying && Time.timeScale > 0)
            {
                audioRoll.Play();
            }
            // Roll sound tracks horizontal speed: at 5 units/s GetMoveSpeed is 0.5, giving volume
            // 1.0 and pitch 0.5.
            audioRoll.volume = GetMoveSpeed() * 2f;
            audioRoll.pitch = GetMoveSpeed();
        }
        else
        {
            audioRoll.volume = 0f;
        }
    }

    void OnMove(InputValue value)
    {
        movement = value.Get<Vector2>();
    }

    void OnJump(InputValue value)
    {
        // Only a full press (value 1) counts, and presses within 0.2 s of the previous jump are
        // ignored; the request waits in jump until FixedUpdate finds the ball grounded.
        if(value.Get<float>() == 1 && movable && Time.timeSinceLevelLoad - lastJumpTime > 0.2f) // avoid input bug (thx unity)
        {
            lastJumpTime = Time.timeSinceLevelLoad;
            jump = true;
        }
    }

    
    void FixedUpdate()
    {
        // movement force
        if(movable && !GameManager.IsPaused())
        { 
            // By default input maps to world axes: x to world X and y to world Z, scaled by speed
            // and the physics step.
            Vector3 forceToAdd = new Vector3(movement.x * moveSpeed * Time.fixedDeltaTime, 0f, movement.y * moveSpeed * Time.fixedDeltaTime);

            if(cam.relativeCam)
            {
                // In relative mode the camera's axes are flattened to the ground plane and
                // renormalised so a tilted camera does not weaken movement.
                Vector3 right = new Vector3(cam.transform.right.x, 0f, cam.transform.right.z).normalized;
                Vector3 forward = new Vector3(cam.transform.forward.x, 0f, cam.transform.forward.z).normalized;

                forceToAdd =  right * movement.x * moveSpeed * Time.fixedDeltaTime;
                forceToAdd += forward * movement.y * moveSpeed * Time.fixedDeltaTime;
            }

            if(IsGrounded())
            {
                rb.AddForce(forceToAdd);
            }
            else
            {
                // slower in air
                rb.AddForce(forceToAdd * 0.2f);
            }

            // jump force
            if(jump && IsGrounded())
            {
                // The jump flag clears only on a grounded jump, so a press made in the air fires
                // on landing.
                rb.AddForce(Vector3.up * jumpHeight, ForceMode.Impulse);
                audioJump.Play();
                jump = false;
            }
        }
    }

    // linear gradient between weight and size
    public void OnWeightChanged(string valueName, int weight)
    {
        if(valueName.Equals("weight"))
        {
            // Size is 1 at weight 187 and changes by growthPerKilogram for each unit above or
            // below it.
            size = 1.0f + (weight - 187) * growthPerKilogram;
        }
    }

    private bool IsGrounded()
    {
        // Ray length is 0.6 times the current height scale, so it reaches just past the bottom of
        // a ball whose radius is half its scale.
        return Physics.Raycast(transform.position, Vector3.down, (transform.localScale.y * 0.6f));
    }

    public void Die()
    {
        gameManager.LoseLife();
        var particle = Instantiate(particlesPrefab, transform.position, Quaternion.identity);
        particle.transform.localScale = transform.localScale;
        // The particle effect carries the checkpoint, because this object is destroyed right
        // after.
        particle.GetComponent<ParticlesController>().respawnLocation = checkpoint;
        cam.followPlayer = false;
        Destroy(gameObject);
    }

    public float GetMoveSpeed()
    {
        var horizontalVelocity = new Vector3(rb.velocity.x, 0f, rb.velocity.z);
        // Horizontal speed scaled by 0.1; vertical motion is ignored.
        return horizontalVelocity.magnitude * 0.1f;
    }
}
