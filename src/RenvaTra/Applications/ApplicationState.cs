using System;
using System.Collections;
using RenvaTra.InCommon;
using RenvaTra.InCommon.StateMachines;
using UnityEngine;

namespace RenvaTra.Applications
{
	/// <summary>
	/// Application State.
	/// </summary>
	public class ApplicationState : IApplicationState
	{
		/// <summary>
		/// The session.
		/// </summary>
		public ApplicationSession	session;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="RenvaTra.Applications.ApplicationState"/> class.
		/// </summary>
		public ApplicationState ()
		{
			// New states always start un-preloaded, so the first change to them runs
			// PreloadRoutine.
			this.hasBeenPreloaded = false;
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether this instance has been preloaded.
		/// </summary>
		/// <value><c>true</c> if this instance has been preloaded; otherwise, <c>false</c>.</value>
		public bool hasBeenPreloaded{ get; set; }
		
		/// <summary>
		/// Gets or sets the change state.
		/// </summary>
		/// <value>The change state.</value>
		public Action<IState> ChangeState{ get; set; }
		
		/// <summary>
		/// Loads or gets a scene.
		/// </summary>
		/// <returns>The or get scene.</returns>
		/// <param name="sceneName">Scene name.</param>
		/// <param name="pOnResult">P on result.</param>
		protected IEnumerable LoadOrGetScene<TSceneRoot> (string sceneName, bool addative, Action<TSceneRoot> pOnResult) where TSceneRoot : SceneRoot
		{
			// Errors and successes go to this state's OnLoadError and OnLoadSuccess, so a subclass
			// can override the reporting for all of its loads.
			return new SceneLoader<TSceneRoot> (sceneName, addative,  pOnResult, OnLoadError, OnLoadSuccess);
		}

		/// <summary>
		/// Loads or gets a generic resource.
		/// </summary>
		/// <returns>The or get resource.</returns>
		/// <param name="path">Path.</param>
		/// <param name="pOnResult">P on result.</param>
		protected IEnumerable LoadOrGetResource<TResource> (string path, Action<TResource> pOnResult) where TResource : class
		{
			// Takes the same error and success handlers as the scene loader, so reporting stays
			// consistent for every load kind.
			return new ResourceLoader<TResource> (path, pOnResult, OnLoadError, OnLoadSuccess);
		}

		/// <summary>
		/// Loads or gets a ScriptableObject.ApplicationModule.
		/// </summary>
		/// <returns>The or get module.</returns>
		/// <param name="path">Path.</param>
		/// <param name="pOnResult">P on result.</param>
		protected IEnumerable LoadOrGetModule<T> (string path, Action<T> pOnResult) where T : ApplicationModule
		{
			// The loader's result is cast to T before reaching pOnResult, so the callback receives
			// the concrete module type.
			return new ApplicationModuleLoader<T> (path, 
			                                       (x) => {pOnResult ((T)x);}, 
			                                       this.OnLoadError, 
			                                       this.OnLoadSuccess);
		}
		
		/// <summary>
		/// Preload this instance.
		/// </summary>
		public virtual IEnumerable PreloadRoutine ()
		{
			// when all loads are completed, end the load coroutine, so the state machine knows state is instantiated
			yield break;
		}
		
		/// <summary>
		/// Raises the load error event.
		/// </summary>
		/// <param name="pMessage">P message.</param>
		protected virtual void OnLoadError (OperationResultMessage pMessage)
		{
			// The concrete state type prefixes the message, so log entries show which state's
			// preload failed.
			Debug.LogError (this.GetType().ToString() + ": " + pMessage);
		}
		
		/// <summary>
		/// Raises the load success event.
		/// </summary>
		/// <param name="pMessage">P message.</param>
		protected virtual void OnLoadSuccess (OperationResultMessage pMessage)
		{
			Debug.Log (pMessage);
		}
		
		/// <summary>
		/// Begin this instance.
		/// </summary>
		public virtual void Begin ()
		{
		}
		
		/// <summary>
		/// End this instance.
		/// </summary>
		public virtual void End ()
		{
		}

        /// <summary>
        /// Update this instance.
        /// </summary>
        public virtual void Update()
        {
        }

        /// <summary>
        /// Update this instance.
        /// </summary>
        public virtual void FixedUpdate()
        {
        }
    }
}
