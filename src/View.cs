/*
 * Base for a screen that is shown and hidden through two sequence players, with visibility tied to
 * its Camera. Show and Hide snap the sequences to their end states. TransitionIn and TransitionOut
 * play them and update state when they finish. Visibility and input are driven by enabling the
 * camera, the GameObject and the tk2dUICamera. While the view is not hiding, OnPreRender can fill
 * the screen with bgColor, and Update forwards to UpdateView.
 */
using RenvaTra.ProgrammableValidation;
using UnityEngine;
using RenvaTra.InCommon;
using System;

public abstract class View : PVMonoBehaviour
{
	/// <summary>
	/// Set only by the show, hide and transition methods. HIDING is the resting hidden state.
	/// </summary>
	[HideInInspector]
	public State state;

	public Sequences.SequencePlayer sequenceIn;
	public Sequences.SequencePlayer sequenceOut;

	public enum State
	{
		TRANSITIONING_IN,
		TRANSITIONING_OUT,
		SHOWING,
		HIDING
	}

	tk2dUICamera _cameraInstance;
	bool inited = false;

	protected override void OnValidation(OperationResultHandler pResultHandler)
	{
		// Validation finds both sequence players under the _Sequences child and limits the camera
		// to the GUI layer before the subclass validates itself.
		sequenceIn = GetElement<Sequences.SequencePlayer>("/_Sequences/SequenceIn");
		sequenceOut = GetElement<Sequences.SequencePlayer>("/_Sequences/SequenceOut");
		GetComponent<Camera>().cullingMask = 1 << LayerMask.NameToLayer("GUI");
		OnValidateView( pResultHandler );
	}

	protected abstract void OnValidateView(OperationResultHandler pResultHandler);

	void Init()
	{
		inited = true;
	}

	public tk2dUICamera uiCamera
	{
		get
		{
			if( _cameraInstance == null )
			{
				_cameraInstance = GetComponent<tk2dUICamera>();
			}
			return _cameraInstance;
		}
	}
	
	RenvaTra.ChainReactions.ChainReaction _chainReaction = new RenvaTra.ChainReactions.ChainReaction();

    protected abstract void OnViewEnabled();
    protected abstract void OnViewDisabled();
	
	public string viewName
	{
		get { return GetType().Name; }
	}

	Animation[] _transitionAnimationComponents = new Animation[0];

	public bool hasTransitionAnimations
	{
		get
		{
			return _transitionAnimationComponents != null && _transitionAnimationComponents.Length > 0;
		}
	}

	/// <summary>
	/// The camera's enabled flag is the source of truth. Setting it to a new value toggles the
	/// GameObject and the camera together, then calls OnViewEnabled or OnViewDisabled, so those
	/// hooks fire only on a real change.
	/// </summary>
	bool visible
	{
		get
		{
			return GetComponent<Camera>().enabled;
		}
		
		set
		{
			bool prev = GetComponent<Camera>().enabled;
			if( value != prev )
			{
				gameObject.SetActive( value );
				GetComponent<Camera>().enabled = value;
				if( value )
				{
					OnViewEnabled();
				}
				else
				{
					OnViewDisabled();
				}
			}
		}
	}
	
	/// <summary>
	/// This is false when there is no tk2dUICamera, and setting it then has no effect.
	/// </summary>
	bool inputEnabled
	{
		get
		{
			return uiCamera != null && uiCamera.enabled;
		}
		
		set
		{
			if( uiCamera != null )
			{
				uiCamera.enabled = value;
			}
		}
	}
    
    [SerializeField]
	Color bgColor = new Color(0.0f,0.0f,0.0f,0.0f);
    
	public void Hide()
	{
        if (!inited)
			Init();
		state = State.HIDING;
		// The in-sequence is parked at its start and the out-sequence at its end, so a later
		// TransitionIn or TransitionOut begins from a consistent pose.
		sequenceIn.SampleStart();
		sequenceOut.SampleEnd();
		
		inputEnabled = false;
		visible = false;
    }
    
