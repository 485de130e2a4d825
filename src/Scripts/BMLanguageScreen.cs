/*
 * Stores the chosen language and rebuilds the text pack from the bundled resource unless texts are
 * read from a URL. It then resets achievement translations and returns to the settings screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GalleNo.FoodTruck
{
public class BMLanguageScreen : UIScreen
{
    public UIScreen settingsScreen;

	void Start ()
    {
        onEnable();
	}
	
	public override void onEnable()
    {
        base.onEnable();

        if (parentScreen == null)
        {
            parentScreen = UIScreen.currentScreen;
        }

        UIScreen.currentScreen = this;
    }
    
    public void SelectLanguage(int id)
    {
        BMUserCareer.languageId = id;

		if(!BMUserCareer.readFromURL)
		{
			TextAsset data = Resources.Load("sm_gameTexts") as TextAsset;
			BMLanguagePack.Create(new System.IO.MemoryStream(data.bytes), BMUserCareer.languageId);
		}
        
		Achievements.ResetTranslation();
		BackAction();
    }

    public void Update ()
    {
        // The IsEnable check stops Escape from acting while this screen is not enabled.
        if (Input.GetKeyDown(KeyCode.Escape) && IsEnable())
            BackAction();
    }

    public void BackAction()
    {
        SoundsManager.PlaySound(global::SoundsName.menu1);
        HideScreen();
        settingsScreen.ShowScreen();
        settingsScreen.EnableScreen();
    }
}
}
