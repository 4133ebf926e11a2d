using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dorvotra.UI;

/// <summary>
/// Hands button events to the registered screens and named messages to the registered listeners.
/// </summary>
public class UIEventHandler : SingletonUnity<UIEventHandler>
{
    public delegate void ActionHandler(UIEventType eventType, UIEvent uiEvent, string eventValue);

    public delegate void MessageHandler(string messageType, params object[] objects);

    private List<ActionHandler> actions = new List<ActionHandler>();

    private List<MessageHandler> messages = new List<MessageHandler>();

    #region public methods

    /// <summary>
    /// A handler already registered is not added twice.
    /// </summary>
    public void RegisterAction(ActionHandler action)
    {
        if (!actions.Contains(action))
        {
            actions.Add(action);
        }
    }

    public void UnRegisterAction(ActionHandler action)
    {
        actions.Remove(action);
    }

    public void RegisterMessage(MessageHandler message)
    {
        if (!messages.Contains(message))
        {
            messages.Add(message);
        }
    }

    public void UnRegisterMessage(MessageHandler message)
    {
        messages.Remove(message);
    }

    /// <summary>
    /// A handler that registers while the event is handed out does not get it; one that is
    /// removed meanwhile is skipped.
    /// </summary>
    public void Send(UIEventType eventType, UIEvent uiEvent, string eventValue)
    {
        foreach (ActionHandler action in actions.ToArray())
        {
            if (actions.Contains(action))
            {
                action(eventType, uiEvent, eventValue);
            }
        }
    }

    public void Send(string messageType, params object[] objects)
    {
        foreach (MessageHandler message in messages.ToArray())
        {
            if (messages.Contains(message))
            {
                message(messageType, objects);
            }
        }
    }

    /// <summary>
    /// Runs the action after the given seconds of game time.
    /// </summary>
    public void DelayHandle(Action action, float time)
    {
        StartCoroutine(Delay(action, time));
    }

    #endregion

    private IEnumerator Delay(Action action, float time)
    {
        yield return new WaitForSeconds(time);
        action();
    }
}
