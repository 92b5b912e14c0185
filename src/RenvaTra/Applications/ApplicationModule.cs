using UnityEngine;
using RenvaTra.ProgrammableResource;
using RenvaTra.InCommon;

namespace RenvaTra.Applications
{
	/// <summary>
	/// A bundle of scenes and a database loaded by ApplicationModuleLoader. isLoaded and sceneRoots
	/// are runtime state filled by that loader; isLoaded is NonSerialized, so it starts false each
	/// session and the scenes load again then.
	/// </summary>
	public class ApplicationModule : PRScriptableObject
	{
		/// <summary>
		/// The scenes to load.
		/// </summary>
		public string[] scenesToLoad = new string[0];
		
		/// <summary>
		/// The databases.
		/// </summary>
		public PRDatabase database = new PRDatabase();
		
		/// <summary>
		/// Indicates whether this instance is loaded.
		/// </summary>
		[System.NonSerialized]
		public bool isLoaded;
		
		/// <summary>
		/// The scene roots.
		/// </summary>
		internal SceneRoot[] sceneRoots = new SceneRoot[0];
		
		/// <summary>
		/// Setup this instance.
		/// </summary>
		public virtual void Setup()
		{
		}
		
		/// <summary>
		/// Provide the text to apply to the generate button.
		/// </summary>
		/// <returns>The button title.</returns>
		public override string GenerateButtonTitle ()
		{
            return "Assemble from '../Database' and '../Scenes'";
        }
		
		/// <summary>
		/// Raises the generate event.
		/// </summary>
		/// <param name="pHandler">P handler.</param>
		public override void OnGenerate (OperationResultHandler pHandler)
		{
		}
		
		/// <summary>
		/// Raises the validation event.
		/// </summary>
		/// <param name="pHandler">P handler.</param>
		public override void OnValidation (OperationResultHandler pHandler)
		{
			base.OnValidation (pHandler);
		}
	}

}// RenvaTra
