using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RenvaTra.InCommon;
using RenvaTra.ProgrammableValidation;
using System;

/// <summary>
/// Makes sure a set of TickReceiverAnimators are performed inside an area in accordance with a reference point.
/// </summary>
public class TickReceiverAnimatorDirector : MonoBehaviour 
{
	/// <summary>
	/// How far from the origin should all animations be activated?
	/// </summary>
	[SerializeField] float activationDistance = 100;
	
	/// <summary>
	/// How far from the origin should all animations be deactivated?
	/// </summary>
	[SerializeField] float deactivationDistance = -20;
	
	/// <summary>
	/// The reference point from which active and idle animations ought to be placed.
	/// </summary>
	[System.NonSerialized]public Transform referencePoint;
	
	/// <summary>
	/// All animators in this level.
	/// </summary>
	TickReceiverAnimator[] animators;
	
	/// <summary>
	/// Queues idle animators that ought to become active in the nearby future.
	/// </summary>
	Queue<TickReceiverAnimator> animatorQueue;
	
	/// <summary>
	/// Queues active animators that ought to become idle animators in the nearby future.
	/// </summary>
	Queue<TickReceiverAnimator> activeAnimators;
	
	/// <summary>
	/// Initialize this instance. Acquires handles to all animators and sorts them. Also
	/// initializes the queues if this is the first call.
	/// </summary>
	void Initialize()
	{
		// The early return makes Initialize run once; later Setup calls reuse the sorted array.
		if(animators != null)
		{
			return;
		}
		
		// Get them
		animators = GetComponentsInChildren<TickReceiverAnimator>(true);
		
		// Sort them
		animators = animators.Sort((a, b)=>{
			if(a.transform.position.x < b.transform.position.x)
			{
				return -1;
			}
			else if(a.transform.position.x > b.transform.position.x)
			{
				return 1;
			}
			return 0;
		});
		
		// Create the queues
		if(animatorQueue == null)
		{
			// This fill is cleared right away by Cleanup in Setup, then Setup refills it.
			animatorQueue = new Queue<TickReceiverAnimator>(animators);
		}
		
		if(activeAnimators == null)
		{
			activeAnimators = new Queue<TickReceiverAnimator>();
		}
	}
	
	/// <summary>
	/// Sets up the director with the specified referencePoint.
	/// </summary>
	/// <param name="referencePoint">Reference point.</param>
	public void Setup(Transform referencePoint)
	{
		// Make sure we have initialized as expected
		Initialize();
		
		// Cleanup empties the queue before refilling, so animators are not enqueued twice.
		Cleanup();
		
		// Save the reference
		this.referencePoint = referencePoint;
		
		// Deactivate animators
		for(int i=0; i<animators.Length; i++)
		{
			animators[i].Deactivate();
		}
		
		// Fill up the queue
		if(animatorQueue != null)
		{
			for(int i=0; i<animators.Length; i++)
			{
				animatorQueue.Enqueue(animators[i]);
			}
		}
	}
	
	/// <summary>
	/// Ticks the logic and animation quanta. Activates and deactivates animators.
	/// </summary>
	public void Tick()
	{
		// Check if we have any animators to activate
		while(animatorQueue.Count > 0 && animatorQueue.Peek().transform.position.x-referencePoint.position.x < activationDistance)
		{
			// Found an animator to activate!
			TickReceiverAnimator t = animatorQueue.Dequeue();
			
			// if it's behind the deactivation distance, we don't want to mess around with it - skip it
			if(t.transform.position.x-referencePoint.position.x > deactivationDistance)
			{
				t.Activate();
				activeAnimators.Enqueue(t);
			}
		}
		
		// Check to see if we are supposed to deactivate anything
		while(activeAnimators.Count > 0 && activeAnimators.Peek().transform.position.x-referencePoint.position.x < deactivationDistance)
		{
			// Deactivate this animator and forget it
			activeAnimators.Dequeue().Deactivate();
		}
	}
	
	/// <summary>
	/// Cleanup this instance. Makes sure all active animators are deactivated. Clears the queues.
	/// </summary>
	public void Cleanup()
	{
		// Clear the queue
		if(animatorQueue != null)
		{
			animatorQueue.Clear();
		}
		
		// Cleanup the already active ones
		while(activeAnimators != null && activeAnimators.Count > 0)
		{
			activeAnimators.Dequeue().Deactivate();
		}
		
		// Clear the reference
		referencePoint = null;
	}
}
