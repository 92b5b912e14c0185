using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using RenvaTra.InCommon;

namespace RenvaTra.Applications
{
	/// <summary>
	/// Loads a module resource, additively loads its scenes once per session, validates their
	/// roots, then calls Setup.
	/// </summary>
	public class ApplicationModuleLoader<T> : LoadOperation<T> where T : ApplicationModule
	{
		/// <summary>
		/// The path.
		/// </summary>
		string path;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="RenvaTra.Applications.ResourceOperation`1"/> class.
		/// </summary>
		/// <param name="pPath">P path.</param>
		/// <param name="onComplete">On complete.</param>
		/// <param name="onError">On error.</param>
		/// <param name="onSuccess">On success.</param>
		public ApplicationModuleLoader (string pPath, Action<T> onResult, OperationResultHandler onError, OperationResultHandler onSuccess) : base()
		{
			path = pPath;
			this.onComplete = onResult;
			
			this.onError = onError;
			this.onSuccess = onSuccess;
		}
		
		/// <summary>
		/// Loads this instance.
		/// </summary>
		/// <returns>The load.</returns>
		protected override IEnumerable Load ()
		{
			T module = null;
			
			Debug.Log ("Loading Application Module: " + path);
			
			// The nested loader is run inline; module is assigned through its callback once it
			// finishes.
			yield return new ResourceLoader<T>(path, (x) => {module = x;}, this.onError, this.onSuccess).GetEnumerator ();
			
			// cache the module and make it persistant
			if (module.isLoaded == false)
			{
				List<SceneRoot> allSceneRoots;
				
				// Set before the first scene load yields.
				module.isLoaded = true;
				
				allSceneRoots = new List<SceneRoot> ();
				
				foreach (string item in module.scenesToLoad)
				{
					Debug.Log ("- loading scene: " + item);
					
					// add the scene's root to the list
					yield return new SceneLoader<SceneRoot> (item, true, (x) => {allSceneRoots.Add (x);}, this.onError, this.onSuccess).GetEnumerator ();
				}
				
				// The roots collected across all scenes replace the array.
				module.sceneRoots = allSceneRoots.ToArray ();
				
				foreach (SceneRoot sceneRoot in module.sceneRoots)
				{
					Debug.Log (">> Setting up scene: " + sceneRoot.name);
					// Roots are validated only after every listed scene has loaded.
					sceneRoot.ValidateComponent ();
				}
			}
			
			// Setup runs on every load, including when the module was already loaded.
			module.Setup ();
		}

		/// <summary>
		/// Gets the dependencies.
		/// </summary>
		/// <returns>The dependencies.</returns>
		/// <param name="dependencies">Dependencies.</param>
		public override bool TryGetDependency (out T dependency)
		{
			// Reports a module only when its resource is cached and isLoaded is true. A cached but
			// unloaded module counts as missing, so Load still runs.
			T module = null;
			
			ResourceLoader<T> loader = new ResourceLoader<T>(path, 
			                                                 (x) => {module=x;}, 
			                                                 this.onError, 
			                                                 this.onSuccess);
			
			// load the scene root
			if (loader.TryGetDependency (out module))
			{
				if (module.isLoaded)
				{
					dependency = module;
					return true;
				}
			}
			
			dependency = null;
			return false;
		}
	}
}
