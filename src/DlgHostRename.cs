/*
 * Renames the host player. On init it wires the OK button, shows or hides the random-name button
 * according to a district setting, and requests the login logo texture if the logo has none. On OK
 * it strips newlines from the input, checks emptiness, length and bad words, and sends the rename
 * command. That command carries a flag saying whether the name is exactly the last random
 * suggestion. On close it clears the logo and releases the asset with the same callback used to
 * load it.
 */
using System;
using UnityEngine;

public class DlgHostRename : DlgPanel
{
	public UIInput _newName;

	public DlgButton _btnOK;

	public DlgButton _randomName;

	public UITexture _loginLogo;

	/// <summary>
	/// Holds the last generated random name; OnClickOK compares the submitted name against it to
	/// fill the isRandom argument of the rename command.
	/// </summary>
	private string mRandomNameMark;

	public DlgHostRename()
	{
	}

	public override void OnInit()
	{
		SDKMan.GetInstance().LineSequentialEvent("NICKNAME_S", "INFLOW_SEQUENTIAL");
		base.OnInit();
		if (_btnOK != null)
		{
			_btnOK.SetOnClickCallback(new DlgButton.ButtonDelegate(OnClickOK));
		}
		if (_randomName != null)
		{
			if (UEDistrictConf.IsEnableRadomName())
			{
				_randomName.SetOnClickCallback(new DlgButton.ButtonDelegate(OnCommandRandomName));
			}
			else
			{
				_randomName.gameObject.SetActive(false);
			}
		}
		if (null != _loginLogo && null == _loginLogo.mainTexture)
		{
			UEGlobal.GetUIAsset(DlgLogin.LOGIN_TEXTURE_PATH, new Action<string, object>(OnTextureLoaded));
		}
	}

	private void OnTextureLoaded(string texturePath, object texture)
	{
		// A failed load leaves the logo with whatever texture it already had.
		if (texture == null)
		{
			return;
		}
		if (null != _loginLogo)
		{
			_loginLogo.mainTexture = (texture as Texture);
		}
	}

	private void OnCommandRandomName()
	{
		if (_newName != null)
		{
			mRandomNameMark = UIRandomname.GetRandomName();
			_newName.value = mRandomNameMark;
		}
	}

	private void OnClickOK()
	{
		if (_newName != null)
		{
			string newName = UEUITools.RemoveNewLine(_newName.value);
			if (string.IsNullOrEmpty(newName))
			{
				UEGlobal.ShowNotify(UEGlobal.GetString("EMPTY_NAME"), DlgTipMan.MessageType.ERROR, false);
			}
			else if (newName.Length <= 1)
			{
				UEGlobal.ShowNotify(UEGlobal.GetString("TOLITTLE_NAME"), DlgTipMan.MessageType.ERROR, false);
			}
			else if (newName.Length > UEDistrictConf.GetMaxNameLen())
			{
				UEGlobal.ShowNotify(UEGlobal.GetString("TOLONG_NAME"), DlgTipMan.MessageType.ERROR, false);
			}
			else if (UEGlobal.CheckNameBadWords(newName))
			{
				// Editing a random suggestion by even one character makes this comparison fail, so
				// isRandom becomes false.
				bool isRandom = string.Compare(mRandomNameMark, newName) == 0;
				UEC2SCmd.UEGSC2SRename(newName, isRandom);
			}
			else
			{
				UEGlobal.ShowNotify(UEGlobal.GetString("INVALID_NAME"), DlgTipMan.MessageType.ERROR, false);
			}
		}
	}

	public override void OnClose()
	{
		base.OnClose();
		if (null != _loginLogo)
		{
			_loginLogo.mainTexture = null;
			UEUITools.ReleaseAsset(DlgLogin.LOGIN_TEXTURE_PATH, new Action<string, object>(OnTextureLoaded), true);
		}
	}
}
