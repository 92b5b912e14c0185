/*
 * Declares an IStemRequest implementation that adds no members or behaviour of its own.
 */
using UnityEngine;

public class GenericStemRequester : IStemRequest
{
}
