using System;
using UnityEngine;
using UnityEngine.UI;

public class UpdateConfirmManager
{
	/// <summary>
	/// Passed to the callback to report which button was pressed.
	/// </summary>
	static  public string _okConfirm = "_okConfirm";
	static  public string _quitConfirm = "_quitConfirm";


    private GameObject _confirmGamejj;
    private Transform _tranform;
	static string _confrimPanelPaths = "Assets/_Resource/Panel/UpdateConfirmPanel.prefab";
	LuaFramework.ResourceManager _resMager;

	public UpdateConfirmManager(LuaFramework.ResourceManager resMager)
	{
		_resMager = resMager;
	}

    /// <summary>
    /// After DestroyImmediate the field compares equal to null, so the next confirm call reloads
    /// the prefab.
    /// </summary>
    public void CloseConfirm()
    {
        UnityEngine.Object.DestroyImmediate(_confirmGamejj);
    }


    /// <summary>
    /// Expects a UIRoot-tagged object with a NormalRoot child. func runs only after the
    /// asynchronous load has attached the panel.
    /// </summary>
    private void LoadConfirmObjects(Action func)
    {
		_resMager.LoadAsset(_confrimPanelPaths,
						(_objj) =>
						{
							// A panel from an earlier confirm call that loaded first is replaced.
							if (_confirmGamejj != null)
							{
								UnityEngine.Object.DestroyImmediate(_confirmGamejj);
							}
							_confirmGamejj = UnityEngine.Object.Instantiate(_objj[0]) as GameObject;
							GameObject objj = GameObject.FindGameObjectWithTag("UIRoot");
							objj = objj.transform.Find("NormalRoot").gameObject;
                            _tranform = _confirmGamejj.transform;
                            _tranform.SetParent(objj.transform, false);

                            if (func != null)
                            {
                                func();
                            }

                        }, null);
    }

	public void NetErrorConfirm(System.Action<string> func, string text)
    {
        if (null == _confirmGamejj)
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


    public void DowdLoadConfirm(System.Action<string> func, string text)
    {
        if (null == _confirmGamejj)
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
        if (null == _confirmGamejj)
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
    /// The prefab must contain children biaoti, Text, OK and Quit. Listeners are cleared first so a
    /// reused panel never fires an earlier callback.
    /// </summary>
    public void ConfirmSetting(string ti, Action<string> func, string text)
    {
        Text s;
        s = _tranform.Find("biaoti").GetComponent<Text>();
        s.text = ti;
        s = _tranform.Find("Text").GetComponent<Text>();
        s.text = text;

        Button yes = _tranform.Find("OK").GetComponent<Button>();
        yes.onClick.RemoveAllListeners();
        yes.onClick.AddListener(() =>
        {
            if (func != null)
            {
                func(_okConfirm);
            }
        }
        );

        Button qui = _tranform.Find("Quit").GetComponent<Button>();
        qui.onClick.RemoveAllListeners();
        qui.onClick.AddListener(() =>
        {
            if (func != null)
            {
                func(_quitConfirm);
            }
        }
        );
    }
}
