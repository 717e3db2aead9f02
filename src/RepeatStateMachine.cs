using UnityEngine;

/// <summary>
/// The pet's idle cycle: while the animator stays in an idle state, the idle state is replayed every
/// RepeatTime seconds, so its RandomAnimBehavior picks a new variant; nothing of that while an action,
/// talking, listening or any other state plays.
/// </summary>
public class RepeatStateMachine : MonoBehaviour
{
    public enum AnimalsStates
    {
        Idle,
        PlayAction
    }

    public AnimalsStates currentState = AnimalsStates.Idle;
    public string IdleState = "Idle";
    public float RepeatTime = 5f;

    private Animator playerAni;
    private float idleTime;

    void Awake()
    {
        playerAni = GetComponent<Animator>();
    }

    void Update()
    {
        if (currentState == AnimalsStates.PlayAction)
        {
            // Back to the cycle once the animator has returned to an idle state.
            if (playerAni.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
            {
                currentState = AnimalsStates.Idle;
                idleTime = 0;
            }
            return;
        }
        // Only an idle animator state is replayed; any other state (talking, listening, a touch)
        // starts the wait again.
        if (!playerAni.GetCurrentAnimatorStateInfo(0).IsTag("Idle"))
        {
            idleTime = 0;
            return;
        }
        idleTime += Time.deltaTime;
        if (idleTime >= RepeatTime)
        {
            idleTime = 0;
            playerAni.Play(IdleState);
        }
    }
}