	public virtual void TransitionOut(Action pOnComplete = null)
	{
		// The view is made visible first so the GameObject is active while the out-sequence plays.
		// It is hidden only in the completion callback, after pOnComplete runs.
		visible = true;
		
		if( !inited )
			Init();
		
		inputEnabled = false;
		state = State.TRANSITIONING_OUT;
		
		// The in-sequence is stopped first so the two sequences do not fight over the same
		// objects.
		sequenceIn.Stop();
		sequenceOut.Play(()=>
		{
			state = State.HIDING;
			if( pOnComplete != null )
				pOnComplete();
			visible = false;
		});
	}
	
	
	public void Show( )
	{
		visible = true;
		
		if( !inited )
			Init();
		
		state = State.SHOWING;
		sequenceOut.SampleStart();
		sequenceIn.SampleEnd();
		
		inputEnabled = true;
    }
	
	public virtual void TransitionIn(Action pOnComplete = null)
	{
		visible = true;
		
		if( !inited )
			Init();
		
		state = State.TRANSITIONING_IN;
		// Input is enabled at the start of the transition in, not when it completes.
		inputEnabled = true;
		sequenceOut.Stop();
		sequenceIn.Play(()=>
		{
			state = State.SHOWING;
			if( pOnComplete != null )
				pOnComplete();
		});
	}
	
	protected virtual void UpdateView()
	{
		
	}
	
	internal void Update()
	{
		// The chain reaction updates in every state, while UpdateView is skipped while hiding.
		_chainReaction.Update();
		if( state != State.HIDING )
		{
			UpdateView();
		}
	}

	#region Quad drawing
	public Color background
	{
		get
		{
			return bgColor;
		}
		set
		{
			bgColor = value;
		}
	}
	
	Material lineMaterial;
	
	void OnPreRender()
	{
		// A fully transparent bgColor skips the pass. The quad extends 10 pixels past each screen
		// edge in pixel space. For example, an 800×600 screen gets a rectangle from (-10,-10) to
		// (810,610).
		if( state != State.HIDING && bgColor.a > 0 )
		{
			CreateLineMaterial();
			// set the current material
			lineMaterial.SetPass( 0 );
			GL.PushMatrix();
			GL.LoadPixelMatrix();
			GL.Begin( GL.QUADS );
            DrawQuad(new Rect(-10, -10, Screen.width + 20, Screen.height + 20 ), bgColor );
			GL.End();
			GL.PopMatrix();
		}
	}
	
	public void DrawQuad( Rect pQuad, Color pColor)
	{
        GL.Color(pColor);
        GL.Vertex3( pQuad.xMin, pQuad.yMin, 0 );
        GL.Vertex3( pQuad.xMax, pQuad.yMin, 0 );
        GL.Vertex3( pQuad.xMax, pQuad.yMax, 0 );
        GL.Vertex3( pQuad.xMin, pQuad.yMax, 0 );
		
	}
	#endregion
	
	public bool isBusy
	{
		get
		{
			return state == State.TRANSITIONING_IN || state == State.TRANSITIONING_OUT;
		}
	}
	
	void CreateLineMaterial()
	{
		// The material is built once and reused. HideAndDontSave keeps it and its shader out of
		// the scene and out of saved assets.
		if( !lineMaterial )
		{
			lineMaterial = new Material( 
		            "Shader \"Lines/Colored Blended\" {" +
		            "SubShader { Pass { " +
		            "    Blend SrcAlpha OneMinusSrcAlpha " +
		            "   ZWrite Off  Cull Off  Fog { Mode Off } " +
		            "    BindChannels {" +
		            "      Bind \"vertex\", vertex Bind \"color\", color }" +
		            "} } }" );
			lineMaterial.hideFlags = HideFlags.HideAndDontSave;
			lineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
		}
	}
}
