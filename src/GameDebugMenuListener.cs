/*
 * Builds the in-game debug menu from the DebugMenuInfos rows and opens it with a new instance of
 * this class as the listener. The public parameterless methods toggle tools or open a list through
 * DebugMenu.OpenTree. The chosen index then comes back to a private callback, which looks it up in
 * the same source list and calls a GameManager debug entry point. The two-step skill flow keeps
 * the chosen figure in selectFigureId_ between its two lists.
 */
using System.Collections.Generic;
using UnityEngine;
using Game;
using Master;
using System.Text.RegularExpressions;
using Environment = Bright.Serialization.Environment;
using System;
using System.Linq;
using CodeStage.AdvancedFPSCounter;
using Cysharp.Threading.Tasks;

public class GameDebugMenuListener
{
	int selectFigureId_;

	/// <summary>
	/// DebugMenu呼び出し
	/// </summary>
	public static void Init()
	{
		var item = makeDebugMenuTree(G.DebugMenuInfos);
		DebugMenu.Open(item, new GameDebugMenuListener(), true);
	}

	/// <summary>
	/// DebugMenusheet から debugメニューツリーを作成
	/// </summary>
	private static DebugMenu.Item makeDebugMenuTree(IEnumerable<DebugMenuInfo> list)
	{
		// ladder holds the current path from the root: ladder[k] is the last item seen at depth k,
		// so a row at level n becomes a child of ladder[n-1].
		var ladder = new List<DebugMenu.Item>();

		var root = new DebugMenu.Item();
		ladder.Add(root);

		var regex = new Regex(@"^[*]*");

		foreach (var row in list)
		{
			var match = regex.Match(row.Name);
			// Leading asterisks set the depth, so "Battle" is level 1 and "*Kill" is level 2; the
			// name keeps only the text after them.
			var level = match.Groups[0].Length + 1;
			var name = row.Name.Substring(level - 1);

			if (ladder.Count >= level)
				ladder.RemoveRange(level, ladder.Count - level);

			// After the trim, a row can go at most one level deeper than the row before it. After
			// "Battle" and "*Kill", "**Deep" attaches under Kill, but "***Deep" finds only three
			// entries for level 4 and throws.
			if (ladder.Count < level)
			{
				throw new Exception("Invalid DebugMenuInfo level at " + row.Name);
			}

			var item = new DebugMenu.Item
			{
				Name   = name,
				Action = row.Action,
				Shortcut = row.Shortcut,
			};

			ladder[level - 1].Children.Add(item);
			ladder.Add(item);
		}

		return root;
	}

	public void ShowFps()
	{
		var fps =AFPSCounter.Instance;
		// Any mode other than Normal, not only Disabled, switches the counter back to Normal.
		if(fps.OperationMode ==OperationMode.Normal)
		{
			fps.OperationMode = OperationMode.Disabled;
		}
		else
		{
			fps.OperationMode = OperationMode.Normal;
		}
	}

	public void DebugLog()
	{
		Logger.Instance?.Toggle();
		MonoSingleton<DebugMenu>.Instance.Hide();
	}

	public void AdjustCamera()
	{
		doAdjustCamera();
		MonoSingleton<DebugMenu>.Instance.Hide();
	}

	/// <summary>
	/// async void, so the caller hides the menu at once without waiting for the prefab to load. The
	/// loaded object is parented under the object named "Browser" and stretched to fill it.
	/// </summary>
	private async void doAdjustCamera()
	{
		var cameraAdjuster = await ResourceCache.Create<GameObject>("CameraAdjuster");
		var canvas = GameObject.Find("Browser");
		cameraAdjuster.transform.SetParent(canvas.transform);
		cameraAdjuster.SetActive(true);
		cameraAdjuster.transform.localPosition = Vector3.zero;
		var rect = cameraAdjuster.GetComponent<RectTransform>();
		rect.anchorMin = new Vector2(0, 0);
		rect.anchorMax = new Vector2(1, 1);
		rect.offsetMin = new Vector2(0, 0);
		rect.offsetMax = new Vector2(1, 1); //Z-fightering喰らわないように。
	}

	public void UseActionSkill()
	{
		var nlist = G.ActionSkills.Where(f => !f.Id.Contains("Debug")).Select(f => f.Id + ": " + f.Name).ToList();

		DebugMenu.OpenTree(Game.Marker.T("Select ActionSkill"), nlist, i => doUseActionSkillByPlayer(i, false));
	}

	public void UseDebugActionSkill()
	{
		var nlist = G.ActionSkills.Where(f => f.Id.Contains("Debug")).Select(f => f.Id + ": " + f.Name).ToList();

		DebugMenu.OpenTree(Game.Marker.T("Select ActionSkill"), nlist, i => doUseActionSkillByPlayer(i, true));
	}

