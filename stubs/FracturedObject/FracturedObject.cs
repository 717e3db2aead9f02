// Stand-in for the fracturing asset's FracturedObject: no chunks are simulated; it marks its
// chunks detached.
using UnityEngine;

public class FracturedObject : Behaviour
{
    public bool detached;

    public void CheckDetachNonSupportedChunks(bool forceDetach)
    {
        detached = true;
    }

    public override string ToString() { return "FracturedObject " + (detached ? "shattered" : "whole"); }
}
