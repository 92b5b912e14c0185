/*
 * Owns every View beneath this scene root. On validation it collects and hides them during play,
 * hands the string database to every language-context receiver below it and asks each other
 * context receiver to apply its contexts. Callers then switch screens with SetShowingViews or the
 * single-view TransitionIn and TransitionOut, which act only when the view's state calls for a
 * change.
 */
using UnityEngine;
using RenvaTra.Views;
using RenvaTra.Applications;
using RenvaTra.InCommon;
using System;
using System.Collections.Generic;

public class ViewManager : SceneRoot, IApplyContextsReciever
{
	public View[] views;
	public bool enabled = true;
    
	[SerializeField]
	StringDatabase stringDatabase;
	
	protected override void OnValidateSceneRoot(OperationResultHandler resultHandler)
	{
		if( Application.isPlaying )
			InitViews();
		
		AssertNotNull( stringDatabase, "StringDatabase" );
		SetContexts();
		ApplyAllContexts();
	}
	
	protected override void OnDisposeSceneRoot()
	{
	}
	
	public virtual void SetContexts()
	{
		// The true argument includes inactive children, so hidden views still receive the
		// database.
		foreach( MonoBehaviour b in this.GetComponentsInChildren<MonoBehaviour>( true ).FindAll( p=>p is ILanguageContextReciever ) )
		{
			(b as ILanguageContextReciever).SetLanguageDatabase( stringDatabase );
		}
	}
	
	public void ApplyAllContexts()
	{
		// The manager itself is excluded so this call does not recurse into itself.
		foreach( MonoBehaviour c in this.GetComponentsInChildren<MonoBehaviour>( true ).FindAll( p=>p is IApplyContextsReciever && p != this ) )
		{
			(c as IApplyContextsReciever).ApplyAllContexts();
		}
	}
	
	public T GetView<T>() where T:View
	{
		// A match needs both the type test and an exact class name, so a subclass of T is not
		// returned for T.
		return (T)views.Find(p=>p is T && p.GetType().Name == typeof(T).Name );	
	}
	
	[ContextMenu("Set Child Animations, auto:false")]
	void SetChildAnimAutoFalse()
	{
		foreach( Animation a in GetComponentsInChildren<Animation>() )
		{
			a.playAutomatically = false;
		}
	}
	
	[ContextMenu("Spread out Views")]
	void SpreadViews()
	{
		View[] list = GetComponentsInChildren<View>();
		if( list.Length == 0 )
			return;
		View v = list[0];
		if( v == null )
			return;
		// get the width and height
		tk2dCamera cam = v.GetComponent<tk2dCamera>();
		// Views are laid out in a square grid with ceil(sqrt(n)) columns, spaced five native
		// resolutions apart. For example, 5 views give 3 columns, placed at grid cells (0,0),
		// (1,0), (2,0), (0,1) and (1,1).
		int length = Mathf.CeilToInt( Mathf.Sqrt( list.Length ) );
		int x = 0;
		int y = 0;
		for( int i = 0; i < list.Length; i++ )
		{
			Vector3 pos = new Vector3(x*cam.nativeResolutionWidth*5, -y*cam.nativeResolutionHeight*5, 0);
			list[i].transform.position = pos;
			x++;
			if( x >= length )
			{
				x = 0;
				y++;
			}
		}
	}
    
    public void SetShowingViews( params View[] pViewsToShow )
    {
        // Every managed view not listed is sent out, and every listed view is sent in.
        foreach( View v in views )
        {
			if( Array.IndexOf( pViewsToShow, v ) == -1 )
				TransitionOut( v );
			else
				TransitionIn( v );
        }
    }
    
	public void TransitionIn( View v, Action pOnComplete = null )
	{
		// A view already in TRANSITIONING_IN matches neither branch, so it is left alone and
		// pOnComplete is not called.
		if( v.state == View.State.HIDING || v.state == View.State.TRANSITIONING_OUT )
		{
			v.TransitionIn( pOnComplete );
		}
		else if( v.state == View.State.SHOWING )
		{
			if( pOnComplete != null )
				pOnComplete();
		}
	}

    public void TransitionOut( View v, Action pOnComplete = null )
	{
		// Likewise, a view already in TRANSITIONING_OUT is left alone and pOnComplete is not
		// called.
		if( v.state == View.State.SHOWING || v.state == View.State.TRANSITIONING_IN )
		{
			v.TransitionOut( pOnComplete );
		}
		else if( v.state == View.State.HIDING )
		{
			if( pOnComplete != null )
				pOnComplete();
		} 
	}
	
	public bool IsTransitioning()
	{
		for( int i = 0; i < views.Length; i++ )
		{
			View v = views[i];
			if( v.state == View.State.TRANSITIONING_IN || v.state == View.State.TRANSITIONING_OUT )
				return true;
		}
		return false;
	}

    protected void InitViews()
    {
		// Inactive children are included so every view can start hidden.
		views = GetComponentsInChildren<View>( true );
		HashSet<Type> typeSet = new HashSet<Type>();
		
        for (int i = 0; i < views.Length; i++)
        {
			Type type = views[i].GetType();
			if( typeSet.Contains( type ) )
			{
				// A duplicate type is only logged. It is still validated and hidden, and GetView
				// will return only one of them.
				Debug.LogError("Duplicate view types." + type + " " + views[i]);
			}
			else
			{
				typeSet.Add(type);
			}
			views[i].Validate();
            views[i].Hide(); // instantly put the animations in motion so we're ready to open them smoothly
        }
    }

	public void Teardown()
	{
		Destroy( gameObject );
	}
}
