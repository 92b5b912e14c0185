/*
 * Result screen view that, on validation, binds its buttons, texts, sequences and audio by path,
 * pairs each LevelPainting child with a level from gameDesign, and checks that the three TV text
 * keys resolve in every used language. At runtime SetupLevelPainting shows just the painting for
 * the finished level, and the four Selection methods move selectedButton among home, swag store
 * and continue while pointing the selection marker at it. Each move reads
 * selectedButton.transform, so ResetSelectedButton or another assignment has to set it first.
 */
using UnityEngine;
using System;
using Sequences;
using RenvaTra.MultiTouch;
using RenvaTra.Globalization;
using RenvaTra.StoryTellers;
using RenvaTra.InCommon;

public class ViewGameResult : View
{
	[SerializeField]
	private GameDesign gameDesign;
	[SerializeField]
	private StringDatabase stringDatabase;
	public string keyTVNoEveryplay;
	public string keyTVRecordingTrue;
	public string keyTVRecordingFalse;

	public Globalizedtk2dTextMesh tvText;
	public LevelPainting[] paintings;
	public InputListener inputBlocker;
	public SequencePlayer sequencePainting;
	public SequencePlayer sequencePaintingPost;
	public SequencePlayer sequenceWatchMax;
	public SequencePlayer sequenceShareVideo;
	public SequencePlayer sequenceDailyBonus;
	public AudioSource audioPaintingExplosion;
	public AudioSource audioPaintingOnlyExplosion;
	
	
	public DefaultButton buttonNext;
	public DefaultButton buttonAd;
	public GameObject adBonusContainer;
	public tk2dTextMesh textGoldAdBonus;
	public DefaultButton buttonContinue;
	public DefaultButton buttonHome;
	public DefaultButton buttonSwag;
	public DefaultButton buttonTwitter;
	public DefaultButton buttonSaveBird;
	public InputListener buttonTV;
	public Globalizedtk2dTextMesh dialogueText;
	public tk2dTextMesh textTime;
	public tk2dTextMesh textLevelNumber;
	public tk2dTextMesh textDeaths;
	public tk2dTextMesh textGoldBonus;
	public tk2dTextMesh textDailyBonusNumber;
	public Transform levelFrame;
	public GameObject groupNewVideo;
	public RendererRadioList watchMaxImages;
	public CatController catController;
	public MeshRenderer iconNext;
	public MeshRenderer iconCake;
	public MeshRenderer iconSwag;
	public MeshRenderer goldFrameContinue;
	public MeshRenderer goldTagContinue;
	public MeshRenderer goldFrameSwagStore;
	public MeshRenderer goldTagSwagStore;
	public DefaultButton selectedButton;

	public Transform cursorStartLocation;
	
	private SelectionMarker selectionMarker;


