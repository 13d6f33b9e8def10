/*
 * A serializable level goal: a type plus integer arguments whose meaning depends on the type. A
 * new objective is OT_BackplaneDestroy with no arguments.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Objective
{
    public enum ObjectiveType
    {
        OT_PointCollect = -1,
        OT_BackplaneDestroy = 0,
        OT_TreasureCollect = 1,
        OT_GemOrdering = 2,
        OT_Arcade = 3,
    }

    public ObjectiveType objectiveType;
    public List<int> objectiveArgs;

    public Objective ()
    {
        objectiveType = ObjectiveType.OT_BackplaneDestroy;
        objectiveArgs = new List<int> ();
    }

    public void SetObjectiveType (ObjectiveType ot)
    {
        objectiveType = ot;
    }

    public void SetObjectiveArguments (List<int> args)
    {
        // The caller's list is stored itself, not copied.
        objectiveArgs = args;
    }
}
