/*
 * Keeps a tk2d text mesh in step with the current language, in the editor as well as in play.
 * UpdateFontCollection finds the LocalizedProperties entry for the language and loads the matching
 * font from Resources/Fonts through fontCollectionResource. It then applies spacing, wrap, scale
 * and optional colour, and fills the text from keyValue. It runs from Awake or Start, from
 * OnEnable and on every LanguageChanged event. lastLanguageSet makes repeat calls for the same
 * language return early.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class LocalizedText : MonoBehaviour
{
    #region private variables
    private tk2dFontData previousData;
    private LocalizedProperties previousLocalizedProperty;
    private bool updatedFont;
    private LanguageCode lastLanguageSet;
    private tk2dTextMesh textMesh;
    #endregion

    #region public variables
    public LanguageCode languageCode;
    public bool updateColor;
    public string keyValue;
    public string sheetName;
    public bool ignoreToUpper;
    public bool ignoreKey;
    public bool removeBrackets;
    public bool preview;
    public bool unpreview;
    public bool restore;

    public List<LocalizedProperties> languages = new List<LocalizedProperties>();
    /// <summary>
    /// Indexed by the integer value of FontCollections. Entry 0 means no font was chosen.
    /// </summary>
    private string[] fontCollectionResource = new string[] {
        "none", 
        "font_dialoguetext2 data", 
        "font_dialoguetext2_FR_IT_ES_PT data", 
        "font_dialoguetext2_AR data", 
        "font_dialoguetext2_JP data", 
        "font_dialoguetext2_KO data", 
        "font_dialoguetext2_RU data", 
        "font_dialoguetext2_TR data", 
        "font_dialoguetext2_ZH data", 
        "font_titletext data",
        "font_titletext_FR_IT_ES_PT data",
        "font_titletext_AR data",
        "font_titletext_RU data",
        "tut_font data",
        "tut_font_FR_IT_ES_PT data",
        "tut_font_AR data",
        "tut_font_RU data",
        "tut_font_TR data",
        "font_numbers",
        "font_titletext_TR data"
    };

    void OnDisable()
    {
        LanguageScreen.LanguageChanged -= HandleLanguageChanged;
    }
    #endregion

    public LocalizedText()
    {

    }

    #region private functions
    /// <summary>
    /// Returns the font index set for languageCode, or 0 when the language has no entry.
    /// </summary>
    int GetIndexForLanguageCode()
    {
        foreach(LocalizedProperties lp in languages)
        {
            if(lp.languageCode == languageCode)
            {
                return (int)lp.fontCollection;
            }
        }

        return 0;
    }

    int GetIndexForLanguageCodeEN()
    {
        foreach (LocalizedProperties lp in languages)
        {
            if (lp.languageCode == LanguageCode.EN)
            {
                return (int)lp.fontCollection;
            }
        }

        return 0;
    }

    LocalizedProperties GetFontPropertiesForLanguage()
    {
        foreach (LocalizedProperties lp in languages)
        {
            if (lp.languageCode == languageCode)
            {
                return lp;
            }
        }

        return null;
    }

    LocalizedProperties GetFontPropertiesForEN()
    {
        foreach (LocalizedProperties lp in languages)
        {
            if (lp.languageCode == LanguageCode.EN)
            {
                return lp;
            }
        }

        return null;
    }

    //-------------------------
    // Initialization
    //-------------------------
    void Awake()
    {
        // updatedFont makes Awake and Start apply the font only once between them.
        if(!updatedFont)
        {
            updatedFont = true;
            UpdateFontCollection(true);
        }

        if (ignoreKey) { return; }

        if (GetComponent<tk2dTextMesh>() != null)
        {
            textMesh = GetComponent<tk2dTextMesh>();
        }

        if (textMesh == null)
        {
            return;
        }

        // The text is upper-cased unless ignoreToUpper is set. An empty lookup leaves the existing
        // text in place.
        if (keyValue != string.Empty && keyValue != null)
        {
            string keyValueLocalized = string.Empty;

            if (sheetName != string.Empty)
            {
                keyValueLocalized = Language.Get(keyValue, sheetName);
            }
            else
            {
                keyValueLocalized = Language.Get(keyValue);
            }

            if (ignoreToUpper && keyValueLocalized != string.Empty)
            {
                GetComponent<tk2dTextMesh>().text = keyValueLocalized;
            }
            else if (keyValueLocalized != string.Empty)
            {
                GetComponent<tk2dTextMesh>().text = keyValueLocalized.ToUpper();
            }
        }

      

    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps disabled objects from reacting to
        // language changes.
        LanguageScreen.LanguageChanged += HandleLanguageChanged;
        UpdateFontCollection(true);
    }

    void HandleLanguageChanged(LanguageCode langCode)
    {
        UpdateFontCollection(true);
    }

    public void UpdatePreview()
    {
    }

    void LateUpdate()
    {
    }

    void Start()
    {
        if (Application.isPlaying)
        {
            if (!updatedFont)
            {
                updatedFont = true;
                UpdateFontCollection(true);
            }
        }
    }

    /// <summary>
    /// With useGlobalLanguage, the component follows Language.CurrentLanguage. Otherwise it
    /// switches the global language to the entry for its own languageCode.
    /// </summary>
    void UpdateFontCollection(bool useGlobalLanguage = false, LanguageCode lc = LanguageCode.N)
    {
        if (useGlobalLanguage)
        {
            languageCode = Language.CurrentLanguage();
            
            // Returns early when the font and text for this language have already been applied.
            if(lastLanguageSet == languageCode)
            {
                return;
            }
        }

        LocalizedProperties lp = GetFontPropertiesForLanguage();

        if (!useGlobalLanguage)
        {
            Language.SwitchLanguage(lp.languageCode);
            languageCode = lp.languageCode;
        }

        int index = GetIndexForLanguageCode();

        if(textMesh == null)
        {
            textMesh = GetComponent<tk2dTextMesh>();
        }

        if (index != 0)
        {
            // Index 11 is replaced with 3, so the font_titletext_AR entry loads
            // font_dialoguetext2_AR instead.
            if (index == 11)
            {
                index = 3;
            }

            // The prefab at Fonts/ plus the entry name is loaded, and its tk2dFontData becomes the
            // mesh font.
            textMesh.font = (Resources.Load("Fonts/" + fontCollectionResource[index]) as GameObject).GetComponent<tk2dFontData>();
        }
        else if(lp != null)
        {
            Debug.LogError("Set a font collection for " + lp.languageCode);

        }

        if (lp != null)
        {
            textMesh.LineSpacing = lp.lineSpacing;
            textMesh.Spacing = lp.spacing;
            textMesh.wordWrapWidth = lp.wordWrap;
            // A zero scale keeps the mesh's current scale.
            if (lp.scale != Vector3.zero)
            {
                textMesh.scale = lp.scale;
            }
            if (updateColor)
            {
                textMesh.color = lp.color;
            }
        }

        if (!ignoreKey && keyValue != string.Empty)
        {
            string keyValueLocalized = string.Empty;

            keyValueLocalized = Language.Get(keyValue, sheetName);
            if (keyValueLocalized != string.Empty)
            {
                if (!ignoreToUpper)
                {
                    GetComponent<tk2dTextMesh>().text = keyValueLocalized.ToUpper();
                }
                else
                {
                    GetComponent<tk2dTextMesh>().text = keyValueLocalized;
                }
            }
        }

        // Commit pushes the font, layout and text changes into the tk2d mesh.
        textMesh.Commit();

        if (useGlobalLanguage)
        {
            // Recorded only on the global path, so a later call for the same language returns
            // early.
            lastLanguageSet = Language.CurrentLanguage();
        }
    }
    #endregion
}

/// <summary>
/// Per-language settings set in the inspector. LocalizedText uses the entry whose languageCode
/// matches.
/// </summary>
[System.Serializable]
public class LocalizedProperties
{
    [SerializeField]
    public LanguageCode languageCode;
    [SerializeField]
    public FontCollections fontCollection;
    [SerializeField]
    public Vector2 moveObjectAmount;
    [SerializeField]
    public int wordWrap;
    [SerializeField]
    public Vector3 scale;
    [SerializeField]
    public float spacing;
    [SerializeField]         
    public float lineSpacing;
    [SerializeField]
    public Color color = new Color(1, 1, 1, 1);
}
