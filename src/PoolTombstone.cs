/*
 * A fixed-size pool of tombstones that activates each one when fetched and deactivates it when
 * returned. Each time the pool size changes, it rebuilds its tombstone list from
 * poolHome.GetAll(). UpdateContents pushes new content to every tombstone in that list.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolTombstone : FixedSizePool<Tombstone> {
	[System.NonSerialized]
	public List<Tombstone> tombstones = new List<Tombstone>();

	public override void OnReturnedToPool( Tombstone pInstance ) {
		pInstance.Deativate();
	}

	public override void OnFetchedFromPool( Tombstone pInstance ) {
		pInstance.Activate();
	}

	protected override void BeforePoolCreated() {}
	protected override void OnPoolCreated() {}

	protected override void OnPoolSizeChange() {
		FillTombstones();
	}

	private void FillTombstones() {
		tombstones.Clear();
		Component[] components = poolHome.GetAll();

		for ( int i = 0; i < components.Length; i++ ) {
			tombstones.Add( components[ i ] as Tombstone );
		}
	}

	public void UpdateContents( SwagItem tombstone, Transform huskDump ) {
		for ( int i = 0; i < tombstones.Count; i++ ) {
			tombstones[ i ].UpdateContent( tombstone, huskDump );
		}
	}

	public void ReturnAllToPool() {
		// Iterating from the end keeps the loop correct if returning an item removes it from
		// inUse; entries that aren't tombstones are only logged and stay where they are.
		for ( int i = poolHome.inUse.Count - 1; i >= 0; i-- ) {
			if ( poolHome.inUse[ i ] is Tombstone ) {
				ReturnToPool( poolHome.inUse[ i ] as Tombstone );
			} else {
				Debug.LogWarning( string.Format( "Pool contains non tombstone object: {0}", poolHome.inUse[ i ].name ) );
			}
		}
	}
}
