/*
 * Forwards input callbacks on this object to a receiver as OnClick, OnPress or OnRelease messages
 * carrying this object. Without an assigned receiver, Start polls for an object named "GUI@" plus
 * RootName until found, then sends OnCreate once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Parse;

public class ClickEventReceiver : MonoBehaviour
{
	public GameObject						Reciver;
	private	string							RootName		= "";
	
	
	void _SendMessage(string messageName)
	{
		if(Reciver == null)
		{
			Debug.LogWarning("Not Find Reciver:" + this.gameObject.name);
			return;
		}
		
		Reciver.SendMessage(messageName, this.gameObject);
	}
	
	void Awake()
	{
	}
	
	IEnumerator Start()
	{
		if(Reciver == null)
		{
			while(true)
			{
				Reciver = GameObject.Find("GUI@"+RootName);
				if(Reciver != null)
					break;
				
				yield return new WaitForSeconds(Util.yieldTime);
			}
		}
		
		_SendMessage("OnCreate");
	}
	
	// 터치했을 때.
	void OnClick()
	{
		_SendMessage("OnClick");
	}
	
	// 눌렀을 때 혹은 땠을 때.
	void OnPress(bool isPressed) 
	{
		// While disabled, press and release are dropped, though OnClick still forwards.
		if(!enabled)
			return;
		
		if (isPressed)
			_SendMessage("OnPress");
		else
			_SendMessage("OnRelease");
	}
	
	void OnActivate()
	{
	}
}
