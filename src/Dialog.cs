using System;
using UnityEngine;

/// <summary>
/// A dialog opened by name through UIManager.OpenDialog. It keeps the callbacks; yes and no answer
/// and close it, and closing tells the manager through the close callback.
/// </summary>
public class Dialog : MonoBehaviour
{
    public enum DialogType
    {
        SUGGEST
    }

    /// <summary>
    /// Back closes a SUGGEST dialog.
    /// </summary>
    public DialogType dialogType = DialogType.SUGGEST;

    private Action<Dialog> close;
    private Action<object> yes;
    private Action<object> no;

    public virtual void OpenDialog(Action<Dialog> Close, Action<object> Yes, Action<object> No, params object[] objects)
    {
        NGUITools.SetActive(gameObject, true);
        close = Close;
        yes = Yes;
        no = No;
    }

    public virtual void ClickYes()
    {
        Action<object> answer = yes;
        CloseDialog();
        if (answer != null)
        {
            answer(0);
        }
    }

    public virtual void ClickNo()
    {
        Action<object> answer = no;
        CloseDialog();
        if (answer != null)
        {
            answer(0);
        }
    }

    public virtual void CloseDialog()
    {
        if (close != null)
        {
            close(this);
        }
        NGUITools.SetActive(gameObject, false);
    }
}
