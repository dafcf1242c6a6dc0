/*
 * Runs the main menu as six panels, each made of images, texts and selectables, and tracks which
 * one is open in currentMenuOpen. Opening a panel fades out the open one and fades the new one in
 * at the same time, and isChanging blocks further switches while fades run. Selectables turn on
 * only after the fade delay but turn off at once. Volume and gamma settings live in a SettingsData
 * object that is stored in PlayerPrefs as JSON and pushed to the FMOD buses and GammaDDOL. Scene
 * changes and quitting wait one second after a fade-to-black trigger.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using FMODUnity;
using FMOD.Studio;

public class MainMenuController : MonoBehaviour
{
    [Header("Changing Values")]
    [SerializeField] private float menuFadeDelay = 1f;
    [SerializeField] private float poemFadeDelay = 1f;
    [SerializeField] private float controlFadeDelay = 1f;
    [SerializeField] private float settingsFadeDelay = 1f;
    [SerializeField] private float creditsFadeDelay = 1f;

    [Header("Obj Ref")]
    [SerializeField] private Animator screenFadeAnim;
    [SerializeField] private TextMeshProUGUI title;
    [SerializeField] private Slider masterSlider;
    [SerializeField] private Slider musicSlider;
    [SerializeField] private Slider sfxSlider;
    [SerializeField] private Slider gammaSlider;

    [Header("Menu Objs")]
    [SerializeField] private Image[] buttonBackround;
    [SerializeField] private TextMeshProUGUI[] buttonText;
    [SerializeField] private Selectable[] buttonSelectables;

    [Header("Poem Objs")]
    [SerializeField] private Image[] poemImages;
    [SerializeField] private TextMeshProUGUI[] poemTexts;
    [SerializeField] private Selectable[] poemSelectables;

    [Header("Controls Objs")]
    [SerializeField] private Image[] controlsObject;
    [SerializeField] private TextMeshProUGUI[] controlsTexts;
    [SerializeField] private Selectable[] controlsSelectables;

    [Header("Settings Objs")]
    [SerializeField] private Image[] settingsImages;
    [SerializeField] private TextMeshProUGUI[] settingsTexts;
    [SerializeField] private Selectable[] settingsSelectables;

    [Header("Credits Objs")]
    [SerializeField] private Image[] creditsImages;
    [SerializeField] private TextMeshProUGUI[] creditsTexts;
    [SerializeField] private Selectable[] creditsSelectables;


    [Header("Hidden Objs")]
    [SerializeField] private Image[] hiddenImages;
    [SerializeField] private TextMeshProUGUI[] hiddenTexts;
    [SerializeField] private Selectable[] hiddenSelectables;
    [SerializeField] private Button hiddenButton;


    /// <summary>
    /// The values are 1 menu, 2 poem, 3 controls, 4 settings, 5 credits and 6 hidden, and the field
    /// stays 0 until the first panel loads.
    /// </summary>
    private int currentMenuOpen;
    /// <summary>
    /// All fade coroutines share this flag. Image loads and text loads and unloads set it, and it
    /// reads false as soon as any one of them finishes.
    /// </summary>
    private bool isChanging;
    private SettingsData settingsData = new SettingsData();
    /// <summary>
    /// This is the PlayerPrefs key under which the JSON settings are stored.
    /// </summary>
    private string saveName = "Settings";
    private Bus masterBus;
    private Bus musicBus;
    private Bus sfxBus;

    private void Awake()
    {
        screenFadeAnim.SetTrigger("FadeIntoScene");
        // currentMenuOpen is still 0 here, so the unload step matches no case and only the menu
        // panel fades in.
        LoadMenuScreen();
    }

    private void Start()
    {
        // The bus handles must exist before LoadSliderValues applies volumes to them.
        masterBus = FMODUnity.RuntimeManager.GetBus("bus:/Master");
        musicBus = FMODUnity.RuntimeManager.GetBus("bus:/Master/MX");
        sfxBus = FMODUnity.RuntimeManager.GetBus("bus:/Master/SFX");
        LoadSliderValues();

    }
    private void OnDestroy()
    {
        // Settings are saved whenever this object is destroyed, which includes leaving the scene.
        SaveAllSettings();
    }

    public void GoToTutorial()
    {
        StartCoroutine(CallSceneChangeDelay("Level TUT"));
    }

    public void GoToCredits()
    {
        StartCoroutine(CallSceneChangeDelay("End Credits"));
    }

    public void QuitGame()
    {
        StartCoroutine(CallGameQuit());
    }

    private IEnumerator CallSceneChangeDelay(string _name)
    {
        screenFadeAnim.SetTrigger("FadeToBlack");
        // WaitForSeconds counts scaled time, so this wait does not end while Time.timeScale is 0.
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene(_name);
    }
    
    private IEnumerator CallGameQuit()
    {
        screenFadeAnim.SetTrigger("FadeToBlack");
        yield return new WaitForSeconds(1f);
        Application.Quit();
    }

    public void LoadMenuScreen()
    {
        if (!isChanging)
        {
            // The hidden button shows only on the main menu panel, and every other panel hides it.
            hiddenButton.gameObject.SetActive(true);
            UnloadCurrentActiveScene();

            StartCoroutine(LoadImages(buttonBackround, menuFadeDelay));
            StartCoroutine(LoadTexts(buttonText, menuFadeDelay));
            StartCoroutine(SetSelectablesArray(buttonSelectables, true, menuFadeDelay));
            currentMenuOpen = 1;
        }
    }

    public void LoadPoemScreen()
    {
        if (!isChanging)
        {
            hiddenButton.gameObject.SetActive(false);

            UnloadCurrentActiveScene();

            StartCoroutine(LoadImages(poemImages, poemFadeDelay));
            StartCoroutine(LoadTexts(poemTexts, poemFadeDelay));
            StartCoroutine(SetSelectablesArray(poemSelectables, true, poemFadeDelay));
            currentMenuOpen = 2;
        }
    }
    public void LoadControlsScreen()
    {
        if (!isChanging)
        {
            hiddenButton.gameObject.SetActive(false);

            UnloadCurrentActiveScene();

            StartCoroutine(LoadImages(controlsObject, controlFadeDelay));
            StartCoroutine(LoadTexts(controlsTexts, controlFadeDelay));
            StartCoroutine(SetSelectablesArray(controlsSelectables, true, controlFadeDelay));
            currentMenuOpen = 3;
        }
    }
    public void LoadSettingsScreen()
    {
        if (!isChanging)
        {
            hiddenButton.gameObject.SetActive(false);

            UnloadCurrentActiveScene();

            StartCoroutine(LoadImages(settingsImages, settingsFadeDelay));
            StartCoroutine(LoadTexts(settingsTexts, settingsFadeDelay));
            StartCoroutine(SetSelectablesArray(settingsSelectables, true, settingsFadeDelay));
            currentMenuOpen = 4;
        }
    }
    public void LoadCredditsScreen()
    {
        if (!isChanging)
        {
            hiddenButton.gameObject.SetActive(false);

            UnloadCurrentActiveScene();
            // Credits and the hidden panel also fade the title out over 0.5 s, and unloading
            // either of them fades it back in over 1.5 s.
            UnloadTitleText();

            StartCoroutine(LoadImages(creditsImages, creditsFadeDelay));
            StartCoroutine(LoadTexts(creditsTexts, creditsFadeDelay));
            // These selectables wait menuFadeDelay, not creditsFadeDelay, before becoming
            // interactable.
            StartCoroutine(SetSelectablesArray(creditsSelectables, true, menuFadeDelay));
            currentMenuOpen = 5;
        }
    }

    public void LoadHiddenScreen()
    {
        if (!isChanging)
        {
            hiddenButton.gameObject.SetActive(false);

            UnloadCurrentActiveScene();
            UnloadTitleText();

            // The hidden panel uses fixed one-second fades rather than a tunable delay.
            StartCoroutine(LoadImages(hiddenImages, 1));
            StartCoroutine(LoadTexts(hiddenTexts, 1));
            StartCoroutine(SetSelectablesArray(hiddenSelectables, true, 1));
            currentMenuOpen = 6;
        }
    }

    private void UnloadCurrentActiveScene(bool _override = false)
    {
        // Passing _override replaces the open panel with case 999, which clears the menu, poem,
        // controls and settings panels whichever one is open, and leaves credits and hidden alone.
        switch (!_override ? currentMenuOpen : 999)
        {
            case 1:
                StartCoroutine(UnloadImages(buttonBackround, menuFadeDelay));
                StartCoroutine(UnloadTexts(buttonText, menuFadeDelay));
                // Selectables are disabled with no delay, so the outgoing panel cannot be clicked
                // during its fade.
                StartCoroutine(SetSelectablesArray(buttonSelectables, false, 0f));
                break;
            case 2:
                StartCoroutine(UnloadImages(poemImages, poemFadeDelay));
                StartCoroutine(UnloadTexts(poemTexts, poemFadeDelay));
                StartCoroutine(SetSelectablesArray(poemSelectables, false, 0f));
                break;
            case 3:
                StartCoroutine(UnloadImages(controlsObject, controlFadeDelay));
                StartCoroutine(UnloadTexts(controlsTexts, controlFadeDelay));
                StartCoroutine(SetSelectablesArray(controlsSelectables, false, 0f));
                break;
            case 4:
                StartCoroutine(UnloadImages(settingsImages, settingsFadeDelay));
                StartCoroutine(UnloadTexts(settingsTexts, settingsFadeDelay));
                StartCoroutine(SetSelectablesArray(settingsSelectables, false, 0f));
                break;
            case 5:
                LoadTitleText();
                StartCoroutine(UnloadImages(creditsImages, creditsFadeDelay));
                StartCoroutine(UnloadTexts(creditsTexts, creditsFadeDelay));
                StartCoroutine(SetSelectablesArray(creditsSelectables, false, 0f));
                break;
            case 6:
                LoadTitleText();
                StartCoroutine(UnloadImages(hiddenImages, 1));
                StartCoroutine(UnloadTexts(hiddenTexts, 1));
                StartCoroutine(SetSelectablesArray(hiddenSelectables, false, 0f));
                break;
            // A delay of 0 skips each fade loop, so alpha drops straight to 0 and the objects
            // deactivate on the first step.
            case 999:
                StartCoroutine(UnloadImages(buttonBackround, 0));
                StartCoroutine(UnloadTexts(buttonText, 0));
                StartCoroutine(SetSelectablesArray(buttonSelectables, false, 0f));

                StartCoroutine(UnloadImages(settingsImages, 0));
                StartCoroutine(UnloadTexts(settingsTexts, 0));
                StartCoroutine(SetSelectablesArray(poemSelectables, false, 0f));

                StartCoroutine(UnloadImages(controlsObject, 0));
                StartCoroutine(UnloadTexts(controlsTexts, 0));
                StartCoroutine(SetSelectablesArray(controlsSelectables, false, 0f));

                StartCoroutine(UnloadImages(poemImages, 0));
                StartCoroutine(UnloadTexts(poemTexts, 0));
                StartCoroutine(SetSelectablesArray(settingsSelectables, false, 0f));
                break;
        }
    }

    private void LoadTitleText()
    {
        StartCoroutine(LoadTexts(new TextMeshProUGUI[] { title }, 1.5f));
    }
    private void UnloadTitleText()
    {
        StartCoroutine(UnloadTexts(new TextMeshProUGUI[] { title }, 0.5f));
    }

    /// <summary>
    /// Activates the objects first so the fade is visible, then raises alpha linearly from 0 to 1
    /// over _delay seconds of scaled time. With a _delay of 1, about a quarter second in, the alpha
    /// is 0.25.
    /// </summary>
    private IEnumerator LoadImages(Image[] _images, float _delay)
    {
        isChanging = true;
        SetActiveArrayObjects(_images, true);
        for (float _timeElapsed = 0; _timeElapsed < _delay; _timeElapsed += Time.deltaTime)
        {
            SetImageArrayAlpha(_images, Mathf.Lerp(0, 1, _timeElapsed / _delay));
            yield return null;
        }
        // The loop stops short of _delay, so the final alpha is set explicitly here.
        SetImageArrayAlpha(_images, 1);
        isChanging = false;
    }
    /// <summary>
    /// Works like LoadImages in reverse and deactivates the objects once they are fully
    /// transparent, but it never touches isChanging.
    /// </summary>
    private IEnumerator UnloadImages(Image[] _images, float _delay)
    {
        for (float _timeElapsed = 0; _timeElapsed < _delay; _timeElapsed += Time.deltaTime)
        {
            SetImageArrayAlpha(_images, Mathf.Lerp(1, 0, _timeElapsed / _delay));
            yield return null;
        }
        SetImageArrayAlpha(_images, 0);
        SetActiveArrayObjects(_images, false);

    }

    private IEnumerator LoadTexts(TextMeshProUGUI[] _texts, float _delay)
    {
        SetActiveArrayObjects(_texts, true);
        isChanging = true;
        for (float _timeElapsed = 0; _timeElapsed < _delay; _timeElapsed += Time.deltaTime)
        {
            SetTextArrayAlpha(_texts, Mathf.Lerp(0, 1, _timeElapsed / _delay));
            yield return null;
        }
        SetTextArrayAlpha(_texts, 1);
        isChanging = false;
    }
    private IEnumerator UnloadTexts(TextMeshProUGUI[] _texts, float _delay)
    {
        isChanging = true;
        for (float _timeElapsed = 0; _timeElapsed < _delay; _timeElapsed += Time.deltaTime)
        {
            SetTextArrayAlpha(_texts, Mathf.Lerp(1, 0, _timeElapsed / _delay));
            yield return null;
        }
        SetTextArrayAlpha(_texts, 0);
        SetActiveArrayObjects(_texts, false);
        isChanging = false;
    }

    private void SetImageArrayAlpha(Image[] _images, float _alpha)
    {
        foreach (Image _curImage in _images)
        {
            // Color is a struct, so a new value is assigned with only the alpha changed.
            _curImage.color = new Color(_curImage.color.r, _curImage.color.g, _curImage.color.b, _alpha);
        }
    }
    private void SetTextArrayAlpha(TextMeshProUGUI[] _texts, float _alpha)
    {
        foreach (TextMeshProUGUI _curTexts in _texts)
        {
            _curTexts.color = new Color(_curTexts.color.r, _curTexts.color.g, _curTexts.color.b, _alpha);
        }
    }

    /// <summary>
    /// Image and TextMeshProUGUI arrays can be passed here through array covariance, since both
    /// derive from MonoBehaviour.
    /// </summary>
    private void SetActiveArrayObjects(MonoBehaviour[] _objs, bool _set)
    {
        foreach (MonoBehaviour _objComps in _objs)
        {
            _objComps.gameObject.SetActive(_set);
        }
    }

    private IEnumerator SetSelectablesArray(Selectable[] _selectables, bool _state, float _delay)
    {
        // Even a zero delay yields once, so the state applies no earlier than the next frame.
        yield return new WaitForSeconds(_delay);
        foreach (Selectable _selecable in _selectables)
        {
            _selecable.interactable = _state;
        }
    }



    private void SetSliderValue(Slider _slider, float _value)
    {
        // A missing slider is logged and skipped, so the remaining settings still load.
        if (_slider != null)
        {
            _slider.value = _value;
        }
        else
        {
            Debug.LogWarning("A slider Is Null");
        }
    }

    /// <summary>
    /// The bus changes immediately, but the value is persisted only when SaveAllSettings runs.
    /// </summary>
    public void SetMasterVolume(float _val)
    {
        masterBus.setVolume(_val);
        settingsData.masterVolume = _val;
    }

    public void SetMusicVolume(float _val)
    {
        musicBus.setVolume(_val);
        settingsData.musicVolume = _val;
    }

    public void SetEffectsVolume(float _val)
    {
        sfxBus.setVolume(_val);
        settingsData.sfxVolume = _val;
    }

    /// <summary>
    /// The slider value is divided by 3 before it is applied and stored, so a slider value of 1.5
    /// gives an intensity of 0.5.
    /// </summary>
    public void SetGamma(float _val)
    {
        GammaDDOL.GammaBehavoir.SetVolumeIntensity(_val / 3);
        settingsData.gammaValue = _val / 3;
    }

    public void SaveAllSettings()
    {
        string output = JsonUtility.ToJson(settingsData);
        PlayerPrefs.SetString(saveName, output);
    }

    public void LoadSliderValues()
    {
        // On the first run the default SettingsData is written, so the read below always finds a
        // JSON string.
        if (!PlayerPrefs.HasKey(saveName))
        {
            SaveAllSettings();
        }

        string input = PlayerPrefs.GetString(saveName);
        settingsData = JsonUtility.FromJson<SettingsData>(input);

        SetSliderValue(masterSlider, settingsData.masterVolume);
        masterBus.setVolume(settingsData.masterVolume);
        SetSliderValue(musicSlider, settingsData.musicVolume);
        musicBus.setVolume(settingsData.musicVolume);
        SetSliderValue(sfxSlider, settingsData.sfxVolume);
        sfxBus.setVolume(settingsData.sfxVolume);
        // The stored gamma is multiplied by 3 to undo the division in SetGamma, so a stored 0.5
        // restores a slider value of 1.5.
        SetSliderValue(gammaSlider, settingsData.gammaValue * 3);
        GammaDDOL.GammaBehavoir.SetVolumeIntensity(settingsData.gammaValue);
    }
}
