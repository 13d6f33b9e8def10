/*
 * Holds tutorial steps for each game mode and returns the first entry whose level and world match
 * the current game. GameMode 0 searches the challenge list and any other value searches the arcade
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialDatabase : MonoBehaviour
{
	public List<TutorialData> tutorialDataChallenge;
	public List<TutorialData> tutorialDataArcade;

	public TutorialData GetTutorialData()
	{
		if(GameManager.Instance.GameMode == 0)
		{
			return GetTutorialChallenge(GameManager.Instance.Level, GameManager.Instance.World);
		}
		else
		{
			return GetTutorialArcade(GameManager.Instance.Level, GameManager.Instance.World);
		}
	}

	public TutorialData GetTutorialChallenge(int level, int world)
	{
		for(int i = 0; i < tutorialDataChallenge.Count; i++)
		{
			if(tutorialDataChallenge[i].level == level	&& tutorialDataChallenge[i].world == world)
			{
				return tutorialDataChallenge[i];
			}
		}
		// Null when no entry matches, including when the list is empty.
		return null;
	}

	public TutorialData GetTutorialArcade(int level, int world)
	{
		for(int i = 0; i < tutorialDataArcade.Count; i++)
		{
			if(tutorialDataArcade[i].level == level	&& tutorialDataArcade[i].world == world)
			{
				return tutorialDataArcade[i];
			}
		}
		return null;
	}
}
