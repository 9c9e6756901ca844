/*
 * Plays the lobby: the two level strips, tilt and drag scrolling, the totals text, starting a
 * level and the music setting. Each test seeds saved keys through Start and drives the scene with
 * scripted Do steps.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The lobby's jobs, played through example/ as a player plays them.</summary>
public class LobbyJobs : Play
{
	/// <summary>
	/// Strip i is the row of level cards held by entry i of Panel_Base.GyroCtrl.dic; both rows hold
	/// the same twelve levels.
	/// </summary>
	static LobbyCard[] Strip(int i) { return Panel_Base.GyroCtrl.dic[i].lobbyCards; }

	[Fact]
	public void L1_LevelChoice()
	{
		Start(("highestLevel", 2), ("levelStar1", 2));
		Assert.Equal(12, Strip(0).Length);
		Assert.Equal(12, Strip(1).Length);
		// Cards are indexed from 0 but labelled from 1, and card 1's two saved stars show as
		// earned with the third left empty.
		Assert.Equal("2", Strip(0)[1].tex_level.text);
		Assert.Equal("hero_1_face_0", Strip(1)[1].face.sprite.name);
		Assert.Equal("star_earned", Strip(0)[1].image_stars[1].sprite.name);
		Assert.Equal("star_empty", Strip(0)[1].image_stars[2].sprite.name);
		// The selected level starts at highestLevel, and a choice shows on both strips at once.
		Assert.True(Strip(0)[2].toggle.isOn && Strip(1)[2].toggle.isOn);
		// Levels past the highest reached show a black face.
		Assert.Equal(Color.black, Strip(0)[3].face.color);

		// A level past the highest reached takes no click.
		Do("click Strip0/Level(Clone)[3]");
		Assert.Equal(2, GameData.selectedLevel);
		Assert.False(Strip(0)[3].toggle.isOn);

		// Choosing on either strip selects on both, enlarges the chosen card to 1.2 and returns
		// the old one to 1.
		Do("click Strip1/Level(Clone)[1]");
		Assert.Equal(1, GameData.selectedLevel);
		Assert.True(Strip(0)[1].toggle.isOn && Strip(1)[1].toggle.isOn);
		Assert.Equal(1.2f, Strip(0)[1].transform.localScale.x);
		Assert.False(Strip(0)[2].toggle.isOn || Strip(1)[2].toggle.isOn);
		Assert.Equal(1f, Strip(1)[2].transform.localScale.x);

		// Level 11 takes a click even though highestLevel is only 2.
		Do("click Strip0/Level(Clone)[11]");
		Assert.Equal(11, GameData.selectedLevel);
	}

	[Fact]
	public void L2_StripsFollowTiltAndDrag()
	{
		Start();
		Transform strip0 = Panel_Base.GyroCtrl.dic[0].movingPart, strip1 = Panel_Base.GyroCtrl.dic[1].movingPart;
		float start = strip0.localPosition.x;
		Do("tilt 0 -1", "wait 0.5", "tilt 0 0");
		Assert.True(strip0.localPosition.x < start);
		// The second strip moves as the mirror image of the first.
		Assert.Equal(-strip0.localPosition.x, strip1.localPosition.x);

		float before = strip0.localPosition.x;
		Do("drag Scroll0 -300");
		// A drag turns tilt control off, so the later tilt does not pull the strip back past the
		// 300 it was dragged.
		Assert.False(Panel_Base.GyroCtrl.isGyroCtrl);
		Do("tilt 0 1", "wait 0.2");
		Assert.True(strip0.localPosition.x < before - 300);

		Do("wait 3");
		// Three seconds later tilt control resumes, the mirror holds again and the held tilt moves
		// the strip right.
		Assert.True(Panel_Base.GyroCtrl.isGyroCtrl);
		Assert.Equal(-strip0.localPosition.x, strip1.localPosition.x);
		float slowed = strip0.localPosition.x;
		Do("wait 0.2");
		Assert.True(strip0.localPosition.x > slowed);
	}

	[Fact]
	public void L3_Totals()
	{
		Start(("levelStar0", 3), ("levelStar4", 2), ("endlessScore", 420), ("coins", 55));
		string shown = Do("show");
		// Totals sum the saved stars (3 + 2 = 5) and show the endless score and the coins; a
		// change to GameData.coins shows at once.
		Assert.Contains("TotalStars: \"5\"", shown);
		Assert.Contains("EndlessScore: \"420\"", shown);
		Assert.Contains("Count: \"55\"", shown);
		GameData.coins -= 15;
		Assert.Contains("Count: \"40\"", Do("show"));
	}

	[Fact]
	public void L4_PlayLoadsTheChosenLevel()
	{
		Start(("highestLevel", 3));
		Do("click Strip0/Level(Clone)[2]", "toggle VR on", "click Play", "wait 0.5");
		Assert.Equal(Scenes.Game, Engine.activeScene);
		Assert.Equal(2, LevelData.curLevel);
		Assert.True(GameData.isVRMode);
		Assert.True(UIManager.instance.panel_prepareVR.gameObject.activeSelf);
	}

	[Fact]
	public void L5_SettingsSaveTheMusic()
	{
		Start();
		Do("click Settings");
		Assert.True(Find("Panel_Setting").activeSelf);
		Do("toggle Music off");
		// The setting is saved under music and read with a default of 1, meaning on.
		Assert.Equal(0, PlayerPrefs.GetInt("music", 1));
		Assert.False(UILobbyManager.instance.bgAudio.isPlaying);
		Do("toggle Music on");
		Assert.True(UILobbyManager.instance.bgAudio.isPlaying);
		Do("toggle Music off", "click Panel_Setting/Close");
		Assert.False(Find("Panel_Setting").activeSelf);

		PlayLevel();
		// The game scene reads the saved setting: its music is silent and stopped.
		Assert.Equal(0f, GameManager.instance.bgAudio.volume);
		Assert.False(GameManager.instance.bgAudio.isPlaying);
	}

	[Fact]
	public void L6_LobbyMusicPlaysWhenOn()
	{
		Start();
		Assert.True(UILobbyManager.instance.bgAudio.isPlaying);
		Start(("music", 0));
		// With music saved as 0 the lobby stays silent and its toggle starts off.
		Assert.False(UILobbyManager.instance.bgAudio.isPlaying);
		Assert.False(Find("Music").GetComponent<Toggle>().isOn);
	}
}
