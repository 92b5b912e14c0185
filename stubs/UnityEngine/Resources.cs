// Stand-in for UnityEngine.Resources, ResourceRequest and AsyncOperation (assets from EngineHost's registry).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Loads what the host registered with EngineHost.RegisterResource; null when nothing was.
	/// </summary>
	public static class Resources
	{
		/// <summary>The asset registered under the path, or null.</summary>
		public static Object Load(string path)
		{
			return EngineHost.LoadResource(path);
		}

		/// <summary>A request that is already done, holding the asset registered under the path (or null).</summary>
		public static ResourceRequest LoadAsync(string path)
		{
			ResourceRequest request = new ResourceRequest(EngineHost.LoadResource(path));
			request.Complete();
			return request;
		}
	}

	/// <summary>
	/// A load in progress; a coroutine can yield it to wait.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		private bool done;

		/// <summary>Whether the load has finished.</summary>
		public bool isDone { get { return done; } }

		internal void Complete()
		{
			done = true;
		}
	}

	/// <summary>
	/// The result of Resources.LoadAsync.
	/// </summary>
	public sealed class ResourceRequest : AsyncOperation
	{
		private readonly Object loaded;

		internal ResourceRequest(Object asset)
		{
			loaded = asset;
		}

		/// <summary>The loaded asset, or null.</summary>
		public Object asset { get { return loaded; } }
	}
}
