/*
 * Checks that YouTubeSignatureDecipher turns one known signature into the same result through its
 * local path and through its service path. Both paths read the player script from data/web, which
 * is served by the local server started in the constructor. The tests also cover the fallback when
 * the local path fails, and the empty string it returns on failure.
 */
using System;
using System.IO;
using SELTARIX.Core.Helpers;
using Xunit;

namespace SELTARIX.Tests
{
    public class SignatureDecipherTests
    {
        private const string PLAYER_URL = "http://www.youtube.com/s/player/0a1b2c3d/base.js";

        // Swap 0 and 3, drop 2, reverse, swap 0 and 11 % 10: ABCDEFGHIJKL -> DBCAEFGHIJKL -> CAEFGHIJKL
        // -> LKJIHGFEAC -> KLJIHGFEAC.
        private const string SIGNATURE = "ABCDEFGHIJKL";
        private const string DECIPHERED = "KLJIHGFEAC";

        /// <summary>
        /// The folder path repeats PLAYER_URL's host and path, so the local server can answer that
        /// URL with this same file.
        /// </summary>
        private static readonly string Player = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "web", "www.youtube.com", "s", "player", "0a1b2c3d", "base.js"));

        private readonly YouTubeSignatureDecipher decipher = new YouTubeSignatureDecipher("<html>watch page</html>");

        public SignatureDecipherTests()
        {
            Assert.NotNull(WebStandIn.Server);
        }

        [Fact]
        public void LocalPathAndVideoPlexServiceGiveTheSameSignature()
        {
            Assert.Equal(DECIPHERED, decipher.DecodeSignature(SIGNATURE, Player));
            // useApi sends the work to the service, and it must give the same result as the local
            // path on the same player.
            Assert.Equal(DECIPHERED, decipher.DecodeSignature(SIGNATURE, Player, useApi: true));
        }

        [Fact]
        public void APlayerTheLocalPathCannotReadGoesToTheServiceByItsUrl()
        {
            // Only two helper steps: the local path fails on the third and hands the player's URL over.
            string twoSteps = "var Xy={ab:function(a){a.reverse()},cd:function(a,b){a.splice(0,b)}};var Ab=function(a){a=a.split(\"\");Xy.cd(a,2);return a.join(\"\")};";
            // The expected result can only come from the player at PLAYER_URL, since twoSteps
            // alone cannot produce it.
            Assert.Equal(DECIPHERED, decipher.DecodeSignature(SIGNATURE, twoSteps, url: PLAYER_URL));
        }

        [Fact]
        public void AnErrorOfTheServiceGivesEmpty()
        {
            // A player with no steps in it makes the service fail, and that failure comes back as
            // an empty string and not as an exception.
            Assert.Equal(string.Empty, decipher.DecodeSignature(SIGNATURE, "var nothing = 1;", useApi: true));
        }

        [Fact]
        public void EmptyPageDataGivesEmpty()
        {
            // Empty page data gives an empty result even with a player that is known to work.
            Assert.Equal(string.Empty, new YouTubeSignatureDecipher(string.Empty).DecodeSignature(SIGNATURE, Player));
        }
    }
}
