/*
 * Unit tests for the text and utility helpers: salted encryption round trips, wrapping enum steps,
 * time formatting, string trimming and capitalising, and parsing a separated list into integers.
 */
using System.Collections.Generic;
using Xunit;

namespace BraleVia.Tests
{
    public class TextTests
    {
        [Fact]
        public void CryptRoundTripsAndRefusesShortSalt()
        {
            // An eight-character salt round trips, while the four-character one yields an empty
            // string in both directions instead of an exception.
            string cipher = Crypt.EncryptToBase64("Saved game", "key seed", "salt1234");

            Assert.NotEqual("Saved game", cipher);
            Assert.Equal("Saved game", Crypt.DecryptFromBase64(cipher, "key seed", "salt1234"));
            Assert.Equal("", Crypt.EncryptToBase64("Saved game", "key seed", "salt"));
            Assert.Equal("", Crypt.DecryptFromBase64(cipher, "key seed", "salt"));
        }

        [Fact]
        public void EnumsNextAndPreviousWrap()
        {
            Assert.Equal(Graphics.RenderMode.Fade, Graphics.RenderMode.Cutout.Next());
            // The last render mode wraps round to the first, and Previous wraps the other way.
            Assert.Equal(Graphics.RenderMode.Opaque, Graphics.RenderMode.Transparent.Next());
            Assert.Equal(Graphics.RenderMode.Cutout, Graphics.RenderMode.Fade.Previous());
            Assert.Equal(Graphics.RenderMode.Transparent, Graphics.RenderMode.Opaque.Previous());
        }

        [Fact]
        public void FormatTimeGivesMinutesSecondsAndMilliseconds()
        {
            // 125.5 seconds is 2 minutes, 5 seconds and 500 milliseconds.
            Assert.Equal("02:05:500", General.FormatTime(125.5f));
        }

        [Fact]
        public void GetMaxLenghtStringTrims()
        {
            // With the flag set, the three dots count toward the eight characters, leaving five of
            // the text.
            Assert.Equal("Hello...", Strings.GetMaxLenghtString("Hello World", 8, true));
            Assert.Equal("Hello Wo", Strings.GetMaxLenghtString("Hello World", 8, false));
            Assert.Equal("Hello", Strings.GetMaxLenghtString("Hello", 8, true));
            Assert.Equal("", Strings.GetMaxLenghtString(null, 8, true));
        }

        [Fact]
        public void UpperFirstCapitalisesOnlyTheFirstLetter()
        {
            // Outer spaces are trimmed and every letter after the first is lowercased.
            Assert.Equal("Hello world", Strings.UpperFirst(" hELLO WORLD "));
            Assert.Equal("A", Strings.UpperFirst("a"));
        }

        [Fact]
        public void StringToIntListSkipsWordsAndDuplicatesWhenAsked()
        {
            // The word x is skipped either way, and false drops the repeated 2 while true keeps
            // it.
            Assert.Equal(new List<int> { 1, 2, 3 }, Strings.StringToIntList("1, 2, 2, x, 3", ',', false));
            Assert.Equal(new List<int> { 1, 2, 2, 3 }, Strings.StringToIntList("1, 2, 2, x, 3", ',', true));
        }
    }
}
