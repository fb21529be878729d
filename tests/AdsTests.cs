/*
 * Tests the game's advertising and sound code. The first test points HttpClient at a local
 * BannerServer that serves a temporary folder holding a slot list and one image. It then checks
 * which slots the game kept and which banner clicks open a URL. The second counts interstitials
 * across loadings and checks the banner shown while level selection or victory is open. The third
 * checks the one-shot cap, looped sounds on the main camera, and music pitch, stop, pause, resume
 * and fade.
 */
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class AdsTests : Host
{
	[Fact]
	public void HouseBannersComeFromTheServerAndOpenTheirAd()
	{
		string folder = Directory.CreateTempSubdirectory().FullName;
		Directory.CreateDirectory(Path.Combine(folder, "ad"));
		File.WriteAllText(Path.Combine(folder, "ad/16.json"), @"{""slots"": [
			{""slotid"": ""s1a"", ""adurl"": ""http://ads.example/1"", ""imgurl"": ""http://banners.example/b.png?play=a""},
			{""slotid"": ""s2b"", ""adurl"": ""http://ads.example/b"", ""imgurl"": ""http://banners.example/b.png""},
			{""slotid"": ""sxa"", ""adurl"": ""http://ads.example/x"", ""imgurl"": ""http://banners.example/b.png""},
			{""slotid"": ""s5a"", ""adurl"": ""http://ads.example/5"", ""imgurl"": ""http://banners.example/b.png""},
			{""slotid"": ""s3a"", ""imgurl"": ""http://banners.example/b.png""}, {""slotid"": ""a""}]}");
		File.WriteAllBytes(Path.Combine(folder, "b.png"), new byte[] { 0x89, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 1, 64, 0, 0, 0, 50 });
		// HttpClient requests that use the default proxy go to the port BannerServer.Serve
		// returns, so the example hosts named in the slot list are asked of that server.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + BannerServer.Serve(folder, 0));
		GameManager game = Boot(0.1f);
		// Polls up to 500 times, 10 ms apart, pumping a frame each time so the download can finish
		// before the asserts run.
		for(int i = 0; i < 500 && game.GetBannerTexture(1) == null; i++)
		{
			Thread.Sleep(10);
			Engine.Frame(0.02f);
		}
		string[] images = (string[])typeof(GameManager).GetField("bannerImageURL", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
		// Only slot s1a's image is kept. It sits at index 1 with its query string dropped, and
		// every other index is empty.
		Assert.Equal(new[] { "", "http://banners.example/b.png", "", "", "" }, images);
		Assert.Equal(new[] { "http://ads.example/1", "" }, new[] { game.GetAdURL(1), game.GetAdURL(3) });

		Banner banner = Add<UITexture>("Banner").gameObject.AddComponent<Banner>();
		Banner empty = Add<UITexture>("Empty").gameObject.AddComponent<Banner>();
		empty.bannerID = 3;
		Click(banner);
		Click(empty);
		Assert.Equal(new Vector3(320, 50, 1), banner.transform.localScale);
		// Only ad 1 was opened. The banner set to slot 3, whose entry has no adurl, opened
		// nothing.
		Assert.Equal(new[] { "http://ads.example/1" }, Application.openedURLs);
	}

	[Fact]
	public void EachLoadingShowsAnInterstitialUnlessSkippedAndBannersStandWhileSelectionOrVictoryIsOpen()
	{
		GameManager game = Boot();
		Assert.Equal(1, AdMobAndroid.interstitialsShown);
		GameObject selection = (GameObject)Object.Instantiate(prefabs.windowLevelSelection);
		Engine.Frame(0.02f);
		Assert.Equal("smartBanner at BottomCenter", AdMobAndroid.banner);
		Object.Destroy(selection);
		Engine.Frame(0.02f);
		Assert.Null(AdMobAndroid.banner);

		// skipNextAd suppresses the next interstitial and is cleared by that loading, so the count
		// stays 1. The following LoadLevel shows one again, making it 2.
		game.skipNextAd = true;
		game.LoadLevel(1);
		Engine.Run(3.1f);
		Assert.False(game.skipNextAd);
		Assert.Equal(1, AdMobAndroid.interstitialsShown);
		game.LoadLevel(1);
		Assert.Equal(2, AdMobAndroid.interstitialsShown);
		Engine.Run(3.1f);
		game.stateManager.PushState(game.gameStates.victory);
		Engine.Frame(0.02f);
		Assert.Equal("smartBanner at BottomCenter", AdMobAndroid.banner);
	}

	[Fact]
	public void SoundsPlayFourAtOnceAndMusicStacks()
	{
		Boot();
		Add<Camera>("Camera", null, "MainCamera");
		SoundManager sound = SoundManager.Instance;
		AudioSource shots = sound.GetComponent<AudioSource>();
		for(int i = 0; i < 5; i++)
		{
			sound.PlaySound("sfx_crash");
		}
		// Five requests in one frame leave four one-shots, so sounds are capped at four at once.
		Assert.Equal(4, shots.oneShotsLeft.Count);
		Engine.Run(1.02f);
		sound.PlaySound("sfx_crash");
		Assert.Single(shots.oneShotsLeft);
		sound.PlayLoopedSound("sfx_takeOffLoop");
		Engine.Run(2);
		Assert.True(Camera.main.GetComponent<AudioSource>().isPlaying);
		sound.StopLoopedSound("sfx_takeOffLoop");
		Engine.Frame(0.02f);
		Assert.Null(Camera.main.GetComponent<AudioSource>());

		sound.PlayMusic("bgm_levelLost");
		Assert.Equal("bgm_levelLost", Music().clip.name);
		sound.UpdateMusicPitch(2);
		Engine.Run(0.2f);
		Assert.Equal(2, sound.GetMusicPitch());
		// At pitch 2 the AudioSource adds frameTime × 2 to playedTime each frame, so 0.2 s of
		// frames give 0.4 s of music time.
		Assert.Equal(0.4f, sound.GetMusicTime(), 2);
		sound.StopMusic();
		Assert.False(Music().isPlaying);
		sound.ResumeMusic();
		Assert.Equal("bgm_main", Music().clip.name);
		sound.PauseMusic();
		Assert.False(Music().isPlaying);
		sound.ResumeMusic();
		Music().volume = 0.035f;
		sound.FadeOutMusic();
		Engine.Run(0.04f);
		Assert.True(Music().isPlaying);
		Engine.Frame(0.02f);
		Assert.False(Music().isPlaying);
		// The fade ends the music within 0.06 s from volume 0.035, then restores the volume it
		// started from.
		Assert.Equal(0.035f, Music().volume);
		sound.PlayMusic("bgm_levelLost");
		sound.FadeOutMusic();
		sound.PlayMusic("bgm_main", 0.015f);
		Engine.Run(1);
		// Playing new music right after FadeOutMusic keeps the new track playing.
		Assert.True(Music().isPlaying);
	}
}
