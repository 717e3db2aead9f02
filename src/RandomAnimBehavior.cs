/*
 * Sets an animator integer to a random value from 1 to Range when a sub-state machine is entered.
 */
using UnityEngine;

public class RandomAnimBehavior : StateMachineBehaviour
{
    public int Range;
    public string Parameter = "IDInt";
    override public void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
        animator.SetInteger(Parameter, Random.Range(1, Range + 1));
    }
}
