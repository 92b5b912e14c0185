using RenvaTra.ProgrammableResource;
using RenvaTra.InCommon;
using UnityEngine;

namespace RenvaTra.Applications
{
	/// <summary>
	/// Application module.
	/// </summary>
	public class ApplicationViewModule : ApplicationModule
	{
	}
}
