/*
 * Plays the intro after the splash. Preload loads the global, GUI and splash modules. Begin
 * requests intro music and sets up the levels, then chains the splash's out-transition into the
 * intro's in-transition, where music is set up and the beat sequence plays with GotoHome as its
 * completion. Any press in Update finishes the sequence early.
 */
using RenvaTra.Applications;
using System.Collections;
using System.Collections.Generic;
using RenvaTra.MultiTouch;
using UnityEngine;

public class StateIntroSequence : StateBase
{
	private ModuleGUI moduleGUI;
	private ModuleSplash moduleSplash;
	private ViewIntroSequence viewIntroSequence;
	private bool goingHome;

	private int introMusic = (int)MusicPlayer.Stem.INTRO;

	public StateIntroSequence() {}

	public override IEnumerable PreloadRoutine ()
	{
		yield return base.PreloadRoutine();
		yield return LoadOrGetModule<ModuleGlobal>("ModuleGlobal",x=>{this.moduleGlobal=x;});
		yield return LoadOrGetModule<ModuleGUI>("ModuleGUI",x=>{this.moduleGUI=x;});
		yield return LoadOrGetModule<ModuleSplash>("ModuleSplash",x=>{this.moduleSplash=x;});
	}

	public override void Begin ()
	{
		base.Begin();
        
		this.session.musicPlayer.AddStemRequest(this, this.introMusic);

		this.moduleGlobal.database.GetFirstAttribute<GameDesign>().SetupLevels();

		this.viewIntroSequence = this.moduleGUI.viewManager.GetView<ViewIntroSequence>();

		ViewSplash splash = this.moduleSplash.viewManager.GetView<ViewSplash>();
		// play a sample from this controller (usually the splash state) since main thread in fullscreen intro might be delayed
		this.viewIntroSequence.introBeatSequence.SampleStart();
		// transition out of the main splash and also into the intro fullscreen sequence
		splash.TransitionOut( () => 
		                     this.viewIntroSequence.TransitionIn( () => 
		                {
			this.SetupMusic();
			this.viewIntroSequence.introBeatSequence.Play( GotoHome );
		} ));
	}

	public override void End()
	{
		base.End();
		this.session.musicPlayer.RemoveStemRequest(this, this.introMusic);
	}

	private void GotoHome()
	{
		// A repeated call is ignored, so only one StateHome is created.
		if( this.goingHome )
		{
			return;
		}

		this.goingHome = true;
		// Home loads the session with the design's levels and places the cursor.
		this.ChangeState(new StateHome(session, this.moduleGlobal.database.GetFirstAttribute<GameDesign>().levels, true, true));
	}

	public override void Update ()
	{
		base.Update();

		// Any touch input or key press skips ahead by finishing the beat sequence.
		if( session.input.AnyWasPressed || Input.anyKeyDown )
		{
			this.viewIntroSequence.introBeatSequence.Finish();
		}
	}
}
