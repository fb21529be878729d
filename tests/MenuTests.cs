/*
 * Checks menu behaviour after Boot: window-swapping buttons, link and scene buttons, the sound and
 * music switches, level selection with locks and medals, paged scrolling, and vehicle choice.
 * Buttons are built in code and wired to the prefabs or to fresh objects. They are fired through
 * Host's Click, which sends OnClick and runs one frame. Saved progress is seeded through
 * PlayerPrefs and Restart before booting, and a Restart inside a test shows which settings outlive
 * a new start through the shared prefs file.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : Host
{
	[Fact]
	public void ButtonsSwapAndCloseWindowsUnderTheUIRoot()
	{
		// The buttons are attached to the prefabs before Boot, so the windows instantiated from
		// them carry their buttons.
		ButtonNext next = Add<ButtonNext>("Next", prefabs.windowMainMenu);
		next.parentWindow = prefabs.windowMainMenu;
		next.nextWindow = prefabs.windowVehicleSelection;
		ButtonBack back = Add<ButtonBack>("Back", prefabs.windowVehicleSelection);
		back.parentWindow = prefabs.windowVehicleSelection;
		back.backWindow = prefabs.windowMainMenu;
		Add<ButtonAccept>("Accept", prefabs.windowVehicleSelection).parentWindow = prefabs.windowVehicleSelection;
		Add<ButtonCloseWindow>("Close", prefabs.windowLevelSelection).parentWindow = prefabs.windowLevelSelection;
		Boot();

		// Each swap removes the parent window and places the target window under the UI root.
		Click(Find<ButtonNext>());
		Assert.Null(Find<WindowMainMenu>());
		Assert.Equal("UIROOT", Find<WindowVehicleSelection>().transform.parent.name);
		Click(Find<ButtonBack>());
		Assert.Null(Find<WindowVehicleSelection>());
		Assert.Equal("UIROOT", Find<WindowMainMenu>().transform.parent.name);
		Click(Find<ButtonNext>());
		// Accept from vehicle selection leads on to level selection.
		Click(Find<ButtonAccept>());
		Assert.Null(Find<WindowVehicleSelection>());
		Assert.Equal("UIROOT", Find<WindowLevelSelection>().transform.parent.name);
		Click(Find<ButtonCloseWindow>());
		Assert.Null(Find<WindowLevelSelection>());
	}

	[Fact]
	public void ScenesAndLinksOpenAndRateMeClosesItsPopUp()
	{
		Boot();
		ButtonOpenLink link = Add<ButtonOpenLink>("Link");
		link.link = "http://example.org/more";
		Click(link);
		// The pop-up is instantiated straight from the prefab, and its rate button closes it.
		GameObject popUp = (GameObject)Object.Instantiate(prefabs.popUpRateMe);
		Add<ButtonRateMe>("Rate", popUp).parentWindow = popUp;
		Click(Find<ButtonRateMe>());
		// Opened links are recorded in order: the link button's first, then the address the rate
		// button opens.
		Assert.Equal(new[] { "http://example.org/more", "market://details?id=YOUR_APP_ID" }, Application.openedURLs);
		Assert.Null(Find<PopUpRateMe>());

		Add<ButtonOpenScene>("Scene").sceneName = "LevelSelection";
		Click(Find<ButtonOpenScene>());
		Assert.Equal("LevelSelection", Application.loadedLevelName);
	}

	private static T Switch<T>() where T : Component
	{
		// The button is created first so its two sprite children can be added under it. The
		// children are read back in order, with the first as on and the last as off.
		T button = Add<T>(typeof(T).Name);
		Add<UISprite>("On", button.gameObject);
		Add<UISprite>("Off", button.gameObject);
		UISprite[] sprites = { button.transform.Cast<Transform>().First().GetComponent<UISprite>(), button.transform.Cast<Transform>().Last().GetComponent<UISprite>() };
		// Both switch types are wired through the same public field names by reflection. A type
		// without these fields makes GetField return null, and this call then throws.
		typeof(T).GetField("spriteOn").SetValue(button, sprites[0]);
		typeof(T).GetField("spriteOff").SetValue(button, sprites[1]);
		// This frame lets the button set its sprites from the current volume before the test reads
		// them.
		Engine.Frame(0.02f);
		return button;
	}

	private static bool[] Shown(Component button)
	{
		// Returns the sprite states in child order: on, then off.
		return button.transform.Cast<Transform>().Select(sprite => sprite.gameObject.activeSelf).ToArray();
	}

	[Fact]
	public void SoundAndMusicButtonsFlipTheVolumesAndOutliveARestart()
	{
		GameManager game = Boot();
		ButtonSound sound = Switch<ButtonSound>();
		ButtonMusic music = Switch<ButtonMusic>();
		Assert.Equal(new[] { true, false }, Shown(sound));
		Assert.Equal(new[] { true, false }, Shown(music));

		// Each click flips its volume between 1 and 0 and swaps the shown sprite. The sound button
		// also drives NGUITools.soundVolume.
		Click(sound);
		Click(music);
		Assert.Equal(0, game.soundVolume);
		Assert.Equal(0, NGUITools.soundVolume);
		Assert.Equal(0, game.musicVolume);
		Assert.Equal(new[] { false, true }, Shown(sound));
		Assert.Equal(new[] { false, true }, Shown(music));

		// The muted state survives Restart through the prefs file, and one more click brings sound
		// back to 1.
		Restart();
		game = Boot();
		Assert.Equal(0, game.soundVolume);
		Assert.Equal(0, NGUITools.soundVolume);
		Assert.Equal(0, game.musicVolume);
		Assert.Equal(new[] { false, true }, Shown(Switch<ButtonSound>()));
		Click(Find<ButtonSound>());
		Assert.Equal(1, NGUITools.soundVolume);
	}

	private static ButtonPlay LevelButton(GameObject window, int level)
	{
		// Each level button lives in the window it closes on play, and holds a lock marker and
		// three medal sprites.
		ButtonPlay button = Add<ButtonPlay>("Level" + level, window);
		button.parentWindow = window;
		button.levelIndex = level;
		button.lockedSprite = Add<Transform>("Lock", button.gameObject).gameObject;
		button.medalSprite01 = Add<UISprite>("Medal1", button.gameObject);
		button.medalSprite02 = Add<UISprite>("Medal2", button.gameObject);
		button.medalSprite03 = Add<UISprite>("Medal3", button.gameObject);
		return button;
	}

	[Fact]
	public void LevelSelectionShowsLocksAndMedalsAndLoadsOnlyUnlockedLevels()
	{
		// levelScore0 and levelScore1 are levels 1 and 2, and the medal counter sums them: 3 + 1 =
		// 4 out of 60.
		PlayerPrefs.SetInt("currentUnlockedLevel", 2);
		PlayerPrefs.SetInt("levelScore0", 3);
		PlayerPrefs.SetInt("levelScore1", 1);
		PlayerPrefs.Save();
		Restart();
		GameManager game = Boot();
		GameObject window = (GameObject)Object.Instantiate(prefabs.windowLevelSelection);
		ButtonPlay second = LevelButton(window, 2);
		ButtonPlay third = LevelButton(window, 3);
		Engine.Frame(0.02f);
		Assert.Equal("4/60", Find<WindowLevelSelection>().medalCount.text);
		Assert.False(second.lockedSprite.activeSelf);
		// Level 2's single medal fills only the first sprite. Level 3 is past the unlocked level,
		// so it shows the lock and hides its medals.
		Assert.Equal("medalSmall", second.medalSprite01.spriteName);
		Assert.Equal("", second.medalSprite02.spriteName);
		Assert.True(third.lockedSprite.activeSelf);
		Assert.False(third.medalSprite01.gameObject.activeSelf);

		// A locked button does nothing. An unlocked one closes the window and enters loading, and
		// after the run level 2 is in the action phase with the loading object gone.
		Click(third);
		Assert.NotNull(Find<WindowLevelSelection>());
		Click(second);
		Assert.Null(Find<WindowLevelSelection>());
		Assert.Same(game.gameStates.loading, State());
		Engine.Run(3.1f);
		Assert.Equal(2, game.currentLevelIndex);
		Assert.NotNull(Find<Vehicle>());
		Assert.Null(GameObject.FindGameObjectWithTag("LOADING"));
		Assert.Same(game.gameStates.actionPhase, State());
	}

	[Fact]
	public void ScrollButtonsPageByASpringWithinThePages()
	{
		Boot();
		CustomDragCamera camera = Add<CustomDragCamera>("Camera");
		camera.pages = new[] { Add<Transform>("Page0").gameObject, Add<Transform>("Page1").gameObject };
		camera.pages[1].transform.position = new Vector3(10, 0, 0);
		ButtonScrollCamera forward = Add<ButtonScrollCamera>("Forward");
		forward.scrollingCamera = camera;
		// Direction 1 pages forward, and the backward button keeps the default direction.
		forward.direction = 1;
		ButtonScrollCamera backward = Add<ButtonScrollCamera>("Backward");
		backward.scrollingCamera = camera;
		Click(forward);
		Engine.Run(2);
		Assert.Equal(10, camera.transform.position.x, 2);
		// A second forward press on the last page stays at x 10, so paging is clamped to the
		// pages.
		Click(forward);
		Engine.Run(2);
		Assert.Equal(10, camera.transform.position.x, 2);
		Click(backward);
		Engine.Run(2);
		Assert.Equal(0, camera.transform.position.x, 2);

		Transform root = GameObject.FindGameObjectWithTag("UIROOT").transform;
		// The panel's pages lie 400 local units apart under a scaled root. Paging moves the panel
		// by minus the page offset and keeps its y of 30.
		root.localScale = new Vector3(0.0025f, 0.0025f, 0.0025f);
		CustomDragPanel panel = Add<CustomDragPanel>("Panel", root.gameObject);
		panel.transform.localScale = Vector3.one;
		panel.transform.localPosition = new Vector3(0, 30, 0);
		panel.pages = new[] { Add<Transform>("Page0", panel.gameObject).gameObject, Add<Transform>("Page1", panel.gameObject).gameObject, Add<Transform>("Page2", panel.gameObject).gameObject };
		panel.pages[1].transform.localPosition = new Vector3(400, 0, 0);
		panel.pages[2].transform.localPosition = new Vector3(800, 0, 0);
		ButtonScrollPanel next = Add<ButtonScrollPanel>("Next");
		next.draggablePanel = panel;
		next.direction = 1;
		ButtonScrollPanel previous = Add<ButtonScrollPanel>("Previous");
		previous.draggablePanel = panel;
		Engine.Frame(0.02f);
		Click(next);
		Engine.Run(2);
		Assert.Equal(-400, panel.transform.localPosition.x, 2);
		Click(next);
		Engine.Run(2);
		Assert.Equal(new Vector3(-800, 30, 0), panel.transform.localPosition);
		Click(previous);
		Engine.Run(2);
		// Two presses back from page 2 return exactly to the start.
		Click(previous);
		Engine.Run(2);
		Assert.Equal(new Vector3(0, 30, 0), panel.transform.localPosition);
	}

	[Fact]
	public void SelectingAVehicleStoresItsIndex()
	{
		GameManager game = Boot();
		// The button's vehicle index is expected on the game manager after the click.
		Add<ButtonSelectVehicle>("Vehicle").vehicleIndex = 2;
		Click(Find<ButtonSelectVehicle>());
		Assert.Equal(2, game.currentVehicleIndex);
	}
}
