/*
 * Picks a language index and matching font at startup, then serves translated strings from a CSV
 * table by that index. Awake loads the table, sets the static instance and resolves the language,
 * so getStr and the UI components that read localFont depend on it running first. A saved choice
 * wins over the device language, and changing language saves the index and reloads the game scene.
 */
using Ez.Pooly;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class localStr : MonoBehaviour
{
    /// <summary>
    /// Static handle so static code and other components can reach the serialized fonts.
    /// </summary>
    public static localStr instance;
    /// <summary>
    /// One dictionary per language, indexed by languageNum and keyed by string code.
    /// </summary>
    public static List<Dictionary<string, object>> ar_str;
    public static Dictionary<string, Dictionary<string, object>> dic_str;
    public static List<string> ar_lockItem;

    public static SystemLanguage systemLanguage;
    public static int languageNum;

    public Font font_eng, font_global;

    public static Font localFont;
    /// <summary>
    /// Multiplier for line spacing under the global font, e.g. 1.0 becomes 0.64.
    /// </summary>
    public static float lineSpacing_global = 0.64f;

    void Awake()
    {
        instance = GetComponent<localStr>();
        ar_str = CSVReader.Read("localStr");
        dic_str = new Dictionary<string, Dictionary<string, object>>();

        // instance must already be set here, because checkCountryNum reads the fonts through it.
        checkCountryNum();
    }

    public static string getStr(string code)
    {
        if (ar_str[languageNum].ContainsKey(code))
        {
            // The CSV holds line breaks as the literal "/n". An unknown code returns "#none"
            // rather than throwing.
            return ar_str[languageNum][code].ToString().Replace("/n", "\n");
        }
        else
        {
            return "#none";
        }
    }

    public void setLang(int langNum)
    {
        PlayerPrefs.SetInt("lang", langNum);
        // Clearing pooled clones and reloading the scene reruns every Awake, so the saved index
        // and font are applied everywhere.
        Pooly.DespawnAllClones();
        SceneManager.LoadScene("game");
    }

    
    public static void checkCountryNum()
    {
        if (PlayerPrefs.HasKey("lang"))
        {
            languageNum = PlayerPrefs.GetInt("lang", 1);

            // Only index 1 uses the English font.
            if (languageNum == 1)
            {
                localFont = instance.font_eng;
            }
            else
            {
                localFont = instance.font_global;
            }

            return;
        }

        // With nothing saved, the device language is mapped, e.g. Thai gives 11 with the global
        // font, and unlisted languages fall back to 1.
        systemLanguage = Application.systemLanguage;

        switch (systemLanguage)
        {
            case SystemLanguage.Korean:
                languageNum = 0;
                localFont = instance.font_global;
                break;
            case SystemLanguage.English:
                languageNum = 1;
                localFont = instance.font_eng;
                break;
            case SystemLanguage.Spanish:
                languageNum = 2;
                localFont = instance.font_global;
                break;
            case SystemLanguage.French:
                languageNum = 3;
                localFont = instance.font_global;
                break;
            case SystemLanguage.German:
                languageNum = 4;
                localFont = instance.font_global;
                break;
            case SystemLanguage.Japanese:
                languageNum = 5;
                localFont = instance.font_global;
                break;
            case SystemLanguage.ChineseSimplified:
                languageNum = 6;
                localFont = instance.font_global;
                break;
            case SystemLanguage.ChineseTraditional:
                languageNum = 7;
                localFont = instance.font_global;
                break;
            case SystemLanguage.Russian:
                languageNum = 8;
                localFont = instance.font_global;
                break;
            case SystemLanguage.Indonesian:
                languageNum = 9;
                localFont = instance.font_global;
                break;
            case SystemLanguage.Portuguese:
                languageNum = 10;
                localFont = instance.font_global;
                break;
            case SystemLanguage.Thai:
                languageNum = 11;
                localFont = instance.font_global;
                break;
            case SystemLanguage.Vietnamese:
                languageNum = 12;
                localFont = instance.font_global;
                break;
            default:
                languageNum = 1;
                localFont = instance.font_eng;
                break;
        }
    }
}
