/// <summary>
/// Keeps the current language: switching it loads that language's table and then tells every
/// label through OnLocalize.
/// </summary>
public class LocalizationManager
{
    public delegate void GameVoidDelegate();

    public static GameVoidDelegate OnLocalize;

    public static void SetLanguage(string language)
    {
        Localization.Load(language);
        if (OnLocalize != null)
        {
            OnLocalize();
        }
    }
}
