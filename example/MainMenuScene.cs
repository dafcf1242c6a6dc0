/*
 * Builds the main menu scene: a gamma volume object, a DDOL object, the menu controller with its
 * title and hidden button, and one page per section. Page makes each page's panel and text and
 * reparents the given selectables under the panel. It adds a Back button on every page but Menu
 * and writes the three arrays into named fields of the controller. The settings sliders are made
 * first, so they can be set on the controller before Page reparents them.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The menu: one panel, text and set of buttons per page (children of the panel), the title,
    /// the settings sliders and the one persistent gamma volume.
    /// </summary>
    private static void BuildMainMenu()
    {
        // The volume uses Assets.GammaProfile, so Assets.Create must have run before the menu is
        // built.
        GameObject gamma = Build.Object("GammaDDOL");
        gamma.AddComponent<Volume>().profile = Assets.GammaProfile;
        gamma.AddComponent<GammaDDOL>();
        Build.Add<DDOL>("DDOL");

        MainMenuController menu = Build.Add<MainMenuController>("Main Menu");
        menu.Set("screenFadeAnim", Build.Add<Animator>("Screen Fade"))
            .Set("title", Build.Text("Title", null, "Title"))
            .Set("hiddenButton", Build.Button("Hidden", null, menu.LoadHiddenScreen));

        // The menu page takes its seven buttons in this order and gets no Back button.
        Page(menu, "Menu", "buttonBackround", "buttonText", "buttonSelectables",
            Build.Button("Play", null, menu.GoToTutorial),
            Build.Button("Poem", null, menu.LoadPoemScreen),
            Build.Button("Controls", null, menu.LoadControlsScreen),
            Build.Button("Settings", null, menu.LoadSettingsScreen),
            Build.Button("Credits", null, menu.LoadCredditsScreen),
            Build.Button("End Credits", null, menu.GoToCredits),
            Build.Button("Quit", null, menu.QuitGame));

        // Pages with no extra selectables hold only their Back button.
        Page(menu, "Poem", "poemImages", "poemTexts", "poemSelectables");
        Page(menu, "Controls", "controlsObject", "controlsTexts", "controlsSelectables");
        Page(menu, "Credits Page", "creditsImages", "creditsTexts", "creditsSelectables");
        Page(menu, "Hidden Page", "hiddenImages", "hiddenTexts", "hiddenSelectables");
        Slider master = Build.Slider("Master", null, 0, 1, menu.SetMasterVolume);
        Slider music = Build.Slider("Music", null, 0, 1, menu.SetMusicVolume);
        Slider sfx = Build.Slider("SFX", null, 0, 1, menu.SetEffectsVolume);
        // Gamma runs from -3 to 3, while the three volume sliders run from 0 to 1.
        Slider gammaSlider = Build.Slider("Gamma", null, -3, 3, menu.SetGamma);
        menu.Set("masterSlider", master).Set("musicSlider", music).Set("sfxSlider", sfx).Set("gammaSlider", gammaSlider);
        Page(menu, "Settings", "settingsImages", "settingsTexts", "settingsSelectables", master, music, sfx, gammaSlider);
    }

    /// <summary>
    /// A page hidden at start: panel, text, its selectables (not interactable until its fade ends)
    /// and, but on the menu page, a Back button to the menu.
    /// </summary>
    private static void Page(MainMenuController _menu, string _page, string _images, string _texts, string _selectables, params Selectable[] _extra)
    {
        Image panel = Build.Image(_page + " Panel", null, false);
        TextMeshProUGUI text = Build.Text(_page + " Text", panel.transform, _page, false);
        // Append returns a new sequence and leaves _extra unchanged. The Menu page uses the passed
        // array as it is.
        Selectable[] selectables = _page == "Menu" ? _extra : _extra.Append(Build.Button(_page + " Back", null, _menu.LoadMenuScreen)).ToArray();
        foreach (Selectable selectable in selectables)
        {
            // worldPositionStays is false, and Build places each selectable at a local origin, so
            // it sits at the panel's origin.
            selectable.transform.SetParent(panel.transform, false);
            // Every selectable, the Back button included, starts non-interactable.
            selectable.interactable = false;
        }
        // Each of the three fields gets a one-element array for the panel and the text, and the
        // full selectables array.
        _menu.Set(_images, new[] { panel }).Set(_texts, new[] { text }).Set(_selectables, selectables);
    }
}
