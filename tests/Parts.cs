/*
 * Builds small scenes in code for components that no scene of the game uses, runs them for set
 * times with Engine.Run and checks positions, flags and the log. The utilities test calls the
 * plain helpers directly: Grid, IntRange, FloatRange, the list extensions, ResTree, InstancesDic
 * and Yielders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The parts that no scene of the game uses, each through its own MonoBehaviour or call.</summary>
public class Parts : Play
{
	/// <summary>
	/// Makes a bare transform at x on the x axis; with no parent given it stays at the root.
	/// </summary>
	static Transform At(float x, Transform parent = null)
	{
		Transform t = new GameObject("Point").transform;
		t.SetParent(parent);
		t.position = new Vector3(x, 0, 0);
		return t;
	}

	[Fact]
	public void P1_SimpleStateMachine()
	{
		TestSimpleStateMachine machine = null;
		Scene(() =>
		{
			machine = Make<TestSimpleStateMachine>("Machine");
			machine.cube = At(0);
			machine.wayPoints = new[] { At(0), At(5), At(8) };
		});
		Transform cube = machine.cube;

		// From the start only A's move (Space) is allowed: the key A does nothing.
		Input.PressKey(KeyCode.A);
		Engine.Run(0.5f);
		Assert.Equal(0f, cube.position.x);

		Input.PressKey(KeyCode.Space);
		Engine.Run(1);
		// The cube covers about 3 units a second toward the waypoint at 5.
		Assert.InRange(cube.position.x, 2.9f, 3.1f);
		// A pointer-up sends the cube straight to the waypoint at 5, and the move then carries on
		// to 8.
		machine.OnPointerUp(null);
		Assert.InRange(cube.position.x, 5f, 5.1f);
		Engine.Run(1.2f);
		Assert.Equal(8f, cube.position.x);

		// A pointer-down moves it back: half a second at 3 units a second takes it from 8 to about
		// 6.5.
		machine.OnPointerDown(null);
		Engine.Run(0.5f);
		Assert.InRange(cube.position.x, 6.4f, 6.6f);
	}

	[Fact]
	public void P2_LobbyPanelButtonsRaisePlay()
	{
		Panel_Lobby panel = null;
		Scene(() =>
		{
			Make<UILobbyManager>("Lobby").bgAudio = new GameObject("Music").AddComponent<AudioSource>();
			panel = Make<Panel_Lobby>("Panel_Lobby");
			panel.content = new GameObject("Content").transform;
			for (int i = 0; i < 3; i++) Make<Button>("Level").transform.SetParent(panel.content);
			panel.enabled = true;
		});
		int plays = 0;
		UILobbyManager.instance.panel_Play_Event.AddListener(() => plays++);
		// Each of the three buttons raises panel_Play_Event once.
		foreach (Transform button in panel.content) button.GetComponent<Button>().OnPointerClick(null);
		Assert.Equal(3, plays);
	}

	[Fact]
	public void P3_Effects()
	{
		FlyCtrl fly = null;
		Transform target = null, turner = null;
		Animator panelAnimator = null, cameraAnimator = null;
		GameObject doomed = null;
		Scene(() =>
		{
			fly = Make<FlyCtrl>("Fly");
			fly.transform.position = new Vector3(1, 0, 0);
			new GameObject("Body", typeof(MeshRenderer)).transform.SetParent(fly.transform, false);
			fly.curveH = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
			target = At(5);
			doomed = new GameObject("Doomed", typeof(DestroySelf));
			panelAnimator = Make<Animator>("Anim");
			panelAnimator.transform.SetParent(Make<Panel>("Panel").transform);
			cameraAnimator = new GameObject("Camera", typeof(Animator), typeof(CameraCtrl)).GetComponent<Animator>();
			turner = Make<Tester_gyro>("Turner").transform;
			turner.GetComponent<Tester_gyro>().speed = 90;
			turner.rotation = Quaternion.Euler(30, 0, 0);
			Make<Tester>("Tester");
		});
		GameObject body = fly.transform.GetChild(0).gameObject;
		// The fly's body stays hidden until Init and SetColor.
		Assert.False(body.activeSelf);
		fly.Init();
		fly.SetColor(Color.red);
		Assert.True(body.activeSelf);
		Assert.Equal(Color.red, body.GetComponent<MeshRenderer>().material.color);
		fly.FlyTo(target);
		Engine.Run(0.4f);
		// The fly travels from x 1 toward the target at 5; within 0.9 seconds it is back at x 1
		// with its body hidden.
		Assert.InRange(fly.transform.position.x, 1.5f, 4.5f);
		Engine.Run(0.5f);
		Assert.Equal(1f, fly.transform.position.x);
		Assert.False(body.activeSelf);

		Engine.Run(0.7f);
		// Unity's == null is true for a destroyed object, so the DestroySelf object is gone after
		// 1.6 seconds in all.
		Assert.True(doomed == null);

		ScriptableObject.CreateInstance<ClosePanel>().OnStateExit(panelAnimator, default(AnimatorStateInfo), 0);
		// When the state exits, ClosePanel deactivates the Panel that owns the animator.
		Assert.False(panelAnimator.transform.parent.gameObject.activeSelf);

		cameraAnimator.GetComponent<CameraCtrl>().Anim_SetBool(AnimTag.ZoomIn, true);
		Assert.True(cameraAnimator.GetBool("ZoomIn"));

		// At 90 degrees a second the 30-degree tilt is undone in about a third of a second.
		Assert.True(turner.rotation == Quaternion.identity);
		Assert.Contains("123", log);
	}

	/// <summary>
	/// IsShufflable returns free, so marks whose free is false keep their places.
	/// </summary>
	class Shufflable : IShufflable
	{
		public bool free;
		public bool IsShufflable() { return free; }
	}

	[Fact]
	public void P4_Utilities()
	{
		var grid = new Grid<string>(3, 4);
		grid[9] = "a";
		// With 4 columns, index 9 is row 2, column 1 (2 * 4 + 1); an index past the grid reads
		// null.
		Assert.Equal("a", grid[2, 1]);
		Assert.Equal("a", grid[new Int2(2, 1)]);
		Assert.Null(grid[3, 0]);
		Assert.Equal(2, grid.GetRow(9));
		Assert.Equal(1, grid.GetCol(9));

		// IntRange clamps: adding past the max gives the max, subtracting below zero gives 0, and
		// a zero max becomes 1.
		Assert.Equal(10, (int)(new IntRange(10) + 15));
		Assert.Equal(0, (int)(new IntRange(3, 10) - 5));
		Assert.Equal(1, new IntRange(0).max);
		// percent is the current value over the max: 5 / 10 = 0.5.
		Assert.Equal(0.5f, new IntRange(5, 10).percent);
		var time = new FloatRange(200) + 125.5f;
		Assert.Equal(5, time.seconds);
		Assert.Equal(30, time.millisecond);
		Assert.Equal(1f, new FloatRange(0).max);

		var source = Enumerable.Range(0, 10).ToList();
		List<int> picked = source.GetRandomList(4);
		// GetRandomList picks distinct items, returns them all when asked for more, limits the
		// pool to the first n with two arguments and can hand back the leftovers.
		Assert.Equal(4, picked.Distinct().Count());
		Assert.Equal(10, source.GetRandomList(20).Count);
		Assert.All(source.GetRandomList(3, 5), i => Assert.InRange(i, 0, 4));
		Assert.Equal(10, source.GetRandomList(4, out List<int> rest).Count + rest.Count);
		Assert.InRange(source.GetRandomItem(2), 0, 1);
		var shuffled = source.ToList();
		shuffled.Shuffle();
		Assert.Equal(source, shuffled.OrderBy(i => i));
		var marks = Enumerable.Range(0, 8).Select(i => new Shufflable { free = i % 2 == 0 }).ToList();
		var held = marks.Where(m => !m.free).ToList();
		// Only free marks move; the held ones at odd places stay in their order.
		marks.Shuffle_Shufflable();
		Assert.Equal(held, marks.Where((m, i) => i % 2 == 1));
		// Each value appears once per repeat past its first: 5 three times gives two, 2 twice
		// gives one, 1 gives none.
		Assert.Equal(new[] { 2, 5, 5 }, new List<int> { 5, 2, 5, 1, 2, 5 }.FindRepeatItems());
		// CombineRepeatItems groups equal values, here into groups of 1, 2 and 3.
		Assert.Equal(new[] { 1, 2, 3 }, new List<int> { 3, 1, 3, 2, 3, 2 }.CombineRepeatItems().Select(g => g.Count).OrderBy(n => n));

		// In includes both ends.
		Assert.True(2f.In(1, 2));
		Assert.False(2.5f.In(1, 2));
		Assert.True(3.ToBool());
		Assert.Equal(0, false.ToInt());
		Assert.Equal("--:--", 0f.ToSecond());
		// Zero shows as dashes, and 61.2 seconds shows its seconds rounded up: 01:02.
		Assert.Equal("01:02", 61.2f.ToSecond());

		var tree = new ResTree<Sprite>("Sprite/Cards");
		tree.AddSubFolder("hero_3");
		tree[0].AddSubFolder("x");
		tree.LoadResources();
		// Only the deepest folder loads sprites; the folder above it holds none, and a missing
		// child reads null.
		Assert.Equal(new[] { "hero_3_x_0", "hero_3_x_1", "hero_3_x_2" }, tree[0][0].res.Select(s => s.name));
		Assert.Null(tree[0].res);
		Assert.Null(tree[1]);

		// The dictionary is static, so it is cleared before counting.
		InstancesDic<Shufflable>.dic.Clear();
		InstancesDic<Shufflable>.CreateInstance(4);
		InstancesDic<Shufflable>.dic[4].free = true;
		InstancesDic<Shufflable>.CreateInstance(4);
		// A second CreateInstance for the same key keeps the existing instance.
		Assert.True(InstancesDic<Shufflable>.dic[4].free);
		Assert.Equal(1, InstancesDic<Shufflable>.count);

		// Equal waits share one cached object.
		Assert.Same(Yielders.Get(1.5f), Yielders.Get(1.5f));
	}
}
