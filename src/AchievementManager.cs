/*
 * Keeps one achievement reporter for the scene. The first instance to wake claims the static
 * Instance and fetches the reporting service, and any later instance removes itself. Each award is
 * recorded once in a local list, and its report sequence is queued on a chain reaction that Update
 * advances every frame.
 */
using RenvaTra.ChainReactions;
using RenvaTra.Services;
using System;
using System.Collections.Generic;

using UnityEngine;

public class AchievementManager : MonoBehaviour {
    public const float TIME_ALL_LEVELS = 540;
    public const float TIME_TIME_ATTACK = 540;

    public static AchievementManager Instance;

    private RenvaTra.Services.IAchievementsService service;
	
	private ChainReaction achievementReactor = new ChainReaction();
    
    private List<AchievementTypes> awardedAchivements = new List<AchievementTypes>();

    void Awake() {
        // A second manager destroys only this component, not its GameObject, so it never fetches a
        // service.
        if ( Instance != null ) {
            Destroy( this );
            return;
        }
        Instance = this;

        service = RenvaTra.Services.Achievements.GetService();
    }

	public enum AchievementTypes
    {
        BeatLevel_1,
        BeatLevel_10,
        GetGoldFrame_1,
        Invisible,
        TimeAllLevels,
        GetGoldFrame_10,
        OneLifeChallenge,
        TimeAttack
    }

    public void AwardAchievement( AchievementTypes achievement ) {
        // Duplicates return here, so each achievement type is reported at most once for the
        // lifetime of this manager.
        if ( awardedAchivements.Contains( achievement ) ) {
            return;
        }
        awardedAchivements.Add( achievement );

        achievementReactor.AddEnumerable(service.Report((int)achievement, achievement.ToString()));
    }

    void Update() {
		achievementReactor.Update();
    }
}
