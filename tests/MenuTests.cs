/*
 * Checks the Menu scene: compendium cards unlocked by fish seen earlier in the run, the compendium
 * scrollbar snapping to a card, fishdex entries, and the language switch saved in PlayerPrefs.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The compendium, the fishdex and the language choice of the Menu.</summary>
public class MenuTests
{
    static Scrollbar Compendium => Build.Scrollbars["compendium"];

    [Fact]
    public void CardsOfTheFishThatAppearedInThisRunShowWithoutTheirLock()
    {
        var play = new Play();
        Play.Spawn("Ball Fish", new Vector3(-4, 1.5f, 0));
        // The Ball Fish lock clears because that fish appeared in Game before the switch to Menu;
        // cards for unseen fish stay locked.
        play.Run("scene Menu");

        Assert.False(Play.Find("Lock Ball Fish").activeSelf);
        Assert.True(Play.Find("Lock Moon Fish").activeSelf);
        Assert.True(Play.Find("Lock Boss 1").activeSelf);
    }

    [Fact]
    public void DraggingTheScrollbarCentresTheNearestCardInTheView()
    {
        new Play("Menu");
        // Layout in pixels as the test assumes: cards 200 wide and 20 apart, with 20 padding on
        // each side, in a 1080-wide viewport.
        float width = 200, spacing = 20, padding = 20, viewport = 1080;
        float scrollable = 2 * padding + Assets.Cards.Count * (width + spacing) - spacing - viewport;
        // The scroll value that puts a card's centre at the viewport's centre. For card 4 the
        // centre sits at 20 + 880 + 100 = 1000 px, so the offset is 1000 - 540 = 460, divided by
        // the scrollable width 40 + 220N - 20 - 1080 for N cards.
        float Centred(int card) => (padding + card * (width + spacing) + width / 2 - viewport / 2) / scrollable;

        // A value of 0.33 is expected to snap to card 4, and 1 to card 7.
        Compendium.value = 0.33f;
        Assert.Equal(Centred(4), Compendium.value, 4);
        Compendium.value = 1;
        Assert.Equal(Centred(7), Compendium.value, 4);
    }

    [Fact]
    public void PressingAFishdexEntryShowsItInTheView()
    {
        var play = new Play("Menu");
        play.Run("press fishdex2");

        Assert.Equal("Ball Fish", Play.Find("View Image").GetComponent<Image>().sprite.name);
        Assert.Equal("Ball Fish", Play.Text("View Title"));
        Assert.Equal("Poisons the donut it bit.", Play.Text("View Description"));
    }

    [Fact]
    public void TheChosenLanguageChangesEveryTextAtOnceAndIsShownAtTheNextStart()
    {
        string prefs = System.IO.Path.GetTempFileName();
        var play = new Play("Menu", prefs);
        Assert.Equal("Compendium", Play.Text("Compendium Title"));
        // A text with Lang_TMPro_UGUI but no string set keeps its own text and throws nothing when
        // the language changes.
        TextMeshProUGUI unset = new GameObject("Unset", typeof(RectTransform)).AddComponent<TextMeshProUGUI>();
        unset.text = "Default";
        unset.gameObject.AddComponent<Lang_TMPro_UGUI>();
        play.Run("press IT");
        Assert.Equal("Compendio", Play.Text("Compendium Title"));
        Assert.Equal("Default", unset.text);
        Assert.DoesNotContain("[Exception]", play.Output.ToString());
        Assert.Equal("Lingua", Play.Text("Language Title"));
        // Fishdex has no Italian entry, so the default string stays.
        Assert.Equal("Fishdex", Play.Text("Fishdex Title"));

        play = new Play("Menu", prefs);
        Assert.Equal("Lingua", Play.Text("Language Title"));
        // Index 2 is not a language, so the change is refused with a logged message and the saved
        // IT value, 1, stays.
        Object.FindObjectOfType<LangChanger>().ChangeLanguage(2);
        Assert.Contains("Wrong index value passed", play.Output.ToString());
        Assert.Equal("Lingua", Play.Text("Language Title"));
        Assert.Equal(1, PlayerPrefs.GetInt(Keys.PREFS_LANG));
    }
}
