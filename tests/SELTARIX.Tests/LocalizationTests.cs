using System.Linq;
using SELTARIX.Core.Localization;
using Xunit;

namespace SELTARIX.Tests
{
    public class LocalizationTests
    {
        [Fact]
        public void LanguagesAreTheSixInTheirOrderOnEveryRead()
        {
            var languages = SupportedLanguages.Languages;
            Assert.Equal(new[] { "de", "en", "es-ES", "fr", "pt-BR", "tr" }, languages.Select(l => l.Code.Name));
            Assert.Equal("Deutsch", languages[0].Name);
            Assert.Same(languages, SupportedLanguages.Languages);
        }
    }
}
