/*
 * Pool contract: create it under a parent Transform, destroy its home, tear it down and report
 * whether it exists.
 */
using UnityEngine;

namespace RenvaTra.ProgrammableResource
{
	public interface IPRPool
	{
		void CreatePool(Transform pPlaceToLive);
		void DestroyHome();
		bool exists { get; }
		void Teardown();
	}
}
