/*
 * Drives a pet character's Animator from taps, swipes and numbered UI buttons, and plays the
 * matching audio, particle and eye blend-shape effects. Update turns a click on a named body
 * collider into ClickPartsAni, a tap on the MoveLand layer into a move request, and a release
 * after a drag into a turn or jump touch. Button presses go through AnimalAniSet, which may show
 * an ad first and then runs ActionAnimation. Listeners learn what happened through MoveComplete,
 * whose int is -1 on entry, -2 for a ground tap, the action number for actions and the touch type
 * plus 5 for touches.
 */
using UnityEngine;
using System.Collections;
using MalbersAnimations;
using DG.Tweening;
using UnityEngine.AI;

public class PlayerAniController : MonoBehaviour
{
    public enum PlayerType
    {
        Husky = 0,
        RealDog = 1,
        BigCats = 2,
        Rabbits = 3,
        Koala = 4,
        Kids = 5,
        Lion = 6,
        Eagle = 7,
        Wolf = 8,
        Tiger = 9,
        Horse = 10,
        Cat = 11,
        Goat = 12,
        Fox = 13
    }

    public enum SceneType
    {
        OutDoor = 0,
        KitchenRoom = 1,
        LivingRoom = 2,
        BedRoom = 3,
    }

    public PlayerType CurrentPlayerType;
    public SceneType CurrentScene;
    /// <summary>
    /// Indexed by ActionNumber minus one, so it needs at least as many clips as the highest action
    /// number that reaches the sound step.
    /// </summary>
    public AudioClip[] BigActions; //动作音效
    /// <summary>
    /// Indexed by touch type minus one for types 1 to 6; the last element is used for the jump
    /// (type 7), and element 6 is played on entry.
    /// </summary>
    public AudioClip[] TouchActions; // 部位音效
    public AudioSource AudioSet; // player 播放动作的地方

    //眯眼
    public SkinnedMeshRenderer BlendShapes;

    /// <summary>
    /// Anchor that ResetPlayerIdlePos copies the world position and local rotation from.
    /// </summary>
    public Transform PlayerPos;

    private Quaternion startRotate;
    private Animator playerAni;

    #region  点击状态
    /// <summary>
    /// Local position captured in Awake, before Start's EnterScreen restores it.
    /// </summary>
    private Vector3 startPosition = Vector3.zero;

    Vector3 TouchBegin;
    /// <summary>
    /// While true, Update ignores all pointer input.
    /// </summary>
    public bool isMove = false;
    /// <summary>
    /// Cleared when a press or release lands on NGUI, or when a ground tap has used the press, so
    /// the following release is not read as a swipe.
    /// </summary>
    private bool isCanClick = true;
    public bool IsDrag = false;
    [HideInInspector]
    public bool HaveClickLand = false;
    public Vector3 ClickPoint;
    public ParticleSystem ClickParticle;
    /// <summary>
    /// Parsed from the button name and read by ActionAnimation; it is stored before any blocking
    /// check, so a blocked press still changes it.
    /// </summary>
    private int ActionNumber = 1;
    #endregion
    public delegate void EventHandler(object sender, int name);
    public event EventHandler MoveComplete;
    public event EventHandler MovePrologue;
    public event EventHandler ParticleSet;

    public PlayerMove playerMove;


    public RepeatStateMachine repeatSet;
    private NavMeshAgent PlayerAgent;
    public Transform targetTrans;
    public Rigidbody playerRigidbody;
    public Animal animalScript;
    private RaycastHit hit;


    void Awake()
    {
        playerAni = gameObject.GetComponent<Animator>();
        repeatSet = gameObject.GetComponent<RepeatStateMachine>();
        repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
        // Captured in Awake so that EnterScreen, which runs from Start, already has the pose to
        // reset to.
        startPosition = this.transform.localPosition;
        startRotate = this.transform.localRotation;
        PlayerAgent = this.GetComponent<NavMeshAgent>();
    }

    void Start()
    {
        playerAni.enabled = true;
        EnterScreen();
        if (ClickParticle == null)
        {
            var particle = GameObject.Find("ClickCircle");
            if (particle != null)
            {
                ClickParticle = particle.GetComponent<ParticleSystem>();
            }
        }
    }

    void OnDisable()
    {
        playerAni.enabled = false;
    }