	private void doUseActionSkillByPlayer(int index,bool isDebugAction)
	{
		// The index refers to the filtered list the user saw, so the same Debug filter is applied
		// again to map it back to a skill.
		var skills = G.ActionSkills.Where(f => isDebugAction ? f.Id.Contains("Debug") : (!f.Id.Contains("Debug"))).ToList();
		var skill = skills[index];

		FigureModel playerFigure = Field.Instance.FindFigureByPlayerId(1);

		MonoSingleton<GameManager>.Instance.DebugUseActionSkill(playerFigure.FigureId, skill.Id);
	}

	public void UseActionSkillBySelectFigure()
	{
		var nlist = Field.Instance.Figures.Select(f => string.Format("{0}: {1}", f.FigureId, f.Template.Name)).ToList();

		DebugMenu.OpenTree(Game.Marker.T("Select Figure"), nlist, doSelectUseActionSkillFigure);
	}

	void doSelectUseActionSkillFigure(int index)
	{
		FigureModel figure = Field.Instance.Figures[index];
		// Kept in a field because the skill list opened next returns only an index, and
		// doUseActionSkill pairs that index with this figure.
		selectFigureId_ = figure.FigureId;

		var nlist = G.ActionSkills.Select(f => f.Id + ": " + f.Name).ToList();

		DebugMenu.OpenTree(Game.Marker.T("Select ActionSkill"), nlist, i => doUseActionSkill(i));
	}

	void doUseActionSkill(int index)
	{
		// This list was shown unfiltered, so the index maps straight into G.ActionSkills.
		ActionSkillTemplate action_skill = G.ActionSkills[index];
		
		MonoSingleton<GameManager>.Instance.DebugUseActionSkill(selectFigureId_, action_skill.Id);
	}
	public void SelectDebugControlFigure()
	{
		var nlist = Field.Instance.Figures.Select(f => string.Format("{0}: {1}", f.FigureId, f.Template.Name)).ToList();

		DebugMenu.OpenTree(Game.Marker.T("SelectDebugFigure"), nlist, doSelectDebugControlFigure);

	}
    void doSelectDebugControlFigure(int index)
    {
        FigureModel figure = Field.Instance.Figures[index];
		// Stored in a static field on GameManager, so the value outlasts this menu instance.
		GameManager.DebugControlFigureId = figure.FigureId;
		Logger.Log($"DebugControlFigureId: {figure.Template.Name} {GameManager.DebugControlFigureId}");
	}

	public void AiDebugMunu()
	{
		var nlist = new string[] { Game.Marker.D("マルシルの魔法攻撃-ON").Text, Game.Marker.D("マルシルの魔法攻撃-OFF").Text };

		DebugMenu.OpenTree(Game.Marker.T("AiDebugMunu"), nlist, n =>
		{
			string value = nlist[n];
			// The chosen label is compared with the two literal keys, and a match only writes a
			// log line.
			switch (value)
			{
				case "マルシルの魔法攻撃-ON":
					Debug.Log("マルシルの魔法攻撃-ON");
					break;
				case "マルシルの魔法攻撃-OFF":
					Debug.Log("マルシルの魔法攻撃-OFF");
					break;
			}
		});

	}

	public void OpenFigures()
	{
		var nlist = G.Figures.Select(f => string.Format("{0}: {1}", f.Id, f.Name)).ToList();

		DebugMenu.OpenTree(Game.Marker.T("FigureList"), nlist, createFigure);
	}

	void createFigure(int index)
	{
		FigureTemplate template = G.Figures[index];
		MonoSingleton<GameManager>.Instance.DebugCreateFigure(template.Id, false);
	}

	public void OpenPlayerFigures()
	{
		var nlist = G.Figures.Select(f => string.Format("{0}: {1}", f.Id, f.Name)).ToList();

		DebugMenu.OpenTree(Game.Marker.T("FigureList"), nlist, createPlayerFigure);
	}
	public void KillAllEnemies()
	{
		MonoSingleton<GameManager>.Instance.DebugKillAllEnemies();
	}

	void createPlayerFigure(int index)
	{
		FigureTemplate template = G.Figures[index];
		// The current player figure is removed before the new one is created as the player, and
		// its template id is kept on GameManager.
		MonoSingleton<GameManager>.Instance.DebugKillByPlayer();
		MonoSingleton<GameManager>.Instance.DebugCreateFigure(template.Id, true);
		GameManager.PlayerFigureTemplateId = template.Id;
	}

}
