/*
 * Runs the intro and main menu scenes and checks the log lines and screen textures their buttons
 * produce. This covers the intro's ad and billing setup and its movie, the menu's screens and
 * links, the option sliders and language flags, and the shop's purchase requests.
 */
using UnityEngine;
using Xunit;

// the start and the main menu (intro, menu)
public class MenuTests : GameTest
{
	[Fact]
	public void IntroInitialisesAdsAndBillingPlaysTheMovieAndOpensTheMenu()
	{
		// isUpgrade starts at 1 and the intro sets it to 0; reading it with a default of 1 shows
		// that the 0 was really stored.
		Start("intro", ("isUpgrade", 1));
		string log = output.ToString();
		Assert.Contains("ads: publisher key", log);
		Assert.Contains("ads: cache ads", log);
		Assert.Contains("SUCCESS", log);
		Assert.Contains("movie: intro.mp4", log);
		Assert.Equal(0, PlayerPrefs.GetInt("isUpgrade", 1));
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void MenuOpensItsScreensAndBackReturns()
	{
		Start("menu");
		Do("tap 320 220", "wait 1");
		Assert.Contains("texture bg: main/story", Shown());
		Do("tap 1100 100", "wait 1");
		Assert.Contains("texture bg: main/menu_bg", Shown());
		Do("tap 770 70", "wait 1");
		Assert.Contains("texture bg: main/options_bg", Shown());
		Do("tap 1100 100", "wait 1", "tap 1100 70", "wait 1");
		Assert.Contains("texture bg: main/support_bg", Shown());
		Do("tap 1100 100", "wait 1", "tap 480 70", "tap 160 70");
		Assert.Contains("url: http://publisher.example/", output.ToString());
		Assert.Contains("url: http://studio.example/nordwand/winners_devilsbridge.php", output.ToString());
		Do("tap 1100 220", "wait 1");
		Assert.Equal("level", Application.loadedLevelName);
		NoErrors();
	}

	[Fact]
	public void OptionsSaveTheSlidersAndTheFlagsSwitchTheLanguage()
	{
		Start("menu");
		// Tapping the two sliders at those points sets effect to 0.5 and sound to 0.25, and the
		// sound level reaches the menu's audio source at once.
		Do("tap 770 70", "wait 1", "tap 640 440", "tap 416 290");
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("effect"), 2);
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("sound"), 2);
		Assert.Equal(0.25f, Find<AudioSource>("menu/sound").volume, 2);
		Do("tap 770 70", "wait 1", "wait 0.1");
		Assert.Equal(1, PlayerPrefs.GetInt("language"));
		Assert.Contains("texture options: main/options_en", Shown());
		// The extra wait of 0.1 after each screen change gives the newly loaded options texture
		// time to show before it is checked.
		Do("tap 770 70", "wait 1", "tap 500 70", "wait 1", "wait 0.1");
		Assert.Equal(0, PlayerPrefs.GetInt("language"));
		Assert.Contains("texture options: main/options\n", Shown());
	}

	[Fact]
	public void ShopAsksTheBillingWhichAnswersUnpaid()
	{
		// Every purchase answers not paid and restore finds nothing, so the 3-lives product keeps
		// a count of 0.
		Start("menu");
		Do("tap 1100 70", "wait 1");
		Assert.Contains("button: 20 LEBEN", Shown());
		Do("tap 240 400", "tap 630 400", "tap 1000 400", "tap 200 100");
		string log = output.ToString();
		Assert.Contains("purchase YOUR_PRODUCT_ID_3_LIVES: not paid", log);
		Assert.Contains("purchase YOUR_PRODUCT_ID_8_LIVES: not paid", log);
		Assert.Contains("purchase YOUR_PRODUCT_ID_20_LIVES: not paid", log);
		Assert.Contains("restore: nothing to restore", log);
		Assert.Equal(0, Unibiller.GetPurchaseCount("YOUR_PRODUCT_ID_3_LIVES"));
	}
}
