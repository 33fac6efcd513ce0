/*
 * Checks LangData directly on the shared Assets.Lang asset, without starting a scene. It covers
 * lookups by string id and language, the fallback to DefaultString, out-of-range ids, and the
 * mapping between ShortCode and its index.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>LangData's rules on the Menu's translations, which need no scene.</summary>
public class LangDataTests
{
    readonly LangData lang = Assets.Lang;

    [Fact]
    public void TranslationIsFoundForTheLanguage()
    {
        Assert.Equal("Compendio", lang.GetStringTranslation(0, LangData.ShortCode.IT));
        Assert.Equal("Compendium", lang.GetStringTranslation(0, LangData.ShortCode.EN));
    }

    [Fact]
    public void MissingTranslationFallsBackToTheDefaultString()
    {
        Assert.Equal("Fishdex", lang.GetStringTranslation(1, LangData.ShortCode.IT));
    }

    [Fact]
    public void IdOutsideTheStringsGivesNothing()
    {
        // Both one past the end and -1 give null rather than throwing.
        Assert.Null(lang.GetStringTranslation(lang.Strings.Length, LangData.ShortCode.EN));
        Assert.Null(lang.GetString(lang.Strings.Length).DefaultString);
        Assert.Null(lang.GetStringTranslation(-1, LangData.ShortCode.EN));
        Assert.Null(lang.GetString(-1).DefaultString);
    }

    [Fact]
    public void ShortCodesMapBothWaysAndUnknownIsNone()
    {
        // EN maps to 0 and IT to 1; index 2 maps to None, and None maps back to -1.
        Assert.Equal(LangData.ShortCode.EN, lang.IntToShortCode(0));
        Assert.Equal(LangData.ShortCode.IT, lang.IntToShortCode(1));
        Assert.Equal(LangData.ShortCode.None, lang.IntToShortCode(2));
        Assert.Equal(0, lang.ShortCodeToInt(LangData.ShortCode.EN));
        Assert.Equal(1, lang.ShortCodeToInt(LangData.ShortCode.IT));
        Assert.Equal(-1, lang.ShortCodeToInt(LangData.ShortCode.None));
    }
}
