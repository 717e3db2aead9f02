// Stand-in for MalbersAnimations' Animal controller (a whole animal controller, not rebuilt): it
// keeps what it was told, for the host's look.
using UnityEngine;

namespace MalbersAnimations
{
    public class Animal : Behaviour
    {
        public int ActionID;
        public int speed = 1;
        public int jumps;
        public int action;
        public int attack;

        public bool Speed1 { get { return speed == 1; } set { if (value) speed = 1; } }
        public bool Speed2 { get { return speed == 2; } set { if (value) speed = 2; } }
        public bool Speed3 { get { return speed == 3; } set { if (value) speed = 3; } }

        public void SetJump() { jumps++; }
        public void SetAction(int id) { action = id; }
        public void SetAttack(int id) { attack = id; }

        public override string ToString()
        {
            return "Animal " + (enabled ? "on" : "off") + " speed " + speed + " jumps " + jumps + " action " + action + " attack " + attack + " ActionID " + ActionID;
        }
    }
}
