/*
 * Binds the home menu's buttons, death-counter label, video images and cursor start point from
 * named children during validation; its enable and disable hooks do nothing.
 */
using UnityEngine;

public class ViewHome : View
{
		public DefaultButton buttonQuit;
    public DefaultButton buttonSwagStore;
		public DefaultButton buttonLevelSelect;
		public DefaultButton buttonBuyMusic;
	public DefaultButton buttonWatchMax;
		public tk2dTextMesh textDeathCounter;
		public RendererRadioList watchMaxImages;
	public GameObject groupNewVideo;
	public Transform cursorStartLocation;

		protected override void OnValidateView (RenvaTra.InCommon.OperationResultHandler pResultHandler)
		{
		cursorStartLocation = GetElement <Transform> ("*/CursorStartLocation");
				buttonQuit = GetElement<DefaultButton> ("*/ButtonQuit");
				buttonLevelSelect = GetElement<DefaultButton> ("*/ButtonLevelSelect");
				buttonBuyMusic = GetElement<DefaultButton> ("*/ButtonBuyMusic");
		buttonWatchMax= GetElement<DefaultButton>("*/ButtonWatchMax");
				watchMaxImages= GetElement<RendererRadioList>("*/WatchMaxImages");
		textDeathCounter = GetElement<tk2dTextMesh> ("*/TextDeathCounter");
				// The new-video group is stored as a GameObject only when its transform is found,
				// so a missing child leaves groupNewVideo as it was.
				Transform groupNewVideoTransform = GetElement <Transform> ("*/GroupNewVideo");
				if (groupNewVideoTransform != null) {
						groupNewVideo = groupNewVideoTransform.gameObject;
				}
		}

		protected override void OnViewEnabled ()
		{
		}

		protected override void OnViewDisabled ()
		{
		}
	
}