	protected override void OnValidateView (RenvaTra.InCommon.OperationResultHandler pResultHandler)
	{
		cursorStartLocation = GetElement<Transform>("*/CursorStartLocation");

		selectionMarker = GetElement<SelectionMarker>("*/SelectionMarker");

		watchMaxImages = GetElement<RendererRadioList>("*/WatchMaxImages");

		tvText = GetElement<Globalizedtk2dTextMesh>("*/ShareText");

		inputBlocker = GetElement<InputListener>("*/InputBlocker");

		buttonAd = GetElement<DefaultButton>("*/ButtonWatchAd");
		// The null check keeps a missing element from being dereferenced, leaving the GameObject
		// field as it was; GroupNewVideo below is handled the same way.
		Transform adBonusContainerReference = GetElement<Transform>("*/AdBonusContainer");
		if(adBonusContainerReference != null)
		{
			adBonusContainer = adBonusContainerReference.gameObject;
		}
		textGoldAdBonus = GetElement<tk2dTextMesh>("*/TextGoldAdBonus");

		buttonNext = GetElement<DefaultButton>("*/ButtonContinueSmall");
		buttonHome = GetElement<DefaultButton>("*/ButtonHome");
		buttonSwag = GetElement<DefaultButton>("*/ButtonSwagStore");
		buttonContinue = GetElement<DefaultButton>("*/ButtonContinue");
		// Both this line and the next bind the same element, so buttonTwitter and buttonSaveBird
		// refer to one button.
		buttonTwitter = GetElement<DefaultButton>("*/LolaBirdSprite");
		buttonSaveBird = GetElement<DefaultButton>("*/LolaBirdSprite");
		buttonTV = GetElement<InputListener>("*/ButtonEveryplay");


		dialogueText = GetElement<Globalizedtk2dTextMesh>("*/Text Frame/TextBody");
		textTime = GetElement<tk2dTextMesh>("*/TextTime");
		textLevelNumber = GetElement<tk2dTextMesh>("*/TextLevelNumber");
		textDeaths = GetElement<tk2dTextMesh>("*/TextDeaths");
		textGoldBonus = GetElement<tk2dTextMesh>("*/TextGoldBonus");
		textDailyBonusNumber = GetElement<tk2dTextMesh>("*/DailyBonusNumber");
		levelFrame = GetElement<Transform>("*/LevelFrame");

		iconNext = GetElement<MeshRenderer>("*/IconNext");
		iconCake = GetElement<MeshRenderer>("*/IconCake");
		iconSwag = GetElement<MeshRenderer>("*/IconSwag");

		goldFrameContinue = GetElement<MeshRenderer>("*/GoldFrameContinue");
		goldFrameSwagStore = GetElement<MeshRenderer>("*/GoldFrameSwagStore");
		Transform groupRef = GetElement<Transform>("*/GroupNewVideo");
		if(groupRef != null)
		{
			groupNewVideo = groupRef.gameObject;
		}
		goldTagContinue = GetElement<MeshRenderer>("*/GoldTagContinue");
		goldTagSwagStore = GetElement<MeshRenderer>("*/GoldTagSwagStore");
		catController = GetElement<CatController>("*/AnimatedLola");
		audioPaintingExplosion = GetElement<AudioSource>("*/AudioPaintingExplode");
		audioPaintingOnlyExplosion = GetElement<AudioSource>("*/AudioPaintingOnlyExplosion");
		sequencePainting = GetElement<SequencePlayer>("*/SequencePainting");
		sequencePaintingPost = GetElement<SequencePlayer>("*/SequencePaintingPost");
		sequenceWatchMax = GetElement<SequencePlayer>("*/SequenceWatchMax");
		sequenceShareVideo = GetElement<SequencePlayer>("*/SequenceShareVideo");
		sequenceDailyBonus = GetElement<SequencePlayer>("*/SequenceDailyBonus");

		// Passing true also collects paintings that are inactive, which includes those
		// SetupLevelPainting has hidden.
		paintings = GetComponentsInChildren<LevelPainting>(true);
		// Sorting uses the paintings' own comparison, and the resulting order is what pairs
		// painting i with gameDesign.levels[i] below.
		Array.Sort(paintings);

		if(AssertNotNull(gameDesign, "gameDesign")){
			// On a count mismatch the error goes to pResultHandler with success false and no
			// painting gets a level, because the assignment loop runs only when the counts match.
			if(gameDesign.levels.Count != paintings.Length){
				pResultHandler.Invoke(new OperationResultMessage(){
					success = false,
					message = "Not the same number of used levels as paintings",
					source = this
				});
			}
			else
			{
				for(int i = 0; i < paintings.Length; i++){
					paintings[i].level = gameDesign.levels[i].level;
				}
			}
		}

		if(AssertNotNull(stringDatabase, "stringDatabase"))
		{
			// Running values through the parser with OnStringDataToken checks each key in the form
			// it takes once its tokens are replaced.
			ChevronTokenParser parser = new ChevronTokenParser();
			parser.onChevronToken += OnStringDataToken;

			// Three keys are checked per language, so with two used languages CheckKey runs six
			// times.
			Globalizer.usedLanguages.ForEach((p) => 
				{
					CheckKey(parser, p, keyTVNoEveryplay);
					CheckKey(parser, p, keyTVRecordingFalse);
					CheckKey(parser, p, keyTVRecordingTrue);
				});
		}
	}

	void CheckKey(ChevronTokenParser parser, Globalizer.Language language, string key)
	{
		// Takes the first match for the key in the given language, replaces its tokens, and
		// asserts that the resulting text is not empty.
		string value = stringDatabase.GetFirstMatch(key, language);
		var tokens = parser.CreateTokens(value);
		value = parser.GetString(tokens);

		AssertTrue(!string.IsNullOrEmpty(value), string.Format("key {0} does not exist in language {1}", key, language));
	}

	string OnStringDataToken (IChevronToken pToken)
	{
		// A "b" token becomes a line break.
		if(pToken.key == "b")
		{
			return "\n";
		}

		// Any other token becomes a null character rather than an empty string, so it still adds a
		// character to the result that CheckKey tests.
		return "\0";
	}

	public void SetupLevelPainting(LevelObject levelObject, bool perfected){
		foreach (var item in paintings)
		{
			// Every painting except the one whose level matches levelObject is deactivated; if
			// none matches, all are hidden and none is set up.
			var active = item.level == levelObject;
			item.gameObject.SetActive(active);

			if(active)
			{
				item.Setup(true, perfected);
			}
		}
	}

	public void ResetSelectedButton(){
		// Continue is where keyboard or pad navigation starts.
		selectedButton = buttonContinue;
	}

	public void SelectionLeft(){
		// Home sits to the left of both swag and continue; from home, left changes nothing.
		if(selectedButton == buttonSwag || selectedButton == buttonContinue){
			selectedButton = buttonHome;
		}

		selectionMarker.target = selectedButton.transform;
	}

	public void SelectionRight(){
		// Right from home goes to swag; from swag or continue it changes nothing.
		if(selectedButton == buttonHome){
			selectedButton = buttonSwag;
		}

		selectionMarker.target = selectedButton.transform;
	}

	public void SelectionUp(){
		// Up only leads from continue to swag.
		if(selectedButton == buttonContinue){
			selectedButton = buttonSwag;
		}

		selectionMarker.target = selectedButton.transform;
	}

	public void SelectionDown(){
		// Down returns swag or home to continue. Tracing from continue: left gives home, right
		// gives swag, down gives continue; any other button, such as buttonNext, is never changed
		// by these moves.
		if(selectedButton ==  buttonSwag || selectedButton == buttonHome){
			selectedButton = buttonContinue;
		}

		selectionMarker.target = selectedButton.transform;
	}

	public void DoIt(){
	}

	protected override void OnViewEnabled ()
	{
	}

	protected override void OnViewDisabled ()
	{
	}
}
