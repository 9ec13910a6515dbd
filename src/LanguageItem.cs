/*
 * Shows one language row with its own name and English name, both looked up from the code given to
 * InitialData, and switches to that stored code when SwitchLanguage runs.
 */
using UnityEngine;

public class LanguageItem : MonoBehaviour {
	public UILabel name;
    public UILabel englishName;
    
    private string lang;

    public void InitialData(string lang)
    {
        string languageName = LanguageWin.CodeToName(LocalizationSettings.GetLanguageEnum(lang));
        
        name.text = languageName;
        englishName.text = Language.CodeToEnglishName(LocalizationSettings.GetLanguageEnum(lang));
        
        this.lang = lang;
    }

    public void SwitchLanguage()
    {
     	Debug.Log("Switch");   
        Language.SwitchLanguage(lang);
    }
}
