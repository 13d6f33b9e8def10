// The world-map scene: two pages of map buttons (the challenge levels of the Mad Level list) that a
// drag flips, the page dots, the world's title and background, and two decorations (a turning sun,
// a pulsing swipe hint).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Camera orthographic 5 (128 pixels a unit on 720 x 1280). Page 1 lies PageWidth to the right of page 0;
/// a mouse drag of more than a unit (128 pixels) flips the page. Map buttons are named "Map&lt;id&gt;" (press
/// calls GotoMap).
/// </summary>
public static class WorldMapScene
{
	public const float PageWidth = 7.2f;

	public static void Build()
	{
		Persistent.Ensure();	// the sound routes, and the managers the game scene a button opens expects
		Make.MainCamera();

		// The background picks the world's sprite (RandomSprite, by SelectMapController.WorldIndex).
		GameObject background = Make.Obj("Background", null, new Vector3(0, 0, 1));
		RandomSprite random = background.AddComponent<RandomSprite>();
		random.renderer = background.AddComponent<SpriteRenderer>();
		random.spriteList = new[] { Art("world1_background") };

		Transform buttonParent = Make.Obj("ButtonParent").transform;
		List<int> ids = ChallengeIds();
		int perPage = Math.Min(8, Math.Max(1, (ids.Count + 1) / 2));
		for (int page = 0; page < 2; page++)
		{
			Transform pageRoot = Make.Obj("Page" + page, buttonParent, new Vector3(page * PageWidth, 0, 0)).transform;
			for (int k = 0; k < perPage && page * perPage + k < ids.Count; k++)
				MapButton(pageRoot, ids[page * perPage + k], new Vector3(k % 2 == 0 ? -1.2f : 1.2f, 2.4f - 1.6f * (k / 2), 0));
		}

		MapMoveController move = Make.Add<MapMoveController>("MapMove");
		move.ButtonParent = buttonParent;
		move.FixPosX = new[] { 0f, -PageWidth };
		move.nuts = new tk2dSprite[2];
		for (int i = 0; i < 2; i++)
		{
			move.nuts[i] = Make.Sprite("Nut" + i, move.transform, "icpoint1");
			move.nuts[i].transform.localPosition = new Vector3(-0.3f + 0.6f * i, -4.2f, 0);
		}
		move.titleSprite = new[] { Art("world1_title") };
		move.title = Make.Add<SpriteRenderer>("Title", move.transform);
		move.title.transform.localPosition = new Vector3(0, 4.2f, 0);

		LeanRotator sun = Make.Add<LeanRotator>("Sun");
		sun.transform.localPosition = new Vector3(2, 4.3f, 0.5f);
		Make.Sprite("Sprite", sun.transform, "sun");
		sun.rotateObject = sun.gameObject;
		sun.amount = 360;
		sun.time = 8;
		sun.repeatTimes = -1;

		LeanShrink hint = Make.Add<LeanShrink>("SwipeHint");
		hint.transform.localPosition = new Vector3(2.3f, -3.4f, 0);
		Make.Sprite("Sprite", hint.transform, "arrow_swipe");
		hint.shrinkObject = hint.gameObject;
		hint.rate = 0.8f;
		hint.time = 0.5f;
		hint.repeatTimes = -1;
	}

	/// <summary>The ids of the "Challenge N" levels of the Mad Level list, in list order.</summary>
	static List<int> ChallengeIds()
	{
		List<int> ids = new List<int>();
		foreach (LevelSelectData d in LevelSelectScene.ShippedLevels(LevelSelectButtonSpawner.GameMode.Challenge))
			ids.Add(d.levelID);
		return ids;
	}

	/// <summary>A map button (its icon and number), which fills itself from its mapId when it starts.</summary>
	static void MapButton(Transform page, int id, Vector3 local)
	{
		GameObject go = Make.Obj("Map" + id, page, local);
		MapButton button = go.AddComponent<MapButton>();
		go.AddComponent<BoxCollider2D>();
		tk2dUIItem item = go.AddComponent<tk2dUIItem>();
		item.sendMessageTarget = go;
		item.SendMessageOnClickMethodName = "GotoMap";
		button.render = Make.Sprite("Icon", go.transform, "icon0");
		button.textLevelName = Make.UnityText("Label", go.transform);
		button.textLevelName.transform.localPosition = new Vector3(0, -0.5f, 0);
		button.mapId = id;
	}

	/// <summary>A placeholder sprite asset: its name is all it holds.</summary>
	public static Sprite Art(string name)
	{
		Texture2D texture = new Texture2D(1, 1);
		texture.name = name;
		return Sprite.Create(texture, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
	}
}
