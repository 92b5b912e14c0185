/*
 * Lazily creates one shared achievement service and returns that same object on every later call.
 * The default service only logs each report in yellow to the Unity console, and its sequence ends
 * at once without yielding a step.
 */
using System.Collections;
using UnityEngine;

namespace RenvaTra.Services {
    public class Achievements {
        private static IAchievementsService service = null;

    	public static IAchievementsService GetService()
    	{
            if ( service != null ) {
                return service;
            }

    		if(Application.isEditor) {
    			service = new DefaultAchievementService();
    		} else {
    			service = new DefaultAchievementService();
    		}

            return service;
    	}
    }

    public class DefaultAchievementService : IAchievementsService
    {
        public IEnumerable Report(int id, string name)
        {
			Debug.Log("<color=yellow>Achievement reported - id:" + id + " name:" + name + "</color>");
            yield break;
        }
    }
}
