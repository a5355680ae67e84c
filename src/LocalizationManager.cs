/*
 * Picks a UI language from the device locale and fills the assigned Text fields with matching
 * strings and fonts. Awake must detect the language before building the tables, because
 * InitLocalStrings forces anything other than ru or fr to en. Every later lookup indexes the
 * tables by lang. The public setters write the record and score labels with a count appended.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LocalizationManager : MonoBehaviour
{
    /// <summary>
    /// Key into every string table; after Awake it holds en, ru or fr.
    /// </summary>
    public string lang;

    [Header("Fonts")]
    public Font enFont;
    public Font ruFont;
    public Font frFont;
    [Space]
    [Header("Text Fields")]
    // score
    public List<Text> score;
    Dictionary<string, LocalString> scoreString;

    // record
    public Text record;
    Dictionary<string, LocalString> recordString;

    // new record
    public Text newRecord;
    Dictionary<string, LocalString> newRecordString;

    // continue
    public List<Text> continueQuestion;
    Dictionary<string, LocalString> continueQuestionString;

    void Awake()
    {
        SetLanguage();
        InitLocalStrings();

        SetLocalString(record, recordString);
        SetLocalString(newRecord, newRecordString);
        foreach (var field in continueQuestion)
        {
            SetLocalString(field, continueQuestionString);
        }
        foreach (var field in score)
        {
            SetLocalString(field, scoreString);
        }
    }

    /// <summary>
    /// Re-applies every field using lang as it is now, without the English fallback, so a lang
    /// outside the three keys throws on lookup.
    /// </summary>
    public void UpdateTestLanguage()
    {
        Debug.Log(lang);
        SetLocalString(record, recordString);
        SetLocalString(newRecord, newRecordString);
        foreach (var field in continueQuestion)
        {
            SetLocalString(field, continueQuestionString);
        }
        foreach (var field in score)
        {
            SetLocalString(field, scoreString);
        }
    }

    

    void SetLanguage()
    {
        lang = PreciseLocale.GetLanguage().ToLower();
        // An id such as pt_BR becomes pt-br and replaces the plain language code, though
        // InitLocalStrings then maps it to en.
        string langId = PreciseLocale.GetLanguageID().ToLower().Replace("_", "-");
        if (langId == "pt-br")
            lang = langId;
    }

    public void SetLocalString(Text textField, Dictionary<string, LocalString> localStringByLang)
    {
        // Text is upper-cased. A fontSize of 0 keeps the field's current size, and every entry
        // built here uses 0.
        textField.text = localStringByLang[lang].text.ToUpper();
        textField.font = localStringByLang[lang].font;
        if (localStringByLang[lang].fontSize != 0)  textField.fontSize = localStringByLang[lang].fontSize;
    }

    void InitLocalStrings()
    {
        // Must run after SetLanguage and before any lookup, since only these three keys exist in
        // the tables.
        if (lang != "ru" && lang != "fr")
        {
            lang = "en";
        }

        recordString = new Dictionary<string, LocalString>()
        {
            { "en", new LocalString("Record ", enFont,0) },
            { "ru", new LocalString("Рекорд ", ruFont,0)},
            { "fr", new LocalString("Record ", frFont,0)}
        };

        newRecordString = new Dictionary<string, LocalString>()
        {
            { "en", new LocalString("New record", enFont,0) },
            { "ru", new LocalString("Новый рекорд", ruFont,0)},
            { "fr", new LocalString("Nouveau Record", frFont,0)}
        };

        continueQuestionString = new Dictionary<string, LocalString>()
        {
            { "en", new LocalString("CONTINUE?", enFont,0) },
            { "ru", new LocalString("ПРОДОЛЖИТЬ?", ruFont,0)},
            { "fr", new LocalString("CONTINUER ?", frFont,0)}
        };

        scoreString = new Dictionary<string, LocalString>()
        {
            { "en", new LocalString("Score", enFont,0) },
            { "ru", new LocalString("Очки", ruFont,0)},
            { "fr", new LocalString("Score", frFont,0)}
        };
    }

    public struct LocalString
    {
        public string text;
        public Font font;
        public int fontSize;

        public LocalString(string _text, Font _font, int _fontSize)
        {
            text = _text;
            font = _font;
            fontSize = _fontSize;
        }
    }

    public void SetLevelString(Text textField, int count)
    {
        // The stored label ends in a space, so Record with 25 gives RECORD 25; the whole result is
        // upper-cased.
        textField.text = (recordString[lang].text + string.Empty + count).ToUpper();
        textField.font = recordString[lang].font;
        if (recordString[lang].fontSize != 0) textField.fontSize = recordString[lang].fontSize;
    }

    public void SetScoreString(Text textField, int count)
    {
        // Only the label is upper-cased and a space is added, so Score with 12 gives SCORE 12.
        textField.text = (scoreString[lang].text.ToUpper() + " " + count);
        textField.font = scoreString[lang].font;
        if (scoreString[lang].fontSize != 0) textField.fontSize = scoreString[lang].fontSize;
    }
}
