/*
 * Disposal contract that exposes Dispose and an isDisposed flag for callers to query.
 */
using System;

namespace RenvaTra.InCommon
{
	public interface IDisposableObject
	{
		void Dispose();
		Boolean isDisposed { get; }
	}
}
