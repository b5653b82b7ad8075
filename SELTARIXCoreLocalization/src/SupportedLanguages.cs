/*
 * Holds a shared list of the languages on offer, each pairing its name, written in that language,
 * with a culture. The list is built on the first read of Languages and reused after that.
 */
#region Using
using System.Collections.Generic;
using System.Globalization;
#endregion

namespace SELTARIX.Core.Localization
{
  public class SupportedLanguage
  {
    public string Name { get; private set; }
    public CultureInfo Code { get; private set; }
    public SupportedLanguage(string name, CultureInfo code)
    {
      Name = name;
      Code = code;
    }
  }

  public class SupportedLanguages
  {
    private static List<SupportedLanguage> _supportedLanguages;
    public static List<SupportedLanguage> Languages
    {
      // Later reads return the same list object, so a change any caller makes to it is seen by
      // every later caller.
      get { return _supportedLanguages ?? (_supportedLanguages = CreateSupportedLanguages()); }
    }

    private static List<SupportedLanguage> CreateSupportedLanguages()
    {
      // The capacity of 6 matches the six entries. Most cultures are neutral, but Spanish and
      // Portuguese name a region.
      return new List<SupportedLanguage>(6)
        {
          new SupportedLanguage("Deutsch", new CultureInfo("de")),
          new SupportedLanguage("English", new CultureInfo("en")),
          new SupportedLanguage("Español", new CultureInfo("es-ES")),
          new SupportedLanguage("Français", new CultureInfo("fr")),
          new SupportedLanguage("Português (Brasil)", new CultureInfo("pt-BR")),
          new SupportedLanguage("Türkçe", new CultureInfo("tr")),
        };
    }
  }
}
