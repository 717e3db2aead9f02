/*
 * Drives a cat through a CharacterController from the left stick of the active InControl device.
 * The vertical stick axis moves the cat along its facing, the stick angle turns it, and backward
 * movement runs at half speed. Jump starts a two-phase jump, and Update carries that jump through
 * its rising and falling phases by hand, applying gravity to moveDirection.y and firing an
 * animator trigger at each change. Update does nothing while PlayerPrefsKey.CurrentState is Agent,
 * a state that Agent and StopAgent switch. OnControllerColliderHit pushes or breaks props tagged
 * MoveProps and plays their sounds.
 */
using UnityEngine;
using InControl;

public class CatMoveController : MonoBehaviour {
    #region 逻辑

    private CharacterController playerChara;
    private Animator playerAnimator;

    public float MoveSpeed = 1;

    public float JumpSpeed = 5;

    public AudioSource catAudioSource;
    public AudioClip JumpClip;

    private float Speed = 0;
    private float BeforePosY = 0;

    private float m_TurnAmount;
    private float m_ForwardAmount;
    /// <summary>
    /// Degrees turned per second for each radian of stick angle; ApplyExtraTurnRotation blends
    /// between the two rates by the forward amount.
    /// </summary>
    private float m_MovingTurnSpeed = 60;
    private float m_StationaryTurnSpeed = 40;

    private Vector3 Direct;
    private bool JumpFall;
    private bool JumpUp;

    private void Awake() {
        playerChara = GetComponent<CharacterController>();
        playerAnimator = GetComponent<Animator>();
    }

    private void Update() {
        if (PlayerPrefsKey.CurrentState == PlayerPrefsKey.PlayerState.Agent)
            return;

        TwoAxisInputControl stick = InputManager.ActiveDevice.LeftStick;

        float h = stick.X;
        float v = stick.Y;
        var Dirt = Mathf.Abs(v);
        // Speed also scales the vertical part in the final Move, so jumps and falls while backing
        // up run at half rate too.
        if (v < 0) {
            playerAnimator.SetBool("MoveBack", true);
            Dirt *= (-1);

            Speed = MoveSpeed * 0.5f;
        } else {
            playerAnimator.SetBool("MoveBack", false);

            Speed = MoveSpeed;
        }

        Direct = transform.forward * Dirt;

        if (JumpFall) {
            moveDirection.y -= 9.8f * Time.deltaTime;
            if (playerChara.isGrounded) {
                moveDirection.y = -1f;

                playerAnimator.SetTrigger("JumpLand");
                JumpFall = false;
            }
        }
        else if (JumpUp) {
            moveDirection.y -= 9.8f * Time.deltaTime;
            // The rise ends on the first frame height drops below the last sampled height, or on
            // landing while already moving down (on a higher surface); that frame switches to the
            // falling phase.
            if (transform.position.y < BeforePosY || (playerChara.isGrounded && moveDirection.y < 0)) {
                playerAnimator.SetTrigger("JumpFall");

                JumpUp = false;
                JumpFall = true;
            } else
                BeforePosY = transform.position.y;
        }

        // Outside a jump, vertical speed is 0 on the ground and a fixed -1 in the air, so walking
        // off an edge descends at a steady rate; this also replaces the -1 set on landing.
        if (!playerChara.isGrounded && !JumpFall && !JumpUp) {
            moveDirection.y = -1f;
        } else if (!JumpFall && !JumpUp) {
            moveDirection.y = 0f;
        }

        Direct.y = moveDirection.y;

        if (h != 0 || v != 0) {
            if (v < 0) {
                // Negating v when backing up makes a straight pull back give 0, so the cat
                // reverses without spinning. For h = 1, v = 0 the angle is about 1.571, and at
                // rate 40 the cat turns about 62.8 degrees per second.
                m_TurnAmount = Mathf.Atan2(h, -v);
            } else {
                m_TurnAmount = Mathf.Atan2(h, v);
            }

            m_ForwardAmount = v;
            ApplyExtraTurnRotation();

            if (v == 0) {
                // When only turning, the walk blend uses |h| so turning in place still animates.
                playerAnimator.SetFloat("MoveSpeed", h < 0 ? -h : h);
            } else {
                playerAnimator.SetFloat("MoveSpeed", Dirt);
            }
        } else {
            playerAnimator.SetFloat("MoveSpeed", 0.0f);
        }

        playerChara.Move(Direct * Time.deltaTime * Speed);
    }

