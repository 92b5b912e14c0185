using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using RenvaTra.InCommon;

namespace RenvaTra.Applications
{
	/// <summary>
	/// Scene operation.
	/// </summary>
	public class SceneLoader<T> : LoadOperation<T> where T : SceneRoot
	{
		/// <summary>
		/// The name of the scene.
		/// </summary>
		private string sceneName;
		
		/// <summary>
		/// Indicates if the scene should be loaded additively.
		/// </summary>
		private bool additive;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="RenvaTra.Applications.SceneOperation`1"/> class.
		/// </summary>
		/// <param name="sceneName">Scene name.</param>
		/// <param name="additive">If set to <c>true</c> additive.</param>
		/// <param name="callback">Callback.</param>
		public SceneLoader (string sceneName, bool additive, 
		                    Action<T> onResult, OperationResultHandler onError, OperationResultHandler onSuccess) : base ()
		{
			this.sceneName = sceneName;
			this.additive = additive;
			
			this.onComplete = onResult;
			this.onError = onError;
			this.onSuccess = onSuccess;
		}
		
		/// <summary>
		/// Loads the scene.
		/// </summary>
		/// <returns>The scene routine.</returns>
		protected override IEnumerable Load ()
		{
			AsyncOperation loadOperation;
			
			// Additive keeps the scenes already open; otherwise LoadLevelAsync replaces them.
			if (additive)
			{
				loadOperation = Application.LoadLevelAdditiveAsync (sceneName);
			}
			else
			{
				loadOperation = Application.LoadLevelAsync (sceneName);
			}
			
			// Yields one frame at a time until Unity reports the load done.
			while (!loadOperation.isDone)
			{
				yield return null;
			}
		}
		
		/// <summary>
		/// Gets the scene dependency.
		/// </summary>
		/// <returns>The dependency.</returns>
		public override bool TryGetDependency (out T dependency)
		{
			dependency = null;
			
			SceneRoot[] sceneRoots = UnityEngine.Object.FindObjectsOfType (typeof(SceneRoot)) as SceneRoot[];
			
			foreach (SceneRoot item in sceneRoots)
			{
				// skip scene roots that have been disposed, but don't get destroyed for some awkward reason
				if (item.isDisposed)
					continue;
				
				// Matched by GameObject name, so each scene's root object must be named exactly
				// like its scene.
				if (item.name == sceneName)
				{
					// A name match of the wrong type is an error and ends the search; no other
					// candidate is tried.
					if (item is T)
					{
						dependency = (T)item;
						return true;
					}
					else{
						// the scene root with this name is not of type T
						Error ("Scene root " + sceneName + " is not of type " + typeof(T).Name);
						
						return false;
					}
				}
			}
			
			// No matching root means the scene is not loaded yet.
			return false;
		}
	}
}
