using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class OtherTests : GameTest
{
	const string W = "UIEngine(Clone)/windows/", G = W + "GameWindow(Clone)/", Talk = "tap " + W + "TalkWindow(Clone)/bg";

	[Fact]
	public void ChineseSystemShowsChineseTextInItsFont()
	{
		GameHost.Start(data, SystemLanguage.Chinese);
		Player.Run(3);
		Assert.Contains("\"欢迎你，指挥官！怪物来袭，一起组建军队吧！\"", Run("show " + W + "TalkWindow(Clone)"));
		PassFirstGuide();
		MergeNew(4);
		const string P = W + "Page_NewRole(Clone)/GameObject/";
		Assert.Contains(P + "BG/Sprite/Title \"新单位！\"", Run("show " + W + "Page_NewRole(Clone)"));
		Assert.Equal("fzzyjw", GameHost.Find(P + "BG/Sprite/Title").GetComponent<UILabel>().trueTypeFont.name);
		Assert.Null(Panel_NewRole.inst.Level.trueTypeFont);
	}

	[Fact]
	public void SoundPlaysMusicAndEffectsAndItsSwitchesAreKept()
	{
		Launch();
		Assert.Contains("bgm0", AudioSource.played);
		Run(Talk, "wait 1", Talk, "wait 1");
		AudioSource.played.Clear();
		Run("tap " + G + "scene/actor/0", "wait 1");
		Assert.Equal(new[] { ((int)SoundClassify.SeType.OpenEgg).ToString() }, AudioSource.played);

		var sound = SingerMonoObject<SoundMgr>.inst;
		sound.IsOpenSe = false;
		sound.IsOpenBGM = false;
		Assert.False(sound.bgm.isPlaying);
		AudioSource.played.Clear();
		Run("tap " + G + "scene/actor/1", "wait 1", "quit");
		Assert.Empty(AudioSource.played);

		AudioSource.played.Clear();
		Launch();
		Assert.False(SingerMonoObject<SoundMgr>.inst.IsOpenSe);
		Assert.Equal(0, SingerMonoObject<SoundMgr>.inst.bgm.volume);
		Assert.DoesNotContain(AudioSource.played, c => !c.StartsWith("bgm"));
	}

	[Fact]
	public void TestModeHasCheatKeysFpsAndAnErrorLog()
	{
		Launch(isTest: true);
		Run("key B", "wait 1");
		Assert.True(SingerObject<WindowManager>.inst.IsWindowShowing<Panel_BattleGridUnlockPanel>());
		Run("key V", "wait 1");
		Assert.True(SingerObject<WindowManager>.inst.IsWindowShowing<UI_GetMoney>());

		Assert.Contains("GUI \"[Button]\"", Run("show"));
		SingerMonoObject<ShowFPS>.inst.Log = true;
		Assert.Contains("GUI \"FPS:30\"", Run("wait 1", "show"));

		Debug.LogError("a slip");
		Run("wait 1");
		Assert.Contains("a slip", File.ReadAllText(Path.Combine(data, "log.txt")));
	}

	[Fact]
	public void NewHighestLevelShowsTheUnitAndFliesItsUnlockedFunctionsHome()
	{
		Launch();
		PassFirstGuide();
		MergeNew(4);
		const string P = W + "Page_NewRole(Clone)/GameObject/";
		var shown = Run("show " + W + "Page_NewRole(Clone)");
		Assert.Contains(P + "BG/Sprite/Title \"New Unit!\"", shown);
		Assert.Contains(P + "Role/Role/Sprite [role_5]", shown);
		Assert.Contains(P + "Role/Role/Data/Label \"5\"", shown);
		Assert.Contains(P + "Role/Unlock/Icon1/Desc/Label \"Lucky Wheel\"", shown);
		Assert.Equal(CombineThingDataManager.inst.thingData[5].atkRate, GameHost.Find(P + "Role/Role/Data/Atk/Sprite").GetComponent<UISprite>().fillAmount);

		var spin = GameWindow.inst.btn_spin.gameObject;
		Assert.False(spin.activeSelf);
		Run("tap " + P + "Close", "wait 0.3");
		Assert.True(GameWindow.inst.temp_spin.gameObject.activeSelf);
		Run("wait 2");
		Assert.True(spin.activeSelf);
		Assert.False(GameWindow.inst.temp_spin.gameObject.activeSelf);
		Assert.False(SingerObject<WindowManager>.inst.IsWindowShowing<Panel_NewRole>());
	}

	[Fact]
	public void InventoryExamplesEquipAndAttach()
	{
		Launch();
		var sword = new InvBaseItem { id16 = 5, name = "sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 2, maxItemLevel = 4 };
		new GameObject("db").AddComponent<InvDatabase>().items.Add(sword);
		var hero = new GameObject("hero");
		hero.SetActive(false);
		hero.AddComponent<EquipItems>().itemIDs = new[] { 5 };
		hero.SetActive(true);
		Player.Frame();
		Assert.Null(hero.GetComponent<EquipItems>());
		Assert.NotNull(hero.GetComponent<InvEquipment>());

		var point = new GameObject("hand").AddComponent<InvAttachmentPoint>();
		var prefab = new GameObject("blade");
		var child = point.Attach(prefab);
		Assert.Same(point.transform, child.transform.parent);
		Assert.Same(child, point.Attach(prefab));
		point.Attach(null);
		Player.Frame();
		Assert.True(child == null);
	}

	[Fact]
	public void UiExamplesDropDownloadShowAndGrey()
	{
		Launch();
		var surface = new GameObject("surface");
		surface.AddComponent<ExampleDragDropSurface>();
		var item = new GameObject("icon");
		item.AddComponent<ExampleDragDropItem>().prefab = new GameObject("placed");
		UICamera.Drag(item, surface);
		Player.Frame();
		Assert.Equal("placed(Clone)", surface.transform.GetChild(0).name);
		Assert.True(item == null);

		var file = Path.Combine(data, "logo.png");
		File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
		var pic = new GameObject("pic");
		pic.AddComponent<UITexture>();
		pic.AddComponent<DownloadTexture>().url = "file://" + file;
		Player.Run(0.2f);
		Assert.NotNull(pic.GetComponent<UITexture>().mainTexture);

		var hint = new GameObject("hint");
		var scheme = new GameObject("scheme");
		scheme.SetActive(false);
		scheme.AddComponent<UIShowControlScheme>().target = hint;
		scheme.SetActive(true);
		Assert.False(hint.activeSelf);

		var grey = new GameObject("grey");
		grey.SetActive(false);
		var sp = grey.AddComponent<GreyableSprite>();
		sp.atlas = new GameObject("atlas").AddComponent<UIAtlas>();
		sp.atlas.spriteMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
		grey.SetActive(true);
		sp.isGrey = true;
		Assert.Equal("Unlit/Grey UI", sp.material.shader.name);
		sp.isGrey = false;
		Assert.Same(sp.atlas.spriteMaterial, sp.material);
		var log = new StringWriter();
		Debug.output = log;
		var late = new GameObject("late").AddComponent<GreyableSprite>();
		UnityEngine.Object.Destroy(new GameObject("none").AddComponent<GreyableSprite>().gameObject);
		late.atlas = sp.atlas;
		late.isGrey = sp.isGrey = true;
		Assert.Same(sp.material, late.material);
		Player.Frame();
		Assert.DoesNotContain("[Exception]", log.ToString());
		Debug.output = null;

		new GameObject("scene").AddComponent<Scene_Scripts>();
		var gui = Run("wait 3", "show");
		Assert.Contains("GUI \"30 fps\"", gui);
		Assert.Contains("GUI \"[Scene Admob]\"", gui);
	}

	/// <summary>Puts two units of a level on the board and merges them as a player drags.</summary>
	void MergeNew(int lvl)
	{
		var a = SingerObject<GameSceneMgr>.inst.ProduceNewThing(lvl, false);
		var b = SingerObject<GameSceneMgr>.inst.ProduceNewThing(lvl, false);
		Run("wait 1", "drag " + G + "scene/actor/" + a.index + " " + G + "scene/actor/" + b.index, "wait 3");
	}
}
