/*
 * Holds designer-tuned economy and progression numbers as a resource asset: gold factors, life and
 * flag limits, gold per death count, reward groups and the ordered level list. Life and flag
 * limits combine these numbers with the purchase tiers that UnibillUtility reports as owned.
 * Validation checks that levels exist, that every level's dialogue key resolves in each used
 * language, and that no reward entry is null. SetupLevels rewrites the level objects so their
 * numbers and previous/next links follow the list order.
 */
using RenvaTra.ProgrammableValidation;
using RenvaTra.ProgrammableResource;
using RenvaTra.InCommon;

using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using RenvaTra.Globalization;

public class GameDesign : PRScriptableObject {
    [System.Serializable]
    public struct LevelOrderObject
    {
        public LevelObject level;
        public string dialogueKey;
    }

    [System.Serializable]
    public struct Reward
    {
        public SwagItem reward;
        public string levelName;
        public int cost;
    }
    
    public float adGoldFactor;
    public int costRefillLivesPS4;
    public int costRefillLivesOthers;
    public int costRefillLives
    {
        get {
            return costRefillLivesPS4;
        }
    }
    
    [System.Serializable]
    public struct DeathRewardPair
    {
        public int deathNumber;
        public int ps4;
        public int other;
        
        public int goldReward {
            get {
                return ps4;
            }
        }
    }

    public float dailyFirstMultiplier;
    public float goldDiminishingReturns;

    public int baseRewardForLevelCompletion; 

    public int ps4LevelProgressBonus;
    public float ps4LevelMultiplier;
    public int rewardTimesLevelNumber;

    public int rewardPerUnusedLife;
    public float ps4LivesMultiplier;
    
    public float rewardGoldFrameMultiplier;

    public int baseLives;
    public int livesPerBoughtTier;

    public StringDatabase stringDatabase;

    /// <summary>
    /// Searches linearly for an exact death-count match, and the first match wins; a count that
    /// isn't listed, or an empty array, gives 0 gold.
    /// </summary>
    public int AwardForDeath( int deathNumber ) {
        for ( int i = 0; i < deathAwards.Length; i++ ) {
            if ( deathAwards[ i ].deathNumber == deathNumber ) {
                return deathAwards[i].goldReward; 
            }
        }

        return 0;
    }

    public int[] flagsForTier;

    public DeathRewardPair[] deathAwards;

    [System.Serializable]
    public struct RewardGroup
    {
        public List<Reward> rewards;
    }

    /// <summary>
    /// Example: baseLives 3 with two owned tiers and livesPerBoughtTier 2 gives 3 + 2 * 2 = 7.
    /// </summary>
    public int GetMaxLives() {
        return baseLives + UnibillUtility.OwnedLifeTiers() * livesPerBoughtTier;
    }

    /// <summary>
    /// Adds one tier's worth of lives only while another tier is still offered; otherwise the
    /// current maximum comes back unchanged.
    /// </summary>
    public int GetMaxLivesNextTier() {
        int lives = GetMaxLives();
        if ( UnibillUtility.GetNextLivesTier() != null ) {
            lives += livesPerBoughtTier;
        }
        
        return lives;
    }

    /// <summary>
    /// flagsForTier is indexed by owned tier count, so entry 0 is the limit with no purchases, and
    /// the array needs an entry for every count that can be owned, plus one more for the next-tier
    /// lookup.
    /// </summary>
    public int GetMaxFlags() {
        return flagsForTier[ UnibillUtility.OwnedFlagTiers() ];
    }

    public int GetMaxFlagsNextTier() {
        if ( UnibillUtility.GetNextFlagsTier() != null ) {
            return flagsForTier[ UnibillUtility.OwnedFlagTiers() + 1 ];
        }

        return GetMaxFlags();
    }
    
    public List<RewardGroup> rewards = new List<RewardGroup>();
    public List<LevelOrderObject> levels = new List<LevelOrderObject>();

	public override void OnValidation( RenvaTra.InCommon.OperationResultHandler pHandler )
	{
		base.OnValidation( pHandler );
		if(levels.Count == 0) {
			pHandler(new RenvaTra.InCommon.OperationResultMessage() {
				success = false,
				message = "No levels? that can't be right",
				source = this
			});
		}

		// The language check runs only when a string database is set; each level key must give a
		// non-empty first match in every language of Globalizer.usedLanguages.
		if ( this.AssertNotNull( stringDatabase, "stringDatabase" ) ) {
			foreach ( var level in levels ) {
				Globalizer.usedLanguages.ForEach( p => {
					string firstMatch = stringDatabase.GetFirstMatch( level.dialogueKey, p );
					AssertTrue( !string.IsNullOrEmpty( firstMatch ), string.Format( "key {0} does not exist in language {1}", level.dialogueKey, p ) );
				} );
			}
		}

		for ( int j = 0; j < rewards.Count; j++ ) {
			for ( int k = 0; k < rewards[j].rewards.Count; k++ ) {
				if ( rewards[j].rewards[k].reward == null ) {
					pHandler( new RenvaTra.InCommon.OperationResultMessage() {
						success = false,
						source = this,
						message = string.Format( "Rewards[{0}, {1}] has null as reward!", j, k )
					} );
				}
			}
		}
	}
    
    /// <summary>
    /// Each level is cleared before it is relinked, so links from an earlier order don't survive.
    /// Example with levels A, B, C: A gets number 1 and next B; B gets 2, required A and next C; C
    /// gets 3, required B and no next.
    /// </summary>
    public void SetupLevels()
    {
        for (int i = 0; i < levels.Count; i++)
        {
            levels[i].level.levelNumber = 0;
            levels[i].level.requiredLevel = null;
            levels[i].level.nextLevel = null;
            levels[i].level.dialogueKey = levels[i].dialogueKey;
            
            levels[i].level.levelNumber = i + 1;
            if (i > 0)
            {
                levels[i].level.requiredLevel = levels[i - 1].level;
            }
            
            if (i + 1 < levels.Count)
            {
                levels[i].level.nextLevel = levels[i + 1].level;
            }
        }
    }   
}
