using UnityEngine;

/// <summary>
/// Base class of the NGUI event handlers that are not singletons, the twin of
/// EventManagerSingleTone. ClickEventReceiver sends these messages with the touched object; the
/// callbacks do nothing unless a subclass overrides them.
/// </summary>
public class EventManager : MonoBehaviour
{
    public virtual void OnCreate(GameObject gui) 
    {
    }


    //GUI_CALLBACK
    public virtual void OnClick(GameObject gui) 
    {
    }


    //GUI_CALLBACK
    public virtual void OnPress(GameObject gui) 
    {
    }


    //GUI_CALLBACK
    public virtual void OnRelease(GameObject gui) 
    {
    }


    //GUI_CALLBACK
    public virtual void OnActivate(GameObject gui) 
    {
    }


}
