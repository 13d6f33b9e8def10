/*
 * Holds one checker per level objective and asks all of them for progress or completion.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectiveManager : MonoBehaviour 
{
	public List<IObjectiveChecker> objectiveList;
	
	void Awake()
	{
		objectiveList = new List<IObjectiveChecker>();
	}
	
	public void AddObjective(Objective obj, MapController mapController)
	{
		// Each objective type gets its own checker class; a type that is not listed adds nothing
		// but still triggers an update.
		switch (obj.objectiveType)
		{
			case Objective.ObjectiveType.OT_BackplaneDestroy:
			{
				objectiveList.Add(new ObjectiveCheckerBackplanes(mapController, obj));
			}
			break;
			case Objective.ObjectiveType.OT_GemOrdering:
			{
				objectiveList.Add(new ObjectiveCheckerGemFormation(mapController, obj));
			}
			break;
			case Objective.ObjectiveType.OT_TreasureCollect:
            {
				objectiveList.Add(new ObjectiveCheckerTreasure(mapController, obj));
			}
			break;
            case Objective.ObjectiveType.OT_Arcade:
            {
                objectiveList.Add(new ObjectiveCheckerArcade(mapController, obj));
            }
            break;
		}

		// The new checker gets its first check right away.
		UpdateObjectives();
	}
	
	public bool IsFinishedAllObjective()
	{
		// An empty list counts as finished.
		bool result = true;
		
		foreach (IObjectiveChecker objChecker in objectiveList)
		{	
			if (!objChecker.IsCompleted())
			{
				result = false;
			}
		}
		
		return result;
	}
	
	public bool UpdateObjectives(bool fakeSwap = false)
	{
		bool updated = false;
		
		foreach (IObjectiveChecker objChecker in objectiveList)
		{	
			// Uses |= so every checker runs even after one reports a change; the result is true if
			// any of them did.
			updated |= objChecker.ProcessChecker(fakeSwap);
		}

		return updated;
	}
}
