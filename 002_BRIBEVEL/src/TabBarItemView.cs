/*
 * Tab button view: Setup stores the callback, sets the label and wires the button so that each
 * click invokes the stored callback.
 */
using System;
using UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TabBarItemView : MonoBehaviour
{
    [SerializeField]
    protected Text labelName;

    [SerializeField]
    private Button buttonClick;

    private Action _callback;

    protected void Setup(string name, Action callback)
    {
        _callback = callback;
        labelName.text = name;
        buttonClick.onClick.AddListener(OnItemClick);
    }

    private void OnItemClick()
    {
        _callback();
    }
}
