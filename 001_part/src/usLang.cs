/*
 * Reacts to the country reported by CountryDetection. Players in the US or Canada are put on the
 * "us" language entity and lose DE, EN and FR from the options. Everyone else loses DESTENS.
 */
using UnityEngine;

public class usLang : MonoBehaviour
{

    void OnEnable()
    {
        CountryDetection.countryLoadedEvent  += countryLoaded;
    }

    void OnDisable()
    {
        CountryDetection.countryLoadedEvent  -= countryLoaded;
    }

    void Start()
    {
        // Kept across scene loads so it can still receive the event after the scene changes.
        DontDestroyOnLoad(this);
    }

    public void countryLoaded(string country)
    {
		DebugManager.cBug (this, "countryLoader: "+country);

        if (country == "US" || country == "CA")
        {
            Singleton<langManager>.instance.setLangByEntity("us");
            Singleton<langManager>.instance.insertLanguageOptions[(int)langManager.LANGUAGE.DE].selectableInOptions = false;
            Singleton<langManager>.instance.insertLanguageOptions[(int)langManager.LANGUAGE.EN].selectableInOptions = false;
            Singleton<langManager>.instance.insertLanguageOptions[(int)langManager.LANGUAGE.FR].selectableInOptions = false;                        
        }
        else
        {
            // A player still on "us" outside the US and Canada is moved to "en".
            if (Singleton<langManager>.instance.getLangEntity() == "us")
            {
                Singleton<langManager>.instance.setLangByEntity("en");
            }

            Singleton<langManager>.instance.insertLanguageOptions[(int)langManager.LANGUAGE.DESTENS].selectableInOptions = false;
        }
    }
}
