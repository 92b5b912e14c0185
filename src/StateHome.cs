/*
 * Main menu state. Preload ensures the game scene and module exist. Begin requests menu music,
 * turns off the game cameras, shows the home views and wires the buttons; End withdraws the music
 * request. Opening an external link pauses music and starts a one-update countdown that Update
 * uses to resume it. Escape or the quit button quits the application.
 */
using RenvaTra.Applications;
using System.Collections;
using System.Collections.Generic;
using RenvaTra.MultiTouch;
using UnityEngine;

public class StateHome : StateGUIBase
{
	private const bool I_TUNES = false;

	private ViewWallpaper viewWallpaper;
	private ViewHome viewHome;
	private ViewPermanentForeground viewPermanentForeground;
	private ModuleSplash moduleSplash;
	private ModuleGame moduleGame;
	private int resumeMusicInUpdates;
    private bool setCursor;

	private int menuMusic = (int)MusicPlayer.Stem.HOME_MENU;

	/// <summary>
	/// When load is true the session performs its initial load with the given levels. The swag
	/// store path passes null levels and leaves load false.
	/// </summary>
	public StateHome(ApplicationSession session, List<GameDesign.LevelOrderObject> levels, bool load = false, bool setCursor = false)
	{
		if( load )
		{
			session.InitialLoad(levels);
		}
        this.setCursor = setCursor;
	}

	public override IEnumerable PreloadRoutine ()
	{
		yield return base.PreloadRoutine();
        
		yield return LoadOrGetScene<GameRoot>("SceneGame",true,x=>{});
		yield return LoadOrGetModule<ModuleGame>("ModuleGame",x=>{this.moduleGame=x;});
	}

	public override void Begin ()
	{
		base.Begin();

		this.session.musicPlayer.SetNextMusicMenu();
		this.session.musicPlayer.PlayIfNew();

		this.session.musicPlayer.AddStemRequest(this, this.menuMusic);
		
		this.moduleGame.gameRoot.DeactivateCameras();

		this.viewWallpaper = this.moduleGUI.viewManager.GetView<ViewWallpaper>();
		this.viewHome = this.moduleGUI.viewManager.GetView<ViewHome>();
		this.viewPermanentForeground = this.moduleGUI.viewManager.GetView<ViewPermanentForeground>();
        
		this.moduleGUI.viewManager.SetShowingViews(this.viewHome,this.viewWallpaper,this.viewPermanentForeground, this.moduleGUI.viewManager.GetView<ViewPointer>());

		// The new-video badge shows while the last seen index is below the fetched one.
		this.viewHome.groupNewVideo.SetActive(this.session.lastSeenMaxIndex < this.session.settingsFetcher.watchMaxDieIndex);

		this.viewHome.buttonQuit.onReleaseInside = QuitGame;

		this.viewHome.buttonLevelSelect.onReleaseInside = GotoLevelSelect;
		this.viewHome.buttonSwagStore.onReleaseInside = finger => {
			// Leaving the swag store returns to a new home state that does not load again.
			ChangeState(new StateSwagStore(new StateHome(this.session, null), icon: StateSwagStore.Icon.NEXT));
		};

		ManageURLButtons();

		// Counts of 10000 and up show as >9999. For example, 250 shows as x250.
		if ( this.session.TotalDeaths >= 10000)
		{
			this.viewHome.textDeathCounter.text = ">9999";
		}else{
			this.viewHome.textDeathCounter.text = "x"+this.session.TotalDeaths.ToString();
		}

        if (this.setCursor)
        {
            // Places the cursor at the start marker's offset from the home view, measured from the
            // screen centre.
            ControllerEmulatedFingerSession.SetPosition(viewHome.cursorStartLocation.position - viewHome.transform.position + new Vector3(0.5f*Screen.width, 0.5f*Screen.height, 0));
        }
	}

	private void ManageURLButtons()
	{
		// Before settings are fetched both link buttons stay hidden. Afterwards only the watch
		// button shows, and the music button's handler does nothing.
		if (this.session.settingsFetcher.hasFetched)
		{
			viewHome.buttonBuyMusic.gameObject.SetActive(false);
			viewHome.buttonWatchMax.gameObject.SetActive(true);
			
			viewHome.buttonBuyMusic.onReleaseInside = finger =>
			{
			};
			
			viewHome.buttonWatchMax.onReleaseInside = GotoWatchMax;
			viewHome.watchMaxImages.SetImage(this.session.settingsFetcher.watchMaxDieIndex);
		}
		else
		{
			viewHome.buttonBuyMusic.gameObject.SetActive(false);
			viewHome.buttonWatchMax.gameObject.SetActive(false);
		}
	}

	public override void End() {
		base.End();
		this.session.musicPlayer.RemoveStemRequest(this, this.menuMusic);
	}

	private void GotoMusicStore(FingerSession finger)
	{
		// Music resumes on the next Update, when the countdown reaches zero.
		this.resumeMusicInUpdates = 1;
		this.session.musicPlayer.Pause();
		Application.OpenURL(this.session.settingsFetcher.musicStoreURL);
	}

	private void GotoWatchMax(FingerSession finger)
	{
		// Saving the seen index clears the new-video badge on later visits.
		this.session.lastSeenMaxIndex = this.session.settingsFetcher.watchMaxDieIndex;
        this.session.SaveLastSeenIndex();
		this.resumeMusicInUpdates = 1;
        this.session.musicPlayer.Pause();
		Application.OpenURL(this.session.settingsFetcher.watchMaxDieURL);
	}

	private void GotoLevelSelect(FingerSession finger)
	{
		ChangeState( new StateLevelSelect() );
	}

	public override void Update ()
	{
		base.Update();

		if( this.resumeMusicInUpdates > 0 )
		{
			this.resumeMusicInUpdates --;
			if( this.resumeMusicInUpdates == 0 )
			{
				this.session.musicPlayer.Play();
			}
		}

		if( Input.GetKey(KeyCode.Escape) ){
			QuitGame();
		}
	}

	private void QuitGame(FingerSession finger = null)
	{
		Application.Quit();
	}
}
