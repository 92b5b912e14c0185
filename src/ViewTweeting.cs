using UnityEngine;
using RenvaTra.MultiTouch;
using RenvaTra.Views;
using RenvaTra.Globalization;

/// <summary>
/// The compose screen: the post that the mode asks for, the player's recent posts, and either the
/// post and change-user buttons or, when logged out, the login button.
/// </summary>
public class ViewTweeting : View, ILanguageContextReciever
{
	#region Types
	/// <summary>
	/// What the post is for: a life, a finished level, or saving the bird.
	/// </summary>
	public enum Mode
	{
		LIFE,
		LEVEL,
		SAVE_BIRD
	}
	#endregion

	#region Data (Consider as serialized)
	public string lifeTweetKey;
	public string levelTweetKey;
	public string savedBirdTweetKey;
	#endregion

	#region Data (Consider as public)
	public InputListener buttonBack;
	public InputListener buttonTweet;
	public InputListener buttonChangeUser;
	public InputListener buttonLogin;
	public tk2dTextMesh textTweet;
	public tk2dTextMesh textPosts;

	/// <summary>
	/// The text that a post sends, set by Setup.
	/// </summary>
	[HideInInspector]
	public string currentTweet;
	#endregion

	#region Data (Consider as private)
	StringDatabase stringDatabase;
	#endregion

	protected override void OnValidateView(RenvaTra.InCommon.OperationResultHandler pResultHandler)
	{
		buttonBack = GetElement<InputListener>("*/ButtonBack");
		buttonTweet = GetElement<InputListener>("*/ButtonTweet");
		buttonChangeUser = GetElement<InputListener>("*/ButtonChangeUser");
		buttonLogin = GetElement<InputListener>("*/ButtonLogin");
		textTweet = GetElement<tk2dTextMesh>("*/TextTweet");
		textPosts = GetElement<tk2dTextMesh>("*/TextPosts");
	}

	protected override void OnViewEnabled()
	{
	}

	protected override void OnViewDisabled()
	{
	}

	#region Public methods
	/// <summary>
	/// Shows the post for mode and the recent posts, and the buttons that fit the login state.
	/// </summary>
	public void Setup(bool canTweet, string[] posts, Mode mode)
	{
		switch (mode)
		{
			case Mode.LIFE:
				currentTweet = KeyToString(lifeTweetKey);
				break;
			case Mode.LEVEL:
				currentTweet = KeyToString(levelTweetKey);
				break;
			case Mode.SAVE_BIRD:
				currentTweet = KeyToString(savedBirdTweetKey);
				break;
		}

		textTweet.text = currentTweet;
		textPosts.text = string.Join("\n", posts);

		buttonTweet.gameObject.SetActive(canTweet);
		buttonChangeUser.gameObject.SetActive(canTweet);
		buttonLogin.gameObject.SetActive(!canTweet);
	}

	/// <summary>
	/// The text of key in the selected language.
	/// </summary>
	public string KeyToString(string key)
	{
		return stringDatabase.GetFirstMatch(key, Globalizer.selectedLanguage);
	}
	#endregion

	#region implementation of ILanguageContextReciever
	public void SetLanguageDatabase(StringDatabase pDatabase)
	{
		stringDatabase = pDatabase;
	}

	/// <summary>
	/// The texts are written by Setup, with the language selected at that time.
	/// </summary>
	public void ApplyAllContexts()
	{
	}
	#endregion
}
