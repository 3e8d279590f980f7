/*
 * Keeps a UI Text showing the localized string for KeyString, and refreshes it whenever
 * LocalizationManager raises OnLocalize.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizatioLanguage : MonoBehaviour {

    public string KeyString;
    Text text;

    void Awake()
    {
       text= this.GetComponent<Text>();
    }
	void Start () {
        // Subscribe first, then apply once, so the text is correct before any language change.
        LocalizationManager.OnLocalize += OnLocalize;
        OnLocalize();  
	}

    private void OnDestroy()
    {
        if (LocalizationManager.OnLocalize != null){
            LocalizationManager.OnLocalize -= OnLocalize;

        }
    }

    //当语言改变的时候触发
    public void OnLocalize()
    {
        text.text = Localization.Get(KeyString);

    }
}
