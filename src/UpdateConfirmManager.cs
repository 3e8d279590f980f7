/*
 * Shows a confirm dialog during updates. The panel prefab is loaded through the ResourceManager
 * given to the constructor and instantiated under NormalRoot of the object tagged UIRoot. It is
 * then filled with a title, a message and two buttons. Each public confirm call loads the panel
 * only when none exists, then configures it, so repeated calls reuse one instance until
 * CloseConfirm destroys it. The callback receives _okConfirm or _quitConfirm depending on the
 * button pressed, and CloseConfirm does not call it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UpdateConfirmManager
{
	/// <summary>
	/// These strings are what the callback receives, so callers compare against them to tell the
	/// two buttons apart.
	/// </summary>
	static  public string _okConfirm = "_okConfirm";
	static  public string _quitConfirm = "_quitConfirm";


    private GameObject _confirmPanel;
    private Transform _transform;
	static string _confirmPanelPath = "Assets/_Resource/Panel/UpdateConfirmPanel.prefab";
	LuaFramework.ResourceManager _resManager;

	public UpdateConfirmManager(LuaFramework.ResourceManager resManager)
	{
		_resManager = resManager;
	}

    public void CloseConfirm()
    {
        UnityEngine.Object.DestroyImmediate(_confirmPanel);
    }


    private void LoadConfirmObjects(Action func)
    {
		// Loading is asynchronous, so func runs only inside this callback, after the panel is
		// instantiated and parented.
		_resManager.LoadAsset(_confirmPanelPath,
						(objs) =>
						{
							// A panel from an earlier confirm call that loaded first is replaced.
							if (_confirmPanel != null)
							{
								UnityEngine.Object.DestroyImmediate(_confirmPanel);
							}
							// Only the first loaded asset is used, and it must be a GameObject
							// because its transform is used right after.
							_confirmPanel = UnityEngine.Object.Instantiate(objs[0]) as GameObject;
							GameObject root = GameObject.FindGameObjectWithTag("UIRoot");
							// Requires an object tagged UIRoot with a direct child named
							// NormalRoot; passing false to SetParent keeps the panel's local
							// layout.
							root = root.transform.Find("NormalRoot").gameObject;
                            _transform = _confirmPanel.transform;
                            _transform.SetParent(root.transform, false);

                            if (func != null)
                            {
                                func();
                            }

                        }, null);
    }

	public void NetErrorConfirm(System.Action<string> func, string text)
    {
        if (null == _confirmPanel)
        {
            LoadConfirmObjects(() => 
            {
                NetErrorConfirm_Setting(func, text);
            });
        }
        else
        {
            NetErrorConfirm_Setting(func, text);
        }
    }


    public void DownLoadConfirm(System.Action<string> func, string text)
    {
        if (null == _confirmPanel)
        {
            LoadConfirmObjects(() => 
                {
					DownConfirm_Setting(func, text);
                });
        }
        else
        {
			DownConfirm_Setting(func, text);
        }
    }
    public void UnCompressErrorConfirm(System.Action<string> func, string text)
    {
        if (null == _confirmPanel)
        {
            LoadConfirmObjects(() => 
                {
					UnCompressErrorConfirm_Setting(func, text);
                });
        }
        else
        {
			UnCompressErrorConfirm_Setting(func, text);
        }
    }



    public void NetErrorConfirm_Setting(System.Action<string> func, string text)
    {
        ConfirmSetting("错误提示", func, text);
    }

    public void DownConfirm_Setting(System.Action<string> func, string text)
    {
        ConfirmSetting("更新提示", func, text);
    }

    public void UnCompressErrorConfirm_Setting(System.Action<string> func, string text)
    {
        ConfirmSetting("错误提示", func, text);
    }


    /// <summary>
    /// Requires a loaded panel, since it reads _transform, with children named biaoti, Text, OK and
    /// Quit.
    /// </summary>
    public void ConfirmSetting(string title, Action<string> func, string text)
    {
        Text s;
        s = _transform.Find("biaoti").GetComponent<Text>();
        s.text = title;
        s = _transform.Find("Text").GetComponent<Text>();
        s.text = text;

        Button yes = _transform.Find("OK").GetComponent<Button>();
        // Clearing listeners first matters because the panel is reused: without it each call would
        // add another handler, and one click would invoke every earlier callback.
        yes.onClick.RemoveAllListeners();
        yes.onClick.AddListener(() =>
        {
            if (func != null)
            {
                func(_okConfirm);
            }
        }
        );

        Button quit = _transform.Find("Quit").GetComponent<Button>();
        quit.onClick.RemoveAllListeners();
        quit.onClick.AddListener(() =>
        {
            if (func != null)
            {
                func(_quitConfirm);
            }
        }
        );
    }
}
