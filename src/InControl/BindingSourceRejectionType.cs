/*
 * Lists binding rejection outcomes: None, or a duplicate binding on the action or action set.
 */
using UnityEngine;


namespace InControl
{
	public enum BindingSourceRejectionType
	{
		None,
		DuplicateBindingOnAction,
		DuplicateBindingOnActionSet
	}
}
