using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using RenvaTra.InCommon;

namespace RenvaTra.Applications
{
	/// <summary>
	/// Object that loads an resource from disk via Resources.Load.
	/// Since this operation is IEnumetable, if these are run through a ChainReaction, they can act synchronously or asynchronously.
	/// 
	/// Usage:
	/// ResourceLoader<GameObject> operation = new ResourceOperation<int>("/Resources/Assemblies/Game", 
	/// 	(x) => {Debug.Log("Operation Complete! " + x);}, this.OnError, this.OnSuccess);
	/// </summary>
	public class ResourceLoader<T> : LoadOperation<T> where T : class
	{
		/// <summary>
		/// The resource path dictionary, used to merely store references to resources that have resource paths in this cache.
		/// Because of all the stupid weirdness in Unity resource management. The rule of thumb for this cache is:
		/// Whatever is stored in here should never be moved or renamed. Delete the object from the Resources folder to get rid of it.
		/// Otherwise, the cache and maybe Unity will get confused.
		/// </summary>
		static Dictionary<string, object> resourcePathDictionary = new Dictionary<string, object> ();
		
		/// <summary>
		/// The cached resource path.
		/// </summary>
		string path;
		
		/// <summary>
		/// The resource name.
		/// </summary>
		string resourceName;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="RenvaTra.Applications.ResourceLoader`1"/> class.
		/// </summary>
		/// <param name="pPath">P path.</param>
		/// <param name="onComplete">On complete.</param>
		/// <param name="onError">On error.</param>
		/// <param name="onSuccess">On success.</param>
		public ResourceLoader (string pPath, Action<T> onResult, OperationResultHandler onError, OperationResultHandler onSuccess) : base()
		{
			// The cache is static, shared by every T and every instance, and keyed only by path.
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
			// Resources.LoadAsync takes a path relative to a Resources folder, without a file
			// extension.
			ResourceRequest operation = Resources.LoadAsync (path);
			
			// After completion the asset is stored under its path even when it is null. A later
			// lookup then finds the key but returns false.
			while (!operation.isDone)
			{
				yield return null;
			}
			
			// place resource into dictionary
			resourcePathDictionary[path] = operation.asset;
		}
		
		/// <summary>
		/// Gets the dependency.
		/// </summary>
		/// <returns>The dependency.</returns>
		public override bool TryGetDependency (out T dependency)
		{
			dependency = null;
			
			// Only the cache is consulted; this never loads. Values are typed object, so the null
			// check is a plain reference check and a destroyed Unity object passes it.
			if (resourcePathDictionary.ContainsKey(path))
			{
				// the resource was deleted, or was cached unsuccessfully.
				if (resourcePathDictionary[path] == null)
					return false;
				
				// A cached asset of another type is reported as an error, not returned.
				if (!(resourcePathDictionary[path] is T))
				{
					// may not what to return false, but...
					this.Error ("## AWKWARD " + resourcePathDictionary[path]);
					return false;
				}
				
				// A disposed IDisposableObject is refused even though it is still cached.
				var d = (T)resourcePathDictionary[path];
				
				// IDisposibale
				if (d is IDisposableObject && ((IDisposableObject)d).isDisposed)
				{
					// the resource was disposed
					this.Error ("Could not load resource since existing dependency is disposed.");
					return false;
				}
				
				dependency = d;
				return true;
			}
			
			// Key absent means this path was never loaded.
			return false;
		}
	}
}