    void ApplyExtraTurnRotation() {
        // Lerp clamps its blend factor, so backward input turns at the stationary rate of 40.
        float turnSpeed = Mathf.Lerp(m_StationaryTurnSpeed, m_MovingTurnSpeed, m_ForwardAmount);

        transform.Rotate(0, m_TurnAmount * turnSpeed * Time.deltaTime, 0);
    }

    public void Scratching() {
        playerAnimator.SetBool("Scratch", true);
    }

    public void ScratchingBack() {
        playerAnimator.SetBool("Scratch", false);
    }

    public void Jump() {
        // Only an active jump blocks a new one; being off the ground does not, which IsCanJump
        // also checks.
        if (JumpUp || JumpFall)
            return;
        BeforePosY = transform.position.y;
        moveDirection.y = JumpSpeed;
        playerAnimator.SetTrigger("Jump");
        JumpUp = true;

        catAudioSource.clip = JumpClip;
        catAudioSource.Play();
    }

    Vector3 moveDirection = Vector3.zero;
    public void Jump(float jumpSpeed) {
        if (JumpUp || JumpFall)
            return;
        BeforePosY = transform.position.y;
        // Stores the given speed, so later calls to the plain Jump use it too.
        JumpSpeed = jumpSpeed;
        moveDirection.y = JumpSpeed;
        playerAnimator.SetTrigger("Jump");
        JumpUp = true;

        catAudioSource.clip = JumpClip;
        catAudioSource.Play();
    }

    public void Agent() {
        PlayerPrefsKey.CurrentState = PlayerPrefsKey.PlayerState.Agent;
    }

    public void StopAgent() {
        PlayerPrefsKey.CurrentState = PlayerPrefsKey.PlayerState.Control;
    }

    #endregion

    /// <summary>
    /// 碰撞小球
    /// </summary>
    public AudioSource BallAudio;
    float BeforeTime;
    GameObject BeforeCol;
    Vector3 SetVec;
    private void OnControllerColliderHit(ControllerColliderHit hit) {
        if (hit.collider.tag.CompareTo("MoveProps") == 0) {
            // Only the horizontal part of the hit is used, so props are never pushed up or down; a
            // force is added on every frame that contact lasts.
            SetVec.Set(hit.moveDirection.x, 0, hit.moveDirection.z);
            Rigidbody obj = hit.collider.gameObject.GetComponent<Rigidbody>();
            if (obj != null && !obj.isKinematic) {
                // Push strength depends on the name: 500 for pen, 300 for LightMove and Col_
                // names, 50 for the three furniture pieces, 100 otherwise.
                if (hit.collider.name.CompareTo("pen") == 0) {
                    if (!BallAudio.isPlaying)
                        BallAudio.Play();
                    obj.AddForce(SetVec * 500);
                } else if (hit.collider.name.CompareTo("LightMove") == 0) {
                    if (!BallAudio.isPlaying)
                        BallAudio.Play();
                    obj.AddForce(SetVec * 300);
                } else if (hit.collider.name.CompareTo("Stand_B") == 0 || hit.collider.name.CompareTo("Chair_Simple") == 0 || hit.collider.name.CompareTo("Stool_02") == 0) {
                    AudioSource audio = hit.collider.GetComponent<AudioSource>();
                    if (audio != null && !audio.isPlaying) {
                        audio.Play();
                    }
                    obj.AddForce(SetVec * 50);
                } else if (hit.collider.name.Contains("Col_")) {
                    obj.AddForce(SetVec * 300);
                    if (BeforeCol != null && BeforeCol == obj.gameObject && Time.time - BeforeTime <= 2) {
                        return;
                    }
                } else {
                    if (hit.collider.GetComponent<AudioSource>() != null) {
                        hit.collider.GetComponent<AudioSource>().Play();
                    } else {
                        if (!BallAudio.isPlaying)
                            BallAudio.Play();
                    }
                    obj.AddForce(SetVec * 100);
                }
            } else {
                if (hit.collider.name.CompareTo("Vase_Glass") == 0 || hit.collider.name.CompareTo("Stand_044") == 0) {
                    // A kinematic or body-less prop with one of these two names breaks once:
                    // disabling its collider stops further hits, then its unsupported pieces
                    // detach.
                    hit.collider.enabled = false;
                    AudioSource audio = hit.collider.GetComponent<AudioSource>();
                    if (audio != null && !audio.isPlaying) {
                        audio.Play();
                    }
                    hit.gameObject.GetComponentInChildren<FracturedObject>().CheckDetachNonSupportedChunks(true);
                }
            }
        }
    }

    /// <summary>
    /// 是否可以跳跃
    /// </summary>
    public bool IsCanJump() {
        if (playerChara.isGrounded && !JumpFall && !JumpUp) {
            return true;
        }
        return false;
    }
}
