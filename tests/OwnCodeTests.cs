/*
 * Tests the project's own helpers outside the game flow: URL encoding and XML loading in
 * XmlParser, language lookup with fallback in NGUIText, and the one-shot delayed callback in
 * NGUISound.
 */
using UnityEngine;
using Xunit;

public class OwnCodeTests
{
	[Fact]
	public void UrlValuesKeepBase64SignsAndKoreanThroughEncoding()
	{
		// "+", "/" and "=" are percent-encoded, so Base64 text survives a URL query.
		Assert.Equal("a%2Bb%2Fc%3D%3D", XmlParser.UTF8Encording("a+b/c=="));
		Assert.Equal("재수 +/=", XmlParser.UTF8Decording(XmlParser.UTF8Encording("재수 +/=")));
		// The leading newline before the root element still parses.
		Assert.Equal("0", XmlParser.loadXml("\n<result><rt_code>0</rt_code></result>").DocumentElement.GetElementsByTagName("rt_code").Item(0).InnerXml);
	}

	[Fact]
	public void TextsFollowTheLanguageAndFallBackToTheFirst()
	{
		TestHost.Start("loading", language: SystemLanguage.Korean);
		NGUIText text = new GameObject("t").AddComponent<NGUIText>();
		text.textMultiLanguageArray = new[]
		{
			new NGUIMultiLanguageText { texts = new[] { "Start", "Exit" } },
			new NGUIMultiLanguageText { texts = new[] { "시작" } }
		};
		// The outer array is indexed by language and the inner array by text id. Korean has no
		// entry at index 1, so GetText(1) falls back to the first language's "Exit".
		Assert.Equal("시작", text.GetText(0));
		Assert.Equal("Exit", text.GetText(1));
		CommonStaticData.LANGUAGE_TYPE = LanguageType.English;
		Assert.Equal("Start", text.GetText(0));
	}

	[Fact]
	public void DelayedSoundRunsItsMethodOnceAfterTheClipHasPlayed()
	{
		TestHost.Start("loading");
		NGUISound sound = new GameObject("s").AddComponent<NGUISound>();
		sound.m_soundGroups = new[] { new NGUISoundGroup { clips = new[] { new AudioClip { length = 0.5f } } } };
		int calls = 0;
		sound.OnDelayMethod = () => calls++;
		// The clip lasts 0.5 s. The callback has not run after 25 frames, has run once by 35, and
		// does not run again in the next 60.
		sound.PlayDelay(0, 0, false, false);
		Engine.Frames(25);
		Assert.Equal(0, calls);
		Engine.Frames(10);
		Assert.Equal(1, calls);
		Engine.Frames(60);
		Assert.Equal(1, calls);
	}
}
