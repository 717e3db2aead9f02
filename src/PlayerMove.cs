/*
 * Turns a MoveComplete event with value -2 from the PlayerAniController into a NavMeshAgent walk
 * to its ClickPoint, with the animator's Move bool on, and ends the walk once the agent is within
 * its stopping distance. The handler is attached in Start and detached in OnDestroy.
 */
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Walks the pet to the tapped ground point (MoveComplete -2) with its NavMeshAgent.
/// </summary>
public class PlayerMove : MonoBehaviour
{
    public PlayerAniController playerControl;
    public bool IsMove;

    private NavMeshAgent playerAgent;
    private Animator playerAni;
    private float angularSpeed;

    void Awake()
    {
        if (playerControl == null)
        {
            playerControl = GetComponent<PlayerAniController>();
        }
        playerAgent = GetComponent<NavMeshAgent>();
        playerAni = GetComponent<Animator>();
        // PlayerAniController sets the agent's angular speed to 0 for actions; a walk restores it.
        angularSpeed = playerAgent.angularSpeed;
    }

    void Start()
    {
        playerControl.MoveComplete += HandleMoveComplete;
    }

    void HandleMoveComplete(object sender, int e)
    {
        if (e == -2)
        {
            playerAgent.enabled = true;
            playerAgent.angularSpeed = angularSpeed;
            // The agent is enabled before this call because SetDestination works only on an active
            // agent.
            playerAgent.SetDestination(playerControl.ClickPoint);
            playerAni.SetBool("Move", true);
            IsMove = true;
        }
    }

    void Update()
    {
        if (IsMove && playerAgent.remainingDistance <= playerAgent.stoppingDistance)
        {
            Stop();
        }
    }

    public void Stop()
    {
        IsMove = false;
        // ResetPath drops the path, so the agent stops steering toward ClickPoint once IsMove is
        // cleared.
        playerAgent.ResetPath();
        playerAni.SetBool("Move", false);
    }

    void OnDestroy()
    {
        playerControl.MoveComplete -= HandleMoveComplete;
    }
}