    void Update()
    {
        if (isMove)
        {
            return;
        }
        // Checking both press and release against NGUI keeps a release over a panel from counting
        // as a swipe.
        if (Input.GetMouseButtonDown(0) || (Input.GetMouseButtonUp(0)))
        {
            if (PlayerPrefsKey.IsMouseOverUI)
            {
                isCanClick = false;
                return;
            }

        }
        // Also true for half a second after MoreCloseTime is set, which swallows the click that
        // closed a UI panel.
        if (PlayerPrefsKey.IsMouseOverUGUI)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            if (Camera.main)
            {
                isCanClick = true;
                TouchBegin = Input.mousePosition;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // Body colliders are tested first, so a tap that could hit both the character and
                // the ground goes to the body part; both rays reach 800 units.
                if (Physics.Raycast(ray, out hit, 800, 1 << LayerMask.NameToLayer("PlayerAni")))
                {
                    if (hit.collider.name == "Head")
                    {
                        ClickPartsAni(1);
                    }
                    else if (hit.collider.name == "Belly")
                    {
                        ClickPartsAni(2);
                    }
                    else if (hit.collider.name == "LeftFeet")
                    {
                        ClickPartsAni(3);
                    }
                    else if (hit.collider.name == "RightFeet")
                    {
                        ClickPartsAni(4);
                    }
                }
                else if (Physics.Raycast(ray, out hit, 800, 1 << LayerMask.NameToLayer("MoveLand")))
                {
                    // Tigers ignore ground taps entirely.
                    if (CurrentPlayerType == PlayerType.Tiger)
                    {
                        return;
                        //发呆
                    }
                    // Ground taps only lead to movement in the outdoor scene.
                    if (CurrentScene == SceneType.OutDoor && hit.collider.gameObject.layer == LayerMask.NameToLayer("MoveLand"))
                    {
                        float Distance = Vector2.Distance(Input.mousePosition, TouchBegin);//计算距离
                        float ClickArea = 0.00625f * Screen.width;
                        if (Distance <= ClickArea)
                        {
                            ClickPoint = hit.point;
                            if (ClickParticle)
                            {
                                // The particle is raised 0.1 above the hit point so that it shows
                                // above the ground surface.
                                ClickParticle.transform.position = new Vector3(hit.point.x, hit.point.y + 0.1f, hit.point.z);
                                ClickParticle.Play();
                            }
                            EyeOpen();
                            if (MoveComplete != null)
                            {
                                // -2 tells listeners that a ground point was picked; ClickPoint
                                // holds the target.
                                MoveComplete(this, -2);
                            }

                            isCanClick = false;
                        }
                    }
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (isCanClick)
            {
                // Pixel deltas from the press. Horizontal is tested first: a drag of dx = -100 and
                // dy = 200 gives type 5, not 7; a drag inside 80 pixels on both axes does nothing.
                float SwipeX = Input.mousePosition.x - TouchBegin.x;
                float SwipeY = Input.mousePosition.y - TouchBegin.y;
                if (SwipeX < -80)
                {
                    ClickPartsAni(5);
                }
                else if (SwipeX > 80)
                {
                    ClickPartsAni(6);
                }
                else if (System.Math.Abs(SwipeY) > 80)
                {
                    ClickPartsAni(7);
                }
            }
        }
    }

    /// <summary>
    /// Forwards the caller's code to MoveComplete unchanged.
    /// </summary>
    public void IdleAnimation(int type)
    {
        if (MoveComplete != null)
        {
            MoveComplete(this, type);
        }
    }

    /// <summary>
    /// 点击还是下面部位动作 ，按钮名字 是 1,2,3,4 对应GameControllerParent的四个按钮
    /// </summary>
    /// <param name="name"></param>
    public void ClickAniButton(string name)
    {
        AnimalAniSet(name);
    }

    /// <summary>
    ///  判断点击按钮的是哪个动作，魔法石点击次数增加，达到一定次数播放广告
    /// </summary>
    /// <param name="name"></param>
    private void AnimalAniSet(string name)
    {
        // A name that is not a whole number makes int.Parse throw here.
        ActionNumber = int.Parse(name);
        // Presses are dropped during the entry animation or any layer-0 transition, and they do
        // not count toward the ad counter.
        if (playerAni.GetCurrentAnimatorStateInfo(0).IsTag("EnterGame") || playerAni.IsInTransition(0))
        {
            return;
        }
        // Once the ad interval reaches 20, every press plays its action straight away and the
        // counter is no longer advanced.
        if (PlayerPrefsKey.GameSceneAdsShowNumMax >= 20)
        {
            //关闭广告N次后不再显示
            ActionAnimation();
            return;
        }
        else
        {
            // Example: with the starting interval of 2, the first two presses play at once and the
            // third tries to show an ad.
            if (PlayerPrefsKey.GameSceneAdsShowNum >= PlayerPrefsKey.GameSceneAdsShowNumMax)
            {
                if (Singleton<MobileAdsManager>.Instance.IsInterstitialReady)
                {
                    // The handler is subscribed before the ad is shown so that the action runs
                    // only once the interstitial closes; AdsCall removes itself again.
                    Singleton<MobileAdsManager>.Instance.InterstitialClosed += AdsCall;
                    Singleton<MobileAdsManager>.Instance.ShowInterstitialAds(string.Empty);
                    PlayerPrefsKey.GameSceneAdsShowNum = 0;
                    // The interval grows by 1 while it is 5 or less and by 2 after that: 2, 3, 4,
                    // 5, 6, then 8, 10 and so on up to 20, where ads stop.
                    if (PlayerPrefsKey.GameSceneAdsShowNumMax <= 5)
                    {
                        PlayerPrefsKey.GameSceneAdsShowNumMax++;
                    }
                    else
                    {
                        PlayerPrefsKey.GameSceneAdsShowNumMax += 2;
                    }
                }
                else if (Singleton<MobileAdsManager>.Instance.isVideoAdReady2())
                {
                    UnityEngine.Advertisements.Advertisement.Show("video", new UnityEngine.Advertisements.ShowOptions()
                    {
                        resultCallback = result =>
                        {
                            // The action plays whatever the ad result is.
                            ActionAnimation();
                        }
                    });
                    PlayerPrefsKey.GameSceneAdsShowNum = 0;
                    if (PlayerPrefsKey.GameSceneAdsShowNumMax <= 5)
                    {
                        PlayerPrefsKey.GameSceneAdsShowNumMax++;
                    }
                    else
                    {
                        PlayerPrefsKey.GameSceneAdsShowNumMax += 2;
                    }
                }
                else
                {
                    // With no ad ready, the action plays now and the counter keeps growing, so the
                    // next press checks again.
                    ActionAnimation();
                }
            }
            else
            {
                ActionAnimation();
            }
        }
        // After an ad the counter was reset to 0, so this leaves it at 1.
        PlayerPrefsKey.GameSceneAdsShowNum++;
    }

    private void AdsCall()
    {
        // Unsubscribing first keeps a later interstitial close from replaying this action.
        Singleton<MobileAdsManager>.Instance.InterstitialClosed -= AdsCall;
        ActionAnimation();
    }

    /// <summary>
    /// 动物的动作播放
    /// </summary>
    private void ActionAnimation()
    {
        // Stops any walking: the PlayerMove is halted, and the NavMeshAgent is turned off with
        // zero turn speed so that it cannot fight the idle pose set next.
        repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
        if (playerMove != null && playerMove.IsMove)
        {
            playerMove.Stop();
        }
        if (PlayerAgent)
        {
            PlayerAgent.angularSpeed = 0;
            PlayerAgent.enabled = false;
        }
        ResetPlayerIdlePos();
        EyeOpen();

        // These action numbers only notify listeners and play no animation: 11 and 12 for Husky
        // and Koala, 1 and 4 for every other type.
        if ((CurrentPlayerType == PlayerType.Husky || CurrentPlayerType == PlayerType.Koala))
        {
            if (ActionNumber == 11 || ActionNumber == 12)
            {
                if (MoveComplete != null)
                {
                    MoveComplete(this, ActionNumber);
                }
                return;
                //对于 哈士奇 和 考拉 ，动作部分不做动作播放 ，对应 playerani  11 ，12
            }
        }
        else
        {
            if (ActionNumber == 1 || ActionNumber == 4)
            {
                if (MoveComplete != null)
                {
                    MoveComplete(this, ActionNumber);
                }
                return;
            }
        }
        // The EnterAction trigger is only needed when not already inside a BigAction state; the
        // ActionType integer then picks the action.
        if (!playerAni.GetCurrentAnimatorStateInfo(0).IsTag("BigAction"))
        {
            playerAni.SetTrigger("EnterAction");//上次是false，进入动作
        }
        // GetCurrentAniType returns 0 outside action1 to action5, so any press passes unless that
        // same action is already playing; a repeat press leaves the animation and sound alone.
        if (ActionNumber != GetCurrentAniType())
        {
            playerAni.SetInteger("ActionType", (ActionNumber));
            PlayAudio(BigActions[ActionNumber - 1], true);//播放大动作音效
            if (MoveComplete != null)
            {
                MoveComplete(this, ActionNumber);
            }

            if (ParticleSet != null)
            {
                ParticleSet(this, 0);
            }

            if (IsInvoking("ResetPlayerAfterSleep"))
            {
                CancelInvoke("ResetPlayerAfterSleep");
            }
            Invoke("ResetPlayerAfterSleep", 0.15f);
        }
    }

    private void ResetPlayerAfterSleep()
    {
    }

    /// <summary>
    /// Player 入场动作 ，重置眨眼，调用创建角色，重置个位置
    /// </summary>
    public void EnterScreen()
    {
        // -1 tells listeners that no state is set while the character enters.
        if (MoveComplete != null)
        {
            MoveComplete(this, -1);//状态设定为int=-1为空
        }
        EyeOpen();
        ResetPlayerStartPos();
        // Animator states tagged EnterGame block both touches and button actions until they
        // finish.
        playerAni.SetTrigger("EnterGame");

        if (this.MovePrologue != null)//创建角色
        {
            this.MovePrologue(this, 0);
        }

        if (ParticleSet != null)//停止工具点击特效
        {
            ParticleSet(this, 0);
        }
        // The kitchen scene enters without the entry sound.
        if (CurrentScene != SceneType.KitchenRoom)
        {
            PlayAudio(TouchActions[6], true);
        }
        repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
    }
    /// <summary>
    /// 角色进场前调整下图层位置 位置重置角色无移动位
    /// </summary>
    public void ResetPlayerStartPos()
    {
        // Kids keep their position and only get turned away from a wall; Wolf leaves the transform
        // as it is; all other types return to the Awake pose.
        if (CurrentPlayerType == PlayerType.Kids)
        {
            AdjustDirection();
            return;
        }
        else if (CurrentPlayerType == PlayerType.Wolf)
        {

        }
        else
        {
            transform.localPosition = startPosition;
            transform.localRotation = startRotate;
        }
    }
    /// <summary>
    /// 上一次点击位置
    /// 重置动物位置角色点击位
    /// </summary>
    public void ResetPlayerIdlePos()
    {
        // Same split as ResetPlayerStartPos, except the pose comes from PlayerPos and Wolf returns
        // at once.
        if (CurrentPlayerType == PlayerType.Kids)
        {
            AdjustDirection();
            return;
        }
        else if (CurrentPlayerType == PlayerType.Wolf)
        {
            return;
        }
        else if (CurrentPlayerType == PlayerType.Cat || CurrentPlayerType == PlayerType.Fox)
        {
            // Pauses a running turn tween from ClickPartsAni so that it does not keep rotating the
            // character after the pose is reset.
            transform.DOPause();
        }
        transform.position = PlayerPos.position;
        transform.localRotation = PlayerPos.localRotation;
    }

    /// <summary>
    /// 进入游戏闭眼
    /// </summary>
    public void EnterSleep(int index = -1)
    {
        // The default index of -1, or a shape already at the target weight, starts no coroutine.
        if (index >= 0 && BlendShapes.GetBlendShapeWeight(index) != 100)
        {
            StartCoroutine(ChangeBlendShapesState(index, 100));
        }
    }
    /// <summary>
    /// 结束游戏睁眼
    /// </summary>
    public void ExitSleep(int index = -1)
    {
        if (index >= 0 && BlendShapes.GetBlendShapeWeight(index) != 0)
        {
            StartCoroutine(ChangeBlendShapesState(index, 0));
        }
    }
    /// <summary>
    /// 控制睁眼眼睛皮肤
    /// </summary>
    public void EyeOpen()
    {
        // Only the Koala has an eye blend shape (index 4); for every other type this does nothing.
        int index = -1;
        if (CurrentPlayerType == PlayerType.Koala)
        {
            index = 4;
        }
        if (index >= 0 && BlendShapes.GetBlendShapeWeight(index) != 0)
        {
            BlendShapes.SetBlendShapeWeight(index, 0);
        }
    }

    /// <summary>
    /// 控制眨眼
    /// </summary>
    public void EyeClose()
    {
        int index = -1;
        if (CurrentPlayerType == PlayerType.Koala)
        {
            index = 4;
        }
        if (index >= 0 && BlendShapes.GetBlendShapeWeight(index) != 100)
        {
            BlendShapes.SetBlendShapeWeight(index, 100);
        }
    }
    /// <summary>
    /// 闭眼或睁眼
    /// </summary>
    /// <param name="_index"></param>
    /// <param name="endValue"></param>
    /// <returns></returns>
    IEnumerator ChangeBlendShapesState(int _index, int endValue)
    {
        yield return new WaitForSeconds(0.0f);
        // Steps from the current weight by 30 every 0.1 s and clamps at the target: closing from 0
        // goes 30, 60, 90, 100, taking four steps or about 0.4 s.
        float value = BlendShapes.GetBlendShapeWeight(_index);
        while (BlendShapes.GetBlendShapeWeight(_index) != endValue)
        {
            yield return new WaitForSeconds(0.1f);
            if (endValue == 0)
            {
                value -= 30;
                if (value < endValue)
                {
                    value = endValue;
                }
            }
            else
            {
                value += 30;
                if (value > endValue)
                {
                    value = endValue;
                }
            }
            BlendShapes.SetBlendShapeWeight(_index, value);
        }
    }

    /// <summary>
    /// 点击部位动画 ,部位动作：1：头部，2：胸部，3：下蹄，4：后蹄 ,5 左旋转，6右旋转，7:上跳
    /// </summary>
    /// <param name="type"></param>
    public void ClickPartsAni(int type)
    {
        // Touches are ignored while a big action or the entry animation is playing.
        if (playerAni.GetCurrentAnimatorStateInfo(0).IsTag("BigAction") || playerAni.GetCurrentAnimatorStateInfo(0).IsTag("EnterGame"))
        {
            return;
        }
        // TouchType is set before the trigger so that the touch state machine reads the new type.
        playerAni.SetInteger("TouchType", type);
        repeatSet.currentState = RepeatStateMachine.AnimalsStates.PlayAction;
        ResetPlayerIdlePos();
        // The EnterTouch trigger is only needed when not already in a PartsAni state; inside one,
        // the TouchType change alone switches the touch.
        if (!playerAni.GetCurrentAnimatorStateInfo(0).IsTag("PartsAni"))
        {
            playerAni.SetTrigger("EnterTouch");
        }
        // GetCurrentPartsType has no case for 7, so a jump always plays its sound; other types
        // skip the sound if their state is already playing.
        if (type != GetCurrentPartsType())
        {
            if (type == 7)
            {
                PlayAudio(TouchActions[TouchActions.Length - 1], true);
            }
            else
            {
                PlayAudio(TouchActions[(type - 1)], true);
            }

            if (CurrentPlayerType == PlayerType.Cat || CurrentPlayerType == PlayerType.Fox)
            {
                if (type == 5)
                {
                    // Cat and Fox also spin a full turn in place over 4 seconds at constant speed;
                    // FastBeyond360 allows the full 360 degrees instead of taking the shortest
                    // path.
                    transform.DOLocalRotate(Vector3.up * 360, 4, RotateMode.FastBeyond360).SetEase(Ease.Linear);
                }
                else if (type == 6)
                {
                    transform.DOLocalRotate(Vector3.up * -360, 4, RotateMode.FastBeyond360).SetEase(Ease.Linear);
                }
            }
        }
        if (ParticleSet != null)
        {
            ParticleSet(this, 0);
        }
        if (MoveComplete != null)
        {
            // Touch types 1 to 7 are reported as 6 to 12.
            MoveComplete(this, (type + 5));
        }
    }
    /// <summary>
    /// 是否可以被点击   
    /// </summary>
    /// <returns></returns>
    public bool IsCanSpeak()
    {
        // Speaking is refused while any clip is playing, and also outside states tagged Idle or
        // Talk.
        if (AudioSet.isPlaying)
        {
            //正在说话
            return false;
        }
        if (playerAni.GetCurrentAnimatorStateInfo(0).IsTag("Idle") || playerAni.GetCurrentAnimatorStateInfo(0).IsTag("Talk"))
        {
            return true;
        }
        return false;
    }
    //随机对话，即播放
    public void SetSpeakState(bool IsTalk)
    {
        // Turning speech on also raises ParticleSet so that listeners can hide the tool-click
        // effect.
        playerAni.SetBool("Speak", IsTalk);
        if (IsTalk && ParticleSet != null)//播放完成，点击关闭 //点击道具也会关闭
        {
            ParticleSet(this, 0);
        }
    }
    /// <summary>
    /// 设置状态听话
    /// </summary>
    /// <param name="IsListen"></param>
    public void SetListenState(bool IsListen)
    {
        // Turning listening on raises ParticleSet in the same way as SetSpeakState.
        playerAni.SetBool("Listen", IsListen);
        //已经听话系统默认会播放说话，针对播放完成一段说话，下一段
        if (IsListen && ParticleSet != null)//播放完成，点击关闭 //点击道具也会关闭
        {
            ParticleSet(this, 0);
        }
    }

    /// <summary>
    /// 播放AudioSource 音频
    /// </summary>
    /// <param name="clip"></param>
    private void PlayAudio(AudioClip clip, bool Repeat = true)
    {
        // A missing clip is ignored. With Repeat true the clip always restarts; with false, a clip
        // that is already playing is left running.
        if (clip == null)
        {
            return;
        }
        if (!Repeat)
        {
            if (AudioSet.isPlaying && AudioSet.clip == clip)
            {
                return;
            }
        }
        AudioSet.clip = clip;
        AudioSet.Play();
    }
    /// <summary>
    /// 播放AudioSource音效
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="Repeat"></param>
    /// <param name="aaaa"></param>
    public void PlayAudio(AudioClip clip, bool Repeat, bool aaaa)
    {
        // Same behaviour as the private overload; the third parameter is not read.
        if (clip == null)
        {
            return;
        }
        if (!Repeat)
        {
            if (AudioSet.isPlaying && AudioSet.clip == clip)
            {
                return;
            }
        }
        AudioSet.clip = clip;
        AudioSet.Play();
    }

    /// <summary>
    /// 获取当前大动作编号
    /// </summary>
    /// <returns></returns>
    private int GetCurrentAniType()
    {
        // Returns 0 when layer 0 is in none of the five action states.
        AnimatorStateInfo stateinfo = playerAni.GetCurrentAnimatorStateInfo(0);
        if (stateinfo.IsName("action1"))
        {
            return 1;
        }
        else if (stateinfo.IsName("action2"))
        {
            return 2;
        }
        else if (stateinfo.IsName("action3"))
        {
            return 3;
        }
        else if (stateinfo.IsName("action4"))
        {
            return 4;
        }
        else if (stateinfo.IsName("action5"))
        {
            return 5;
        }
        return 0;
    }
    /// <summary>
    /// 获取当前点击部位编号
    /// </summary>
    /// <returns></returns>
    private int GetCurrentPartsType()
    {
        // Returns 0 outside the six touch states, including the jump.
        AnimatorStateInfo stateinfo = playerAni.GetCurrentAnimatorStateInfo(0);
        if (stateinfo.IsName("touchHead"))
        {
            return 1;
        }
        else if (stateinfo.IsName("touchBelly"))
        {
            return 2;
        }
        else if (stateinfo.IsName("touchFeet1"))
        {
            return 3;
        }
        else if (stateinfo.IsName("touchFeet2"))
        {
            return 4;
        }
        else if (stateinfo.IsName("turnLeft"))
        {
            return 5;
        }
        else if (stateinfo.IsName("turnRight"))
        {
            return 6;
        }
        return 0;
    }

    /// <summary>
    /// 调整角色深度
    /// </summary>
    public void AdjustDirection()
    {
        // Casts 5 units forward from the character's position at the height of its CameraTarget
        // child; if the hit object's tag contains "Wall", it turns the character 180 degrees to
        // face away.
        targetTrans = transform.Find("CameraTarget");
        Vector3 pos = new Vector3(this.transform.position.x, targetTrans.position.y, this.transform.position.z);
        Debug.DrawRay(pos, this.transform.forward, Color.red, 5.0f, false);
        if (Physics.Raycast(pos, this.transform.forward, out hit, 5.0f))
        {
            GameObject go = hit.collider.gameObject;
            if (go.tag.Contains("Wall"))
            {
                this.transform.localEulerAngles += Vector3.up * 180f;
            }
        }
    }

    public void PlayerExploreWorld()
    {
        // Swaps in a copy of the controller loaded from Resources, frees movement except rotation
        // and height, and hands control to the Animal script.
        playerAni.runtimeAnimatorController = Instantiate(Resources.Load("Animals Canine")) as RuntimeAnimatorController;
        playerRigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
        animalScript.enabled = true;
    }
    public void PlayerBackTalking()
    {
        playerAni.runtimeAnimatorController = Instantiate(Resources.Load("PlayerAnimator")) as RuntimeAnimatorController;
        // Restores the talking controller and freezes the body completely so that physics cannot
        // move it while it is talking.
        playerRigidbody.constraints = RigidbodyConstraints.FreezeAll;
        animalScript.enabled = false;
    }
}
