/*
 * Plays a fetch game: a tap sends a ball flying to an end point, and the ball then flies back so
 * it can be tapped again near its start. StartMove walks the dog out, starts a countdown of about
 * 40 seconds and opens the first tap. FixedUpdate flies each throw, built from pointA, pointB,
 * time and g, and Back and Forward switch between the return and outbound flights. A missed return
 * or the end of the countdown runs MoveToIdlePos, which walks the dog home and finishes in
 * ActionEnd and MoveItemDog.MoveItemEnd.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class MoveItemBall : MonoBehaviour {
    [Header("Player")]
    public Transform PlayerPos;
    public Transform Player;
    PlayerAniController playerControl;
    Animator PlayerAni;
    public Transform TargetPlayerPos;

    [Header("Ball")]
    public Transform Ball;
    public Transform BallPos;
    public Transform BallEndPos;
    public TweenRotation BallRotate;
    public Color Color1;
    public Color Color2;
    public Color Color3;
    Color SetColor;
    public GameObject Circle;
    public MeshRenderer CircleRender;
    Material[] Mate;
    
    [Header("Audio")]
    public AudioClip BounceAudio;
    public AudioClip DogAudio1;
    public AudioClip DogAudio2;
    
    [Header("Camera")]
    public Camera TargetCamera;
    Vector3 SetPos;

    MoveItemDog MoveControl;
    private bool IsMove;
    private bool IsBack;
    private bool IsJump;
    private bool IsBackIdle;

    public float OffetX;

    void OnEnable() {
    }


    void Start() {
        if (Player == null) {
            Player = FindObjectOfType<PlayerAniController>().transform;
        }
        playerControl = Player.GetComponent<PlayerAniController>();

        PlayerAni = Player.GetComponent<Animator>();

        MoveControl = GetComponent<MoveItemDog>();

        TargetCamera = Camera.main;
    }

    /// <summary>
    /// Allows the first tap; StartMove closes it and PlayMoveBehind opens it again.
    /// </summary>
    bool IsFirst = true;
    public void StartMove() {
        BallRotate.enabled = false;
        Circle.SetActive(false);
        playerControl.PlayAudio(DogAudio1, false, true);
        IsFirst = false;
        Ball.gameObject.SetActive(true);
        Ball.position = BallPos.position;
        pointA = BallPos.position;
        pointB = BallEndPos.position;
        pointB.x -= OffetX;
        PlayerAni.SetBool("Move", true);
        StartCoroutine(PlayMoveBehind());
        CurrentTime = MaxMoveTime;
        // The countdown also covers the walk-out below.
        InvokeRepeating("DecreaseTime", 0.01f, 0.01f);
    }

    /// <summary>
    /// The dog turns around over 1 s, and after 0.5 s it starts a 2 s move to TargetPlayerPos; it
    /// then turns back, so the first tap is possible about 3.5 s after StartMove.
    /// </summary>
    IEnumerator PlayMoveBehind() {
        yield return new WaitForSeconds(0f);
        Player.DOLocalRotate(Vector3.up*180, 1f).SetAutoKill(true);
        yield return new WaitForSeconds(0.5f);
        Player.transform.DOMove(TargetPlayerPos.position, 2f).SetAutoKill(true);
        yield return new WaitForSeconds(2f);
        Player.DOLocalRotate(Vector3.zero, 1f).SetAutoKill(true);
        yield return new WaitForSeconds(1f);
        PlayerAni.SetBool("Move", false);
        IsFirst = true;
    }

    IEnumerator PlayMoveBack() {
        Player.transform.DOMove(PlayerPos.position, 2f).SetAutoKill(true);
        yield return new WaitForSeconds(2f);
        ActionEnd();
    }

    /// <summary>
    /// time is the length of every throw in seconds, and g is the vertical acceleration used to
    /// build each throw.
    /// </summary>
    public float time = 3f;
    public float g = -10f;

    /// <summary>
    /// DecreaseTime, called every 0.01 s from StartMove on, counts this down by 0.01 per call and
    /// sends the dog back once at zero, where the countdown ends.
    /// </summary>
    float MaxMoveTime = 40;

    void DecreaseTime() {
        CurrentTime -= 0.01f;
        if (CurrentTime <= 0) {
            CancelInvoke("DecreaseTime");
            MoveToIdlePos();
            return;
        }
    }

    void CameraMoveEnd() {
        IsFirst = true;
    }

    Vector3 speed;
    Vector3 Gravity;
    public Vector3 pointA;
    public Vector3 pointB;

    float CurrentTime;
    float dTime;
    /// <summary>
    /// A tap seen in Update, handled at the next physics step, so none is missed or taken twice.
    /// </summary>
    bool MouseDown;

    void Update() {
        if (Input.GetMouseButtonDown(0))
            MouseDown = true;
    }

    void FixedUpdate() {
        bool down = MouseDown;
        MouseDown = false;
        if (IsFirst) {
            if (down) {
                Ray ray = TargetCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // Only Player-layer colliders within 800 units are tested, and the hit must be
                // tagged ball.
                if (Physics.Raycast(ray, out hit, 800, 1 << LayerMask.NameToLayer("Player"))) {
                    if (hit.collider.tag.CompareTo("ball") == 0) {
                        IsFirst = false;
                        IsMove = true;
                        IsBack = false;
                        IsJump = false;
                        IsBackIdle = false;
                        // The launch speed lands the ball on pointB after time seconds. The
                        // horizontal parts are pointA minus pointB over time, applied in the
                        // ball's own space by Translate, and the vertical part adds -0.5·g·time to
                        // cancel the gravity built up below. With time 3, g -10 and equal heights,
                        // the ball leaves at 15 upward and peaks 11.25 higher after 1.5 s.
                        speed = new Vector3((pointA.x - pointB.x) / time, (pointB.y - pointA.y) / time - 0.5f * g * time, (pointA.z - pointB.z) / time);
                        Gravity = Vector3.zero;
                        dTime = 0;
                        playerControl.PlayAudio(BounceAudio, false, true);
                        BallRotate.enabled = true;
                    }
                }
            }
        }
        
        if (IsMove) {
            // Once the dog is walking home, the ball is no longer moved.
            if (IsBackIdle)
                return;
            //播放动作
            if (down && IsBack) {
                // A return can be caught only before the ball passes BallPos in z.
                if (Ball.position.z >= BallPos.position.z) {
                    Ray ray = TargetCamera.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit, 800, 1 << LayerMask.NameToLayer("Player"))) {
                        if (hit.collider.tag.CompareTo("ball") == 0) {
                            IsMove = false;
                            IsBack = false;
                            Forward();
                            playerControl.PlayAudio(BounceAudio, false, true);
                            
                        }
                    }
                }
            }

            // g times the elapsed flight time acts as a velocity added on top of the launch speed,
            // which bends the path into a parabola.
            Gravity.y = g * (dTime += Time.fixedDeltaTime);

            Ball.Translate(speed * Time.fixedDeltaTime);
            Ball.Translate(Gravity * Time.fixedDeltaTime);

            if (IsBack) {
                // A ball back at launch height at or behind BallPos is a missed catch, and it ends
                // the game.
                if (Ball.position.y <= pointB.y) {
                    if (Ball.position.z <= BallPos.position.z) {
                        MoveToIdlePos();
                        return;
                    }
                }

                // Within 0.4 of BallPos the tint eases toward Color1, up to 1 it eases toward
                // Color2, and beyond that the circle shows with Color3. The first matching band
                // returns, so a boundary value takes the nearer band. Inside FixedUpdate,
                // Time.deltaTime is the fixed step, so at 0.02 each step covers a fifth of the
                // remaining gap.
                if (Ball.position.z >= BallPos.position.z) {
                    if (Ball.position.z <= BallPos.position.z + 0.4f ) {
                        SetColor = Vector4.Lerp(CircleRender.material.GetColor("_TintColor"), Color1, Time.deltaTime * 10);
                        CircleRender.material.SetColor("_TintColor", SetColor);
                        return;
                    }
                }

                if (Ball.position.z >= BallPos.position.z + 0.4f) {
                    if (Ball.position.z <= BallPos.position.z + 1f) {
                        SetColor = Vector4.Lerp(CircleRender.material.GetColor("_TintColor"), Color2, Time.deltaTime * 10);
                        CircleRender.material.SetColor("_TintColor", SetColor);
                        return;
                    }
                }

                if (Ball.position.z >= BallPos.position.z + 1f) {
                    if (!Circle.activeSelf)
                        Circle.SetActive(true);
                    SetColor = Vector4.Lerp(CircleRender.material.GetColor("_TintColor"), Color3, Time.deltaTime * 10);
                    CircleRender.material.SetColor("_TintColor", SetColor);
                }


            } else {

                // The dog jumps once when the outbound ball comes within 0.5 of its target z;
                // reaching target height at or past that z sends the ball back.
                if (Ball.position.z >= pointB.z - 0.5f && !IsJump) {
                    IsJump = true;
                    PlayerAni.SetTrigger("Jump");
                }

                if (Ball.position.y <= pointB.y) {
                    if (Ball.position.z >= pointB.z) {
                        IsMove = false;
                        IsBack = true;
                        Back();
                        playerControl.PlayAudio(BounceAudio, false, true);
                    }
                }
            }
        }
    }

    void Back() {
        pointA = Ball.position;
        pointB = BallPos.position;

        // The return lands near BallPos with up to 0.2 of sideways jitter, and resetting IsJump
        // lets the next outbound flight trigger the jump again.
        pointB.x = BallPos.position.x + Random.Range(-0.2f, 0.2f);

        speed = new Vector3((pointA.x - pointB.x) / time, (pointB.y - pointA.y) / time - 0.5f * g * time, (pointA.z - pointB.z) / time);
        Gravity = Vector3.zero;
        dTime = 0;
        IsMove = true;
        IsJump = false;
    }

    void Forward() {
        if (Circle.activeSelf)
            Circle.SetActive(false);
        pointA = Ball.position;
        pointB = BallEndPos.position;
        // The new target gets up to 1 unit of sideways jitter, and the dog runs to that x plus
        // OffetX, arriving 0.2 s before the ball.
        pointB.x = BallEndPos.position.x + Random.Range(-1f, 1f);

        speed = new Vector3((pointA.x - pointB.x) / time, (pointB.y - pointA.y) / time - 0.5f * g * time, (pointA.z - pointB.z) / time);
        dTime = 0;
        Gravity = Vector3.zero;
        IsMove = true;
        SetPos.Set(pointB.x + OffetX, Player.position.y, Player.position.z);
        PlayerAni.SetBool("Run", true);
        Player.DOMove(SetPos, time - 0.2f).SetAutoKill(true).OnComplete(PlayerMoveEnd);
    }

    void PlayerMoveEnd() {
        PlayerAni.SetBool("Run", false);
    }

    void OnMoveEnd() {
        Ball.gameObject.SetActive(false);
    }

    void MoveToIdlePos() {

        Debug.Log("----------MoveToIdlePos-----------");
        
        Ball.gameObject.SetActive(false);
        PlayerAni.SetBool("Run", true);
        // IsBackIdle freezes the flight in FixedUpdate while the dog walks back over 2 s.
        IsBackIdle = true;
        StartCoroutine(PlayMoveBack());
    }

    void ActionEnd() {
        playerControl.ResetPlayerIdlePos();
        PlayerAni.SetBool("Run", false);
        PlayerAni.SetTrigger("Happy");
        // Stops the countdown if it is still running, as it is when the game ended on a missed
        // catch.
        CancelInvoke();
        IsMove = false;
        playerControl.PlayAudio(DogAudio2, false, true);
        Ball.gameObject.SetActive(false);
        CameraEnd();
    }

    void CameraEnd() {
        IsMove = false;
        MoveControl.MoveItemEnd();
    }

    /// <summary>
    /// Ends the game at once, without the walk home or the Happy animation.
    /// </summary>
    public void Stop() {
        CancelInvoke();
        IsMove = false;
        Ball.gameObject.SetActive(false);
        PlayerAni.SetBool("Run", false);
        MoveControl.MoveItemEnd();
    }
}
