/*
 * On each frame the left mouse button goes down, it passes the EventSystem's currently selected
 * object to the callbacks added through RegisterClickEvent and removed through
 * UnregisterClickEvent.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class UIClick : MonoBehaviour
{
    private Action<GameObject> OnClickEvent;
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // This is the selected object, not a raycast hit. It can be null: the log is then
            // skipped, but listeners are still called with null.
            GameObject clickedGameObject = EventSystem.current.currentSelectedGameObject;
            if(clickedGameObject != null)
            {
                Debug.Log(string.Format("UIClick.cs: click {0}", clickedGameObject.name));
            }
            if (OnClickEvent != null)
            {
                OnClickEvent(clickedGameObject);
            }
        }
    }

    public void RegisterClickEvent(Action<GameObject> onClick)
    {
        this.OnClickEvent += onClick;
    }

    public void UnregisterClickEvent(Action<GameObject> onClick)
    {
        this.OnClickEvent -= onClick;
    }
}
