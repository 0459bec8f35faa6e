/*
 * Generic singleton base class whose virtual GUI callbacks each receive the GameObject involved
 * and do nothing by default, so a subclass overrides only the events it handles.
 */
using UnityEngine;
using UnityEngine.UI;
using SA.Common.Pattern;
 using BestHTTP;

public class EventManagerSingleTone<T> : MonoSingleton<T> where T : MonoSingleton<T>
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
