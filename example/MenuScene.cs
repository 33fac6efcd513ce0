/*
 * Builds the Menu as three sibling UI trees under one root: a horizontally scrolling row of
 * compendium cards, the fishdex list with its shared view, and the language buttons. The card data
 * comes from Assets.Cards, and the fishdex text comes from the local Descriptions table, whose
 * enumeration order gives each entry its index. Scrollbars, overlays and buttons are registered in
 * Build's tables after Begin clears them. The three titles are bound to Assets.Lang by string id.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The Menu scene: the compendium (a card for each fish and boss, locked until it has appeared in
/// this run), the fishdex (an entry for each fish and a view of the chosen one) and the language
/// choice.
/// </summary>
public static class MenuScene
{
    /// <summary>
    /// The keys match the Assets.Cards names except Boss 1, which has a compendium card but no
    /// fishdex entry.
    /// </summary>
    static readonly Dictionary<string, string> Descriptions = new Dictionary<string, string>
    {
        ["Fish"] = "Swims straight at the donut.",
        ["Father Fish"] = "Brings its sons along.",
        ["Ball Fish"] = "Poisons the donut it bit.",
        ["Drop Fish"] = "May drop a power-up.",
        ["Moon Fish"] = "Crosses the sea; tap it and it turns on you.",
        ["Speed Fish"] = "Speeds up the fish around it.",
        ["Ink Fish"] = "Leaves ink on the screen.",
        ["FishBonus2"] = "Swings around the donut once hit.",
        ["FishBonus3"] = "Charges when near the donut.",
    };

    public static void Build()
    {
        Begin();
        GameObject menu = new GameObject("Menu", typeof(RectTransform));

        GameObject compendium = menu.Child("Compendium", rect: true);
        Lang(compendium, "Compendium Title", 0);
        ScrollRect scroll = compendium.AddComponent<ScrollRect>();
        // The compendium is its own viewport, 1080 by 400. Cards are 200 by 300, with 20 padding
        // at each end and 20 spacing between them.
        scroll.viewport = (RectTransform)compendium.transform;
        scroll.viewport.sizeDelta = new Vector2(1080, 400);
        Scrollbar scrollbar = compendium.Child("Scrollbar", rect: true).AddComponent<Scrollbar>();
        scroll.horizontalScrollbar = scrollbar;
        Scrollbars["compendium"] = scrollbar;
        HorizontalLayoutGroup layout = compendium.Child("Content", rect: true).AddComponent<HorizontalLayoutGroup>();
        layout.padding.left = 20;
        layout.padding.right = 20;
        layout.spacing = 20;
        foreach (KeyValuePair<string, CardData> card in Assets.Cards)
        {
            GameObject cardObject = layout.gameObject.Child("Card " + card.Key, rect: true);
            ((RectTransform)cardObject.transform).sizeDelta = new Vector2(200, 300);
            cardObject.Text(card.Key, card.Key);
            // The lock is added to Overlays directly, so it starts active, unlike the ones made
            // through Build.Overlay.
            GameObject lockOverlay = cardObject.Child("Lock " + card.Key, rect: true);
            Overlays.Add(lockOverlay);
            cardObject.AddComponent<CompendioCard>().Set("card", card.Value).Set("lockOverlay", lockOverlay);
        }
        compendium.AddComponent<Compendio>().Set("horizontalLayoutGroup", layout).Set("scrollbar", scrollbar)
            .Set("cardExample", layout.transform.GetChild(0)).Set("lockScroll", true);

        GameObject fishdex = menu.Child("Fishdex", rect: true);
        Lang(fishdex, "Fishdex Title", 1);
        FishdexLoader loader = fishdex.AddComponent<FishdexLoader>();
        GameObject view = fishdex.Child("View", rect: true);
        loader.viewImage = view.Child("View Image", rect: true).AddComponent<Image>();
        loader.viewTitle = view.Text("View Title");
        loader.viewDescription = view.Text("View Description");
        // Select's index gives each entry its position, from 0 for Fish to 8 for FishBonus3. The
        // same index forms its button key, for example fishdex4 for Moon Fish.
        loader.contents = Descriptions.Select((fish, index) =>
        {
            GameObject entry = fishdex.Child("Entry " + fish.Key, rect: true);
            FishdexContent content = entry.AddComponent<FishdexContent>();
            content.list = loader;
            content.index = index;
            content.image = entry.Child("Image", rect: true).AddComponent<Image>();
            content.image.sprite = new Sprite { name = fish.Key };
            content.title = entry.Text("Entry Title", fish.Key);
            content.description = entry.Text("Entry Description", fish.Value);
            Buttons["fishdex" + index] = content.CallListShowContent;
            return content;
        }).ToArray();

        GameObject language = menu.Child("Language", rect: true);
        LangChanger changer = language.AddComponent<LangChanger>()
            .Set("data", Assets.Lang).Set("justForUpdates", Lang(language, "Language Title", 2));
        // ChangeLanguage takes an index, and these buttons map 0 to EN and 1 to IT.
        Buttons["EN"] = () => changer.ChangeLanguage(0);
        Buttons["IT"] = () => changer.ChangeLanguage(1);
    }

    static Lang_TMPro_UGUI Lang(GameObject parent, string name, int stringId)
        => parent.Text(name).gameObject.AddComponent<Lang_TMPro_UGUI>().Set("langData", Assets.Lang).Set("stringId", stringId);
}
