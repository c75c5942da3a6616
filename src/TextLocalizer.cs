/*
 * At Start, sets the attached Text's font, string and size from the Japanese or the Simplified
 * Chinese fields, chosen by system language. Any other language keeps the Text as authored. The
 * setters change the shown string later without touching the font or size.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 言語に応じた、FontとTextを表示。
/// </summary>
public class TextLocalizer : MonoBehaviour
{
    [Multiline]
    public string japaneseText;
    public int japaneseFontSize;
    public Font japaneseFont;

    [Multiline]
    public string chineseText;
    public int chineseFontSize;
    public Font chineseFont;

    // Use this for initialization
    void Start()
    {
        var text = GetComponent<Text>();
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            text.font = this.japaneseFont;
            text.text = this.japaneseText;
            // A size of 0 means the Text keeps its own font size.
            if(this.japaneseFontSize != 0) {
                text.fontSize = this.japaneseFontSize;
            }
        }
        else if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            text.font = this.chineseFont;
            text.text = this.chineseText;
            if(this.chineseFontSize != 0) {
                text.fontSize = this.chineseFontSize;
            }
        }
    }

    /// <summary>
    /// Only changes the shown text and leaves japaneseText as it is, so Start would show the stored
    /// value again.
    /// </summary>
    public void SetJapaneseText(string text) {
        GetComponent<Text>().text = text;
    }
    public void SetJapaneseString(string value) {
        this.japaneseText = value;
        GetComponent<Text>().text = this.japaneseText;
    }
    public void SetChineseString(string value) {
        this.chineseText = value;
        GetComponent<Text>().text = this.chineseText;
    }
}
