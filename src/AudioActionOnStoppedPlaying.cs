/*
 * Once per LateUpdate, while the application has focus and the sibling AudioSource has stopped,
 * runs the optional callback and then removes this component.
 */
using System;
using UnityEngine;

public class AudioActionOnStoppedPlaying : MonoBehaviour
{
	public Action CallbackOnStoppedPlaying;

	private bool hasFocus = false;
	
	private void LateUpdate()
	{
		if (hasFocus && GetComponent<AudioSource>() != null && !GetComponent<AudioSource>().isPlaying)
		{
			if(CallbackOnStoppedPlaying != null)
			{
				CallbackOnStoppedPlaying();
			}
			Destroy(this);
		}
	}

	void OnApplicationFocus(bool focus)
	{
		this.hasFocus = focus;
	}
}
